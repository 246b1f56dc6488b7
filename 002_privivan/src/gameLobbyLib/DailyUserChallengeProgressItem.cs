/*
 * One daily challenge entry: display texts, its reward and whether it is completed.
 */
using System;
namespace privivan.gameLobbyLib
{
    [Serializable]
    public class DailyUserChallengeProgressItem
    {
        public string title;
        public string subTitle;
        public string description;
        public DailyUserChallengeReward reward;
        public bool completed;
    }
}
