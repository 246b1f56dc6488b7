using System;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class ChallengeProgress
    {
        public int id;							// User Monthly Challenge progress table ID 
        public int numberAchieved;				// Number Achieved 
        /// <summary>
        /// Duplicates the owning user's ID.
        /// </summary>
        public int userId;			            // UserID the tracker belongs to.... Added for legacy reasons
        public ChallengeInfo challengeInfo;
        public AchievementAwardStatus awardStatus;		// The status the current award is in
        public Prize prize;						// The Prize awarded for completing this the challenge
        /// <summary>
        /// May be null even when prize is set.
        /// </summary>
        public PrizePack rewardPack;            // The prize pack associated with this... May be null
    }
}
