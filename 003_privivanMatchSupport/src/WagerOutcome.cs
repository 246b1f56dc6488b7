/*
 * Serializable pairing of a user ID with the funds that user earned. The empty constructor leaves
 * both values at zero.
 */
using System;

namespace privivan.MatchSupport
{
	[Serializable]
	public class WagerOutcome
	{
		public int userID;
		public int fundsEarned;
		
		public WagerOutcome() {} 
		
		public WagerOutcome(int userID, int fundsEarned) {
			this.userID      = userID;
			this.fundsEarned = fundsEarned;
		}
	}
}
