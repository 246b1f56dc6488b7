/*
 * A serializable enum of four prize grades, valued 0 through 3 in order.
 */
using System;
using privivan;
namespace privivan
{
	namespace gameLobbyLib
	{
		[Serializable]
		public enum PrizeGrade
		{
			BASIC,
			IMPROVED,
			RARE,
			LEGENDARY
		}
	}
}
