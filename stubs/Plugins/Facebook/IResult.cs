// Stand-in for the Facebook SDK for Unity: the results its calls pass to their callbacks.
namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface IPayResult : IResult
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    /// <summary>
    /// The only result here: Facebook is not initialized.
    /// </summary>
    internal class ResultBase : IPayResult, IAppInviteResult
    {
        public string Error { get { return "Facebook is not initialized"; } }
        public bool Cancelled { get { return false; } }
        public string RawResult { get { return "{\"error\":\"Facebook is not initialized\"}"; } }
    }
}
