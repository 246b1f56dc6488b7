/*
 * Serializable match event records. A timeline incident ties a player ID to a minute, a second and
 * an incident kind. A penalty shootout action pairs the taking team and player with the
 * goalkeeper's team and ID, a ChallengeResult outcome and commentary lines.
 */
using System.Collections.Generic;
using System;

namespace privivan.MatchSupport{
	[Serializable]
	public class MatchTimelineIncident
	{
		public enum TimelineIncident
		{
			GoalScored,
			Injury,
			RedCard,
			PenaltyMiss,
			KickOff,
			YellowCard
		}
		public int teamPlayerID;
		public int incidentMinute;
		public int incidentSecond;
		public TimelineIncident timelineIncident;

	}

	[Serializable]
	public class PenaltyShootoutAction
	{
		public int teamTaking;
		public int gkTeam;
		public int playerTaking;
		public int gkID;			
		public MatchPlayer.ChallengeResult outcome;
		public List<CommentaryText> commentaryText;

		/// <summary>
		/// Starts the commentary list empty, so lines can be appended without a null check.
		/// </summary>
		public PenaltyShootoutAction()
		{
			commentaryText = new List<CommentaryText>();
		}
	}
}
