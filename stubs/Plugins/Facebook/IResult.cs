// Stand-in for the Facebook SDK for Unity: the results its calls pass to their callbacks.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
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
    internal class ResultBase : IPayResult, IAppInviteResult, ILoginResult, IGraphResult
    {
        public string Error { get { return "Facebook is not initialized"; } }
        public bool Cancelled { get { return false; } }
        public IDictionary<string, object> ResultDictionary { get { return new Dictionary<string, object> { { "error", Error } }; } }
    }
}
