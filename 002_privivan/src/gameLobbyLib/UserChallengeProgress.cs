/*
 * Serializable record of one user team's progress in one challenge. It holds a list of
 * ChallengeProgress entries, plus the last match time and battle reference as strings.
 */
using System.Collections.Generic;

namespace  privivan.gameLobbyLib {
	[System.Serializable]
	public class UserChallengeProgress {
		public int progressId;
		public int userId;
		public int userTeamId;
		public int challengeId;
		public string lastMatchTime;
		public string lastBattleRef;
		public List<ChallengeProgress> progress;
	}
}
