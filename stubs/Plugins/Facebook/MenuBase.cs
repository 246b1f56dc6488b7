// Stand-in for the Facebook SDK for Unity's example app: the base of its menu screens, which
// build their GUI in GetGui; with no GUI here, no outcome of a call is shown.
namespace Facebook.Unity.Example
{
    public abstract class MenuBase : ConsoleBase
    {
        protected abstract void GetGui();

        protected void HandleResult(IResult result)
        {
        }
    }
}
