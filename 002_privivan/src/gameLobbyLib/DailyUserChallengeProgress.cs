/*
 * Serializable snapshot of one user's daily challenge state: play counters, seconds until reset,
 * completed count and an array of per-challenge items.
 */
using System;
namespace privivan.gameLobbyLib
{

    [Serializable]
    public class DailyUserChallengeProgress
    {
        public int id;
        public int userId;

        public int gamesPlayed;
        public int gamesWon;
        public int friendlyMatches;
        public int challengesPlayed;
        public int secondsTillReset;

        public int completedChallenges;
        public DailyUserChallengeProgressItem[] progressItems;
    }
}
