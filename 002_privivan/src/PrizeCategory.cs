/*
 * A serializable enum of six prize categories, numbered 0 through 5 in declaration order.
 */
using System;
using privivan;
namespace privivan
{
	namespace gameLobbyLib
	{
		[Serializable]
		public enum PrizeCategory
		{
			FUNDS,
			COINS,
			PLAYERS,
			TRAINING_POINT_BOOSTS,
			AVATAR,
			TEAM_BADGE
		}
	}
}
