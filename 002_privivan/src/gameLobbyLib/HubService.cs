/*
 * Defines the hub's challenge and message enums and the serializable shapes for message
 * notifications and the HUD response, which bundles messages with friend and balance data.
 */
using System;
using System.Collections.Generic;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class HubService
    {
        // Note: Some of the enums are cast to ints on the server, so the two implementations must remain in sync.

        public enum CHALLENGE_RESPONSE
        {
            /// <summary>
            /// Values come from member order (ACCEPTED is 0 through BUSY at 3). Inserting or
            /// reordering members changes the integers exchanged.
            /// </summary>
            ACCEPTED,
            REJECTED,
            CANCELED,
            BUSY,
        }



        /// <summary>
        /// DEFAULT is 0, so a notification whose status is never set reads as DEFAULT. The other
        /// members mirror the challenge responses, plus a timeout.
        /// </summary>
        public enum MESSAGE_STATUS
        {
            DEFAULT,   //Reset, no status required, e.g. progress bar.
            FRIENDS_CHALLENGE_REJECTED,
            FRIENDS_CHALLENGE_ACCEPTED,
            FRIENDS_CHALLENGE_TIMEDOUT,
            FRIENDS_CHALLENGE_CANCELED,
            FRIENDS_CHALLENGE_BUSY,
        }
        public enum MESSAGE_TYPE
        {
            NEW_FRIENDS_CHALLENGE,
            NEW_FRIENDS_INVITE,
            FRIENDS_INVITE_ACCEPTED,
            FRIENDS_INVITE_REJECTED,
            MESSAGE_DELETED,
            ENSLAVER,
            SELL_ALERT
        }

        /// <summary>
        /// Carries sender and recipient ids, names and avatar fields together, with type and status
        /// telling what kind of notice it is.
        /// </summary>
        [Serializable]
        public class MessageNotification
        {
            public int messageID;
            public int toUserID;
            public MESSAGE_TYPE type;
            public int fromUserID;
            public string fromUserName;
            public string message;
            public int userTeamID;
            public long lastUpdated;
            public MESSAGE_STATUS status;
            public long version;
            public string battleReference;
            public string fromAvatarId;
            public string toAvatarId;
            public string toUserName;
            public string toAvatarColor;
            public string fromAvatarColor;
            public string toAvatarUrl;
            public string fromAvatarUrl;
            public string toAvatarColor2;
            public string fromAvatarColor2;

        }

        /// <summary>
        /// Bundles pending messages, online friends, the unopened prize pack count and both
        /// currency balances, plus a flag asking the client to refresh.
        /// </summary>
        [Serializable]
        public class HUDResponse
        {
            public List<MessageNotification> messages;
            public List<User> onlineFriends;
            public int unopenedPrizePackCount;
            public int coins;
            public int funds;
            public bool clientRefreshNeeded;
        }
    }
}
