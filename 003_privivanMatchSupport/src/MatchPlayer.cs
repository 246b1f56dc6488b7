/*
 * Holds one player's state during a match: names, positions, status, attributes, a stat tracker,
 * and multipliers for tactics, fitness, aggression and fouls. From the attribute averages it
 * derives display ratings and a star tier. Most rating methods take an average from the Attributes
 * object and multiply it by RATING_RANGE/ATTRIBUTE_CAP. calcDisplayRating uses the goalkeeper
 * average when GK is a primary position; otherwise it applies a further star scaling, capped at
 * RATING_RANGE. calcInMatchDisplayRating and calcPlayerStarLevel both build on calcDisplayRating.
 * A static helper assigns a ChallengeResult to one of the two IconTeam sides.
 */
using static privivan.MatchSupport.Tactics;
using System.Collections.Generic;
using System;
namespace privivan.MatchSupport{
	///<summary>
	/// Used by the match engine to define a player.
	///<para>Contains mirrored data from the main game's Player class, but is stripped down for efficiency.</para>
	/// //</summary>
	[Serializable]
	public class MatchPlayer 
	{
		/// <summary>
		/// Outcome of an action or challenge, also used as the outcome of a penalty shootout kick;
		/// getTeamForChallengeResult sorts these values between the two IconTeam sides.
		/// </summary>
		public enum ChallengeResult
		{
			success,
			fail,
			failMisplaced,
			failBlocked,
			failWide,
			foulRed,
			foulYellow,
			foul,
			dive,
			switchPosessionAction,
			switchPosessionReceive,
			noPlayer,
			goal,
			penalty,
			penaltyYellow,
			penaltyRed,
			save,
			parried,
			corner,
			oneVone,
			seriousInjury,
			nonSeriousInjury,
			offside,
			information,
			none,
			DEF_GOAL,
			CLEARANCE,
			SECOND_YELLOW_CARD,
			YELLOW_CARD

		}

		public enum PlayerAction
		{
			Dribble,
			ShortPassForward,
			ShortPassRight,
			ShortPassLeft,
			ShortPassBack,
			LongPass,
			Cross,
			Shot,
			DirectFreeKick,
			ShortFreeKick,
			Corner,
			ThroughBall,
			Penalty,
			PenaltyShootout,
			OneVOneShot,
			GK_GOALKICK,
			Attack,
			Tackle

		}

		public enum PlayerPersonality
		{
			TeamPlayer,
			Showman,
			Alert,
			Resilient,
			Discipined,
			Calm,
			HardWorking,
			Normal
		}

		public enum IconTeam
		{
			TeamInPossession,
			TeamInOpposition
		}

		public enum PlayerStarLevel
		{
			Starter,
			Bronze,
			Silver,
			Gold,
			Platinum
		}

        public enum PlayerStatus
		{
			OnPitch,
            UnusedSub,
            UsedSub,
			InjuredOff,
			InjuredOnPitch,
			SentOff,
			NotInMatchSquad,
			SubbedOff,
			IN_GOAL
		}

        public enum PlayerFocusType
		{
			Balanced,
			Skilled,
			Physical
		}

		public string firstName;
	    public string lastName;
    	public string commonName;
		
		public List<PlayerPosition> primaryPositions;
		public List<PlayerPosition> secondaryPositions;
		public PlayerPosition mainPosition;
		
		public PlayerPosition currentPosition;
		public PlayerPosition startingPosition;
		
		public MatchPlayerStatTracker playerStats;
		
		public PlayerStatus playerStatus;
		
		public Attributes playerAttributes;
	 
	    public PlayerPersonality playerPersonality;
	    public int teamPlayerID;
	    
	    public TacticsInstruction playerInstructions;
	    
	    /// <summary>
	    /// Multiplier centred on 1.0; calcInMatchDisplayRating shifts the rating by how far this
	    /// sits from 1.0.
	    /// </summary>
	    public float tacticsAdjustment;
	    public float currentFitness;
	    /// <summary>
	    /// calcInMatchFitnessRating reports this times 100, so the constructor's 1.0 shows as 100.
	    /// </summary>
	    public float fitnessAdjustment;
        /// <summary>
        /// This and foulAdjustment both multiply the aggression attribute in calcInMatchRiskRating;
        /// the constructor leaves them at the float default 0, so the risk rating is 0 until they
        /// are set.
        /// </summary>
        public float aggressionAdjustment;
        public float foulAdjustment;
	    
