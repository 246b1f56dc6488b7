/*
 * Serializable shop item; its price is held as text rather than a number.
 */
using System;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class IAPItem
    {
        public string ID;
        public string name;
        public string price;
        public int buysNumberOfGoldCoins;
        public string titleTag;
        public int iconId;
    }
}
