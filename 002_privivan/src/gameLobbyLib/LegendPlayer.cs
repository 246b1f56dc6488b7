/*
 * Shop entry for a legend player, linking to a base player by id.
 */
using System;
namespace privivan.gameLobbyLib
{
    [Serializable]
    public class LegendPlayer
    {
        public int id;
        public int basePlayerId;
        public int price;
        public int fullPrice;
        public string fullName;
        public bool locked;
    }
}
