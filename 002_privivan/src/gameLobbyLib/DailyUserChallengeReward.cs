/*
 * Reward for a daily challenge: a cash amount, a prize pack quality and an icon.
 */
using System;
namespace privivan.gameLobbyLib
{
    [Serializable]
    public class DailyUserChallengeReward
    {
        public int cash;
        public PrizePackQuality prizePack;
        public DailyChallengeProgressItemIcon icon;  // Deprecated
    }
}