	    public int positionIndex;

	    private float ratingScale = 0.05f; //used to scale the boost provided by instructions to players on pitch

		/// <summary>
		/// Gives placeholder names, empty position lists, a fresh stat tracker and attributes,
		/// neutral 1.0 multipliers and fitness 100, so the rating methods find these members
		/// non-null.
		/// </summary>
		public MatchPlayer()
		{
			firstName = "defaultFirstName";
			lastName = "defaultLastName";
			commonName = "defaultCommonName";
			playerStatus = PlayerStatus.OnPitch;
			playerPersonality = PlayerPersonality.TeamPlayer;
			teamPlayerID = 0;
			
			playerStats = new MatchPlayerStatTracker();
			playerAttributes = new Attributes();
			
			primaryPositions = new List<PlayerPosition>();
			secondaryPositions = new List<PlayerPosition>();
			
			tacticsAdjustment = 1.0f;
			currentFitness = 100.0f;
			fitnessAdjustment = 1.0f;
			positionIndex = -1;
		}

        /// <summary>
        /// Blocks, saves, parries, corners and both possession switches map to TeamInOpposition;
        /// every other value, goals and fouls included, maps to TeamInPossession.
        /// </summary>
        public static IconTeam getTeamForChallengeResult(ChallengeResult challengeResult)
        {
            switch (challengeResult)
            {
                case MatchPlayer.ChallengeResult.failBlocked:
				case MatchPlayer.ChallengeResult.save:
				case MatchPlayer.ChallengeResult.parried:
				case MatchPlayer.ChallengeResult.corner:
				case MatchPlayer.ChallengeResult.switchPosessionAction:
				case MatchPlayer.ChallengeResult.switchPosessionReceive:
                    return MatchPlayer.IconTeam.TeamInOpposition;

                default:
                    return MatchPlayer.IconTeam.TeamInPossession;
            }
        }

		/// <summary>
		/// Moves the position at index to the next PlayerPosition value and stops at the last one.
		/// The bound treats enum values as running from 0 to count-1: with 10 values, 9 stays 9. An
		/// out-of-range index makes the list indexer throw.
		/// </summary>
		public void incPrimaryPosition(int index)
		{
			int positionCount = Enum.GetValues(typeof(PlayerPosition)).Length;
			if ((int)primaryPositions[index] + 1 >= positionCount)
				return;
			
			primaryPositions[index] += 1;
		}
		
		/// <summary>
		/// Counterpart of incPrimaryPosition: steps back one value and stays put at 0.
		/// </summary>
		public void decPrimaryPosition(int index)
		{
			if ((int)primaryPositions[index] == 0)
				return;
			
			primaryPositions[index] -= 1;
		}

		public void setAllAttributes(int newValue)
		{
			playerAttributes.setAllAttributes(newValue);
		}

		/// <summary>
		/// Goalkeepers get the GK attribute average with only the range/cap scaling. Everyone else
		/// gets the overall average passed through convertRatingToScaledRating, which adds star
		/// scaling and a cap.
		/// </summary>
		public float calcDisplayRating()              
		{       
			
			if (isPlayerGoalkeeper())       
			{
				return calcAverageGKAttributeRating();    
			}             
			
			return convertRatingToScaledRating(playerAttributes.calcAverageRating());
		}

		
		/// <summary>
		/// True when GK appears anywhere in primaryPositions, not just first; secondaryPositions
		/// and mainPosition are not consulted.
		/// </summary>
		public bool isPlayerGoalkeeper()
		{
			if (primaryPositions.Contains(PlayerPosition.GK))
			{
				return true;
			}
			return false;
		}

		public float calcAverageAttributeRating()
		{
			return playerAttributes.calcAverageRating() * (MatchSettings.RATING_RANGE/MatchSettings.ATTRIBUTE_CAP);
		}

		public float calcAverageGKAttributeRating()
		{
			return playerAttributes.calcAverageGK() * (MatchSettings.RATING_RANGE/MatchSettings.ATTRIBUTE_CAP);
		}
		
