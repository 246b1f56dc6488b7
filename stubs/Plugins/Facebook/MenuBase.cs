// Stand-in for the Facebook SDK for Unity's example app: the base of its menu screens, which
// build their GUI in GetGui and show the outcome of each call.
namespace Facebook.Unity.Example
{
    public abstract class MenuBase : ConsoleBase
    {
        protected abstract void GetGui();

        protected void HandleResult(IResult result)
        {
            LastResponse = result == null ? "Null Response" : result.Error != null ? "Error Response:\n" + result.Error
                : result.Cancelled ? "Cancelled Response:\n" + result.RawResult : "Success Response:\n" + result.RawResult;
        }
    }
}
