using System;
using System.Collections.Generic;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class PrizePack
    {
        public int id;
        public int shopIcon;								// Pack icon used for the shop display
        public string title;								// Prize pack title e.g. Blue Diamond Pack
        public string description;							// More in depth description of the prize pack
        public List<Prize> prizes;							// List of prize available in this pack
        public PrizePackQuality quality;					// Pack quality and grade. This can be used to format the pack display
        public PrizePackGrade grade;
        // Sale Attributes:
        public string saleDescription;						// Expanded pack description. If left NULL the UI should use description
        /// <summary>
        /// Only meaningful on a special offer.
        /// </summary>
        public int fullPrice;								// If on a special offer, full price
        public int price;									// Cost of the prize pack.
    }
}
