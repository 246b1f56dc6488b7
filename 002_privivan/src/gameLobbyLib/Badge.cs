using System;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class Badge
    {
        /// <summary>
        /// Achievement ID, which is separate from badgeId.
        /// </summary>
        public int id;								// Achievement ID
        /// <summary>
        /// Image placeholder ID used by the client to pick the badge artwork.
        /// </summary>
        public int badgeId;							// This is the image place holder for the client
        public bool locked;
        public bool premium;
        public int fullPrice;
        public int price;							// Is this badge premium only, and if yes then its amount in coins
        public string description;					// extra description if needed
    }
}
