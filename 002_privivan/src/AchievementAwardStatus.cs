/*
 * A serializable enum of three award states, numbered 0 to 2 by default.
 */
using System;
using privivan;
namespace privivan
{
	namespace gameLobbyLib
	{
		[Serializable]
		public enum AchievementAwardStatus
		{
			UNAWARDED,
			PENDING,
			AWARDED
		}
	}
}
