using System;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class PremiumPicture
    {
        public int id;
        public int pictureId;
        public bool locked;
        public bool premium;
        public int fullPrice;
        /// <summary>
        /// Coin price when premium; compare with fullPrice to show a discount.
        /// </summary>
        public int price;							// Is this pricure premium only, and if yes then its amount in coins
        public string description;					// extra description if needed
    }
}
