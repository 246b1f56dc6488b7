// Stand-in for the Facebook SDK for Unity: Facebook is not available here, so the SDK is never
// initialized and every call answers its callback with an error.
using System;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB
    {
        public static bool IsInitialized { get { return false; } }

        public static class Canvas
        {
            /// <summary>
            /// No payment is made: the callback gets an error result.
            /// </summary>
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null,
                string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
            {
                if (callback != null)
                {
                    callback(new ResultBase());
                }
            }
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                if (callback != null)
                {
                    callback(new ResultBase());
                }
            }
        }
    }
}
