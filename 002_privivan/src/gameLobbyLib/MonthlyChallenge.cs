using System;
using System.Collections.Generic;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class MonthlyChallenge
    {
        public long challengeId;
        public List<ChallengeInfo> challengeInfo;
        public List<ChallengeProgress> userProgress;
        public string title;							// Challenge Title
        public string description;						// Challenge Description
        public string imageLink;						// Challenge Link
        public int challengeUserId;						// Optional Challenge User ID
        public int challengeTeamId;						// The user's team, for legacy reasons
        /// <summary>
        /// The three time fields are ISO8601 UTC strings and must be parsed before any comparison.
        /// </summary>
        public string startTime;						// This would be a string in ISO8601 UTC format.
        public string endTime;							// This would be a string in ISO8601 UTC format.
        public string nextMatchAvilableDate;			// The time where the next challenge match is available, a string in ISO8601 UTC format
    }
}
