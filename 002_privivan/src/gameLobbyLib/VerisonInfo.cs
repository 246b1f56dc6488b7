/*
 * Serializable bundle of version strings for the schema, player data, engines and libraries,
 * integer client and server version numbers, and three timer start values used around matches.
 */
using System;

namespace privivan.gameLobbyLib {
	[System.Serializable]
	public class VerisonInfo 
	{
		public string dataBaseSchema;
		public string basePlayersVersion;
		public string gameEngine;
		public string matchEngine;
		public string MatchSupportLibJar;
		public string MatchCommLibJar;
		public string GameLobbyCommLibJar;
		public int clientCompatibleVersion;
		public int serverVersion;
		
		public int preMatchTimerStart;
		public int postMatchTimerStart;
		public int penaltyShootoutLineUpTimerStart;
	 
		
	}
}
