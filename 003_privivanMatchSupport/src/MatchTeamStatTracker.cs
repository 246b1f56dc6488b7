/*
 * Serializable record of one team's match counters, its match ratings stored as ints, the owning
 * userTeamID and its incident timeline. The empty constructor leaves every count at zero and
 * leaves pitchActionAreas and matchTimelineIncidents null until assigned.
 */
using System;
using System.Collections.Generic;

namespace privivan.MatchSupport {
	[Serializable]
	public class MatchTeamStatTracker 
	{
		// Possessions
		public int possession;
			
		// Shooting Stats
		public int goals;
		public int shotsOnTarget;
		public int shotsOffTarget;
	
		// Disiplinary 
		public int fouls;
		public int yellowCards;
		public int redCards;
	
		// Deadball 
		public int corners;
		public int penalties;
		public int offsides;
		
		public int matchAttackRating;
		public int matchMidfieldRating;
		public int matchDefenceRating;
		public int matchRiskRating;
		public int matchFitnessRating;
		public int matchFatigueRate;

		public int userTeamID;
		public int[][][] pitchActionAreas;
		public List<MatchTimelineIncident> matchTimelineIncidents;

		public MatchTeamStatTracker() {
			
		}
	}

}
