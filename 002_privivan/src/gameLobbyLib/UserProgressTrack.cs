/*
 * Counters per user of games played and games won, kept separately for the casual, solo challenge,
 * challenge ladder, friend and practice modes. Each won counter pairs with the played counter of
 * the same mode.
 */
using System;

namespace privivan.gameLobbyLib
{
	[System.Serializable]
	public class UserProgressTrack 
	{
		public int id;
		public int userId;
		public int gamesPlayedCasual;
		public int gamesPlayedSoloChallenge;
		public int gamesPlayedChallengeLadder;
		public int gamesPlayedFriend;
		public int gamesPlayedPractice;
		public int gamesWonCasual;
		public int gamesWonSoloChallenge;
		public int gamesWonChallengeLadder;
		public int gamesWonFriend;
		public int gamesWonPractice;
	}
}
