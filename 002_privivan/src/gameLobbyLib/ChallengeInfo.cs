using System;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class ChallengeInfo
    {
        public int Id;
        /// <summary>
        /// An int target, even though the example value shows a fraction.
        /// </summary>
        public int requiredValue;					// Target Value Required (averageContribution = 98.4)
        public string title;						// Client Side Title, e.g. Bronze
        public ChallengeInfoType type;				// Target Type e.g. averageContribution, home, away wins...etc
        /// <summary>
        /// Deprecated; use rewardPack, and check it for null because it may be unset.
        /// </summary>
        public Prize reward;						// DEPRECATED: AVOID USING, Associate Prize Reward, can be a cup, a mvp, rewardPack etc
        public PrizePack rewardPack;                // USE ME (MAY BE NULL). Associate Prize Reward, can be a cup, a mvp, rewardPack etc
    }
}
