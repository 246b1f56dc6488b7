/*
 * A serializable enum with the same names and values as PrizeGrade, but it is a separate type, so
 * converting between them needs an explicit cast.
 */
using System;
using privivan;
namespace privivan
{
	namespace gameLobbyLib
	{
		[Serializable]
		public enum PrizePackGrade
		{
			BASIC,
			IMPROVED,
			RARE,
			LEGENDARY
		}
	}
}
