/*
 * Two small serializable data holders. One is an RGBA color stored as four floats. The other
 * records a player's training gain from a match: the point increase, the points held before the
 * match and a bar percentage increase.
 */
using System;
namespace privivan.MatchSupport{
	// simpleColors
	[Serializable]
	public class simpleColor
	{
		public float red;
		public float green;
		public float blue;
		public float alpha;
	}
	
	// Player Achievement
	[Serializable]
	public class PlayerAchievement 
	{
		// Declare Variables
		public int teamPlayerID;
		public int trainingPointIncrease;
		public int preMatchTrainingPoints;
		public float percentBarIncrease;
		
		// Instantiate the Class
		public PlayerAchievement() {}
		
		// Add to Constructor
		public PlayerAchievement(int teamPlayerID, int trainingPointIncrease, int preMatchTrainingPoints, float percentBarIncrease) {
			this.teamPlayerID = teamPlayerID;
			this.trainingPointIncrease = trainingPointIncrease;
			this.preMatchTrainingPoints = preMatchTrainingPoints;
			this.percentBarIncrease = percentBarIncrease;
		}
	}

}
