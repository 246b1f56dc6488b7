/*
 * Bundles a player's position with its depth and side; the parameterless constructor defaults to a
 * central goalkeeper.
 */
using static privivan.MatchSupport.Tactics;
using System;

namespace privivan.MatchSupport{
	[Serializable]
	public class PlayerPositionDetails
	{
		public PlayerPosition position;
		public PlayerDepth depth;
		public PlayerSide side;
		
		public PlayerPositionDetails(PlayerPosition position, PlayerDepth depth, PlayerSide side)
		{
			this.position = position;
			this.depth = depth;
			this.side = side;
		}
		
		public PlayerPositionDetails()
		{
			position = PlayerPosition.GK;
			depth = PlayerDepth.GK;
			side = PlayerSide.CENTRAL;
		}
	}
}
