/*
 * A serializable enum of pack qualities with explicit values.
 */
using System;
using privivan;
namespace privivan
{
	namespace gameLobbyLib
	{
		[Serializable]
		public enum PrizePackQuality
		{
			/// <summary>
			/// GREEN is below zero, so a default-initialised value is BRONZE, not GREEN.
			/// </summary>
			GREEN = -1,
			BRONZE = 0,
			SILVER = 1,
			GOLD = 2,
			LEGENDARY = 3,
			/// <summary>
			/// Max is 4, one above LEGENDARY.
			/// </summary>
			Max = 4
		}
	}
}
