/*
 * A serializable enum of nine challenge kinds, numbered 0 through 8 in declaration order.
 */
using System;
using privivan;
namespace privivan
{
	namespace gameLobbyLib
	{
		[Serializable]
		public enum ChallengeInfoType
		{
			GAMES_PLAYED,
			GAMES_WON,
			GOALS_SCORED,
			CLEAN_SHEETS,
			CLEAR_VICTORIES,
			UNBEATEN,
			FAIRPLAY,
			DOMINATE,
			UNBEATEN_FINAL_RATIO
		}
	}
}
