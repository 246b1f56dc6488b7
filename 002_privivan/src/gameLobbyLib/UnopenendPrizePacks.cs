using System;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class UnopenendPrizePacks
    {
        public int secondsToNextReward;
        public PrizePack[] unopenedPacks;
        /// <summary>
        /// 0 none, 1 daily, 2 weekly, 3 monthly.
        /// </summary>
        public int frequency;					// How often is the rewardpack given. Values: 0:None, 1: Daily 2:Weekly 3:Monthly
    }
}
