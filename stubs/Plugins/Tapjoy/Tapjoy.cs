// Stand-in for the Tapjoy SDK (ads and offers): there is no Tapjoy service here, so connecting
// always fails (OnConnectFailure is raised) and the user details go nowhere.
using System;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        /// <summary>
        /// Never raised: connecting never succeeds.
        /// </summary>
        public static event Action OnConnectSuccess { add { } remove { } }
        public static event Action OnConnectFailure;

        public static bool IsConnected { get { return false; } }

        public static void Connect()
        {
            if (OnConnectFailure != null)
            {
                OnConnectFailure();
            }
        }

        public static void SetUserID(string userID)
        {
        }

        public static void SetUserLevel(int userLevel)
        {
        }
    }
}