		/// <summary>
		/// Example: if the range/cap ratio is 1 and STAR_UPPER/STAR_RATING_UPPER_CAP is 1.2, an
		/// average of 50 becomes 60. A product above RATING_RANGE is clipped to RATING_RANGE.
		/// </summary>
		private float convertRatingToScaledRating(float averageRating)
		{
			averageRating = averageRating *(MatchSettings.RATING_RANGE/MatchSettings.ATTRIBUTE_CAP);
			
			float starUpper = MatchSettings.STAR_UPPER;
			float starUppperCap = MatchSettings.STAR_RATING_UPPER_CAP;
			
			float starRating = starUpper/starUppperCap;
			
			float scaledRating = averageRating * starRating;

		 	if (scaledRating > MatchSettings.RATING_RANGE)
				scaledRating = MatchSettings.RATING_RANGE;
			
			return scaledRating;
		}
		
		public float calcAttackingDisplayRating()
		{
			return playerAttributes.calcAverageAttacking() * (MatchSettings.RATING_RANGE/MatchSettings.ATTRIBUTE_CAP);
		}

		public float calcDefendingDisplayRating()
		{
			return playerAttributes.calcAverageDefending() * (MatchSettings.RATING_RANGE/MatchSettings.ATTRIBUTE_CAP);
		}

		public float calcMentalDisplayRating()
		{
			return playerAttributes.calcAverageMental() * (MatchSettings.RATING_RANGE/MatchSettings.ATTRIBUTE_CAP);
		}

		public float calcPhysicalDisplayRating()
		{
			return playerAttributes.calcAveragePhysical() * (MatchSettings.RATING_RANGE/MatchSettings.ATTRIBUTE_CAP);
		}

		public float calcSkillDisplayRating()
		{
			return playerAttributes.calcAverageSkill() * (MatchSettings.RATING_RANGE/MatchSettings.ATTRIBUTE_CAP);
		}
		
		public float calcGKDisplayRating()
		{
			return playerAttributes.calcAverageGK() * (MatchSettings.RATING_RANGE/MatchSettings.ATTRIBUTE_CAP);
		}

		public float calcInMatchFitnessRating()
		{
			return fitnessAdjustment * 100.0f;
		}

        /// <summary>
        /// Scales the raw aggression attribute by both in-match multipliers, then by the same
        /// range/cap ratio as the display ratings.
        /// </summary>
        public float calcInMatchRiskRating()
        {
            return (playerAttributes.aggression * foulAdjustment * aggressionAdjustment) * (MatchSettings.RATING_RANGE / MatchSettings.ATTRIBUTE_CAP);
        }
	
		/// <summary>
		/// Adds (tacticsAdjustment - 1) * ratingScale * rating to the display rating. With
		/// tacticsAdjustment 1.2 and a rating of 80, the offset is 0.2 * 0.05 * 80 = 0.8, giving
		/// 80.8; at 1.0 the rating is unchanged. calcDisplayRating is evaluated twice here.
		/// </summary>
		public float calcInMatchDisplayRating()
		{
			float center = tacticsAdjustment - 1.0f;
			
			float displayRating = calcDisplayRating();
			float offset = center * ratingScale * displayRating;
				
			return calcDisplayRating() + offset;
		}
		
		public float calcAverageMidfieldAttributeRating(PlayerDepth depth)
		{
			return playerAttributes.calcAverageMidfield(depth) * (MatchSettings.RATING_RANGE/MatchSettings.ATTRIBUTE_CAP);
		}

		/// <summary>
		/// Thresholds are tested from highest to lowest, so the first one met decides the tier. A
		/// rating below STAR_BRONZE falls through to Starter.
		/// </summary>
		public PlayerStarLevel calcPlayerStarLevel()
		{
			float rating = calcDisplayRating(); 

			if (rating >= MatchSettings.STAR_PLATINUM)
			{
				return MatchPlayer.PlayerStarLevel.Platinum;
			}

			if (rating >= MatchSettings.STAR_GOLD)
			{
				return MatchPlayer.PlayerStarLevel.Gold;
			}

			if (rating >= MatchSettings.STAR_SILVER)
			{
				return MatchPlayer.PlayerStarLevel.Silver;
			}

			if (rating >= MatchSettings.STAR_BRONZE)
			{
				return MatchPlayer.PlayerStarLevel.Bronze;
			}

			return MatchPlayer.PlayerStarLevel.Starter;
		}
	}
}
