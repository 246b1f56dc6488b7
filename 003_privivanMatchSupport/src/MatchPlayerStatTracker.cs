/*
 * Per-player, per-match counters, plus pass and tackle completion ratios that report a neutral 0.5
 * until at least three attempts exist.
 */
using System;

namespace privivan.MatchSupport 
{
	/// <summary>
	/// Keeps track of all per player per match stats
	/// </summary>
	[Serializable]
	public class MatchPlayerStatTracker
	{
		public int goals;
		public int shotsOnTarget;
		public int shotsOffTarget;
		public int fouls;
		public int yellowCards;
		public int redCards;
		public int assists;
		public int tackles;
		public int saves;
		public int matchFitness;
		public float passCompleted;
		public float passesAttempted;
		public float tackleCompleted;
		public float tackleAttempted;
		public int dribbles;
		public int chances;
		public int offside;
		public float playerRating;
		public float playerRatingChange;
		public float passCompleteChange;
		public float tackleCompleteChange;
		public bool injured;
		
		/// <summary>
		/// Initial value of playerRating, set in the constructor.
		/// </summary>
		private int STARTING_RATING = 6;
		public int teamPlayerID;

		private float DEFAULT_AVERAGE = 0.5f;

		private int MIN_COUNT_FOR_AVERAGE = 3;

		
		public MatchPlayerStatTracker()
		{
			goals = 0;
			shotsOnTarget = 0;
			shotsOffTarget = 0;
			fouls = 0;
			yellowCards = 0;
			redCards = 0;
			assists = 0;
			tackles = 0;
			saves = 0;
			matchFitness = 0;
			playerRating = STARTING_RATING;
			injured = false;
		}

		/// <summary>
		/// With 2 attempts this returns 0.5 whatever was completed; with 4 attempts and 3
		/// completions it returns 0.75. The counts are floats, so the division is not truncated.
		/// </summary>
		public float calcPassCompleted()
		{
			if (passesAttempted < MIN_COUNT_FOR_AVERAGE)
				return DEFAULT_AVERAGE;

			return (passCompleted/passesAttempted);
		}

		/// <summary>
		/// Same rule as calcPassCompleted, applied to tackles.
		/// </summary>
		public float calcTackleCompleted()
		{
			if (tackleAttempted < MIN_COUNT_FOR_AVERAGE)
				return DEFAULT_AVERAGE;

			return (tackleCompleted/tackleAttempted);
		}
	}
}
