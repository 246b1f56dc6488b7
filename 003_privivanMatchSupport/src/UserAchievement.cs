/*
 * Links one earned achievement to the ID of the user who earned it.
 */
using System;

namespace privivan.MatchSupport {
	[Serializable]
	public class UserAchievement {
		public PRIVIVANAchievement earnedAcheivement;
		public int userID;
	}
}
