/*
 * A serializable enum of three icon kinds, valued 0, 1 and 2 in order.
 */
using System;
using privivan;
namespace privivan
{
	namespace gameLobbyLib
	{
		[Serializable]
		public enum DailyChallengeProgressItemIcon
		{
			VS,
			BALL,
			TROPHY
		}
	}
}
