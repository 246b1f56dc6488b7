using System;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class Prize
    {
        public int id;
        public PrizeCategory prizeCategory;
        public PrizeGrade prizeGrade;
        public string title;								// Prize title, e.g. Premier League Twofer
        public string value;
        /// <summary>
        /// Relative weight rather than a percentage; the weights are normalised over 100%.
        /// </summary>
        public int chance;									// Chance of a prize becoming available. Any integer greater than 1 can be given to represent odds, prize will be balanced over 100%
    }
}
