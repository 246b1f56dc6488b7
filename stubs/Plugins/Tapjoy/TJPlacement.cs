// Stand-in for the Tapjoy SDK (ads and offers): a placement whose content is never ready.
using System;

namespace TapjoyUnity
{
    public class TJPlacement
    {
        /// <summary>
        /// Raised when shown content is closed; with no content ever shown it is never raised.
        /// </summary>
        public static event Action<TJPlacement> OnContentDismiss { add { } remove { } }

        public static TJPlacement CreatePlacement(string eventName)
        {
            return new TJPlacement();
        }

        public void RequestContent()
        {
        }

        public bool IsContentReady()
        {
            return false;
        }

        public void ShowContent()
        {
        }
    }
}
