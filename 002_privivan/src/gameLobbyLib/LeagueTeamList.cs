/*
 * Serializable record of one team's standing in one league: points, games played and goal
 * difference.
 */
using System;

namespace privivan.gameLobbyLib {
	[System.Serializable]
	public class LeagueTeamList {
		public long id;
		public int teamID;
		public long leagueID;
		public int points;
		public int gamesPlayed;
		public int goalDifference;
	}
}
