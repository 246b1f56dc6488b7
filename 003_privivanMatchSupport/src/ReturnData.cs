/*
 * Aggregates what a match run returns: flavor-text and event lists, per-team stat series, player
 * stats, the match report, three pressure-bar value series, interesting-game tags and tactical
 * change summaries.
 */
using System.Collections.Generic;
using System;


namespace privivan.MatchSupport{
	[Serializable]
	public class ReturnData {
		public enum IntrestingGameType
		{
			HighTeamScoring,
			LastMinuiteWinner,
			HighPlayerScoring,
			DefensivelyPlayed,
			ComeBackToWin,
			LotsOfYellowCards,
			LotsOfRedCards
		}

		public List<FlavorTextActionEvent> flavorTextActionEvents;
		public List<EventList> matchEventData;
		public List<MatchTeamStatTracker> homeStatsTestData;
		public List<MatchTeamStatTracker> awayStatsTestData;
		public List<EventStats> playerStats; 
		public MatchReport matchReport;
		public List<float> homePressureBarValues;
		public List<float> homeTeamPossesionPressureBarValues;
		public List<float> homeTeamBallPositionPressureBarValues;
		public List<IntrestingGameType> intrestingGame;
		public TacticsChangeSummary[] teamTacticalChangeSummary;
		public string message = "OK";
		/// <summary>
		/// The array is sized to NUM_TEAMS up front, but each slot stays null until assigned.
		/// </summary>
		public MatchTeamStatTracker[]	finalTeamStatsData = new MatchTeamStatTracker[MatchSettings.NUM_TEAMS];

	}
}
