/*
 * Holds one squad member's per-team state, such as position, match statistics and training spent,
 * and works with a BasePlayer to derive training progress. Match statistics become training points
 * according to the base player's depth. Those points are placed on a milestone row chosen by star
 * level, and the resulting level sets how many upgrades are still unspent. Spent physical and
 * skill levels are then applied to a base player as fixed attribute boosts. A separate helper
 * averages the recorded match ratings.
 */
using System;
using PlayerPosition = privivan.MatchSupport.Tactics.PlayerPosition;
using PlayerDepth = privivan.MatchSupport.Tactics.PlayerDepth;
using PlayerStatus = privivan.MatchSupport.MatchPlayer.PlayerStatus;
using PlayerStarLevel = privivan.MatchSupport.MatchPlayer.PlayerStarLevel;

namespace privivan.gameLobbyLib {
	[Serializable]
	public class TeamPlayer {
		public int assistDouble;
		public int assistHatrick;
		public int assists;
		public int banStatus;
		public int basePlayerID;
		
		/// <summary>
		/// Number of skill boosts taken. generateTrainedBasePlayer compares it with the skill
		/// thresholds below, and calcTrainingUpgradePointAvailable subtracts it, together with
		/// physicalTrainingLevel, from the earned level.
		/// </summary>
		public int skillTrainingLevel;
		public int currentFitness;
		public PlayerPosition currentPosition;
		public int gamesWon;
		public int gamesWonInRow;
		public int gameWonInRowTracker;
		public int gkSkillLevel;
		public int goalDoubles;
		public int goalHatricks;
		public int goals;
		public int goalScoredInRowTracker;
		public int goalsInRow;
		public int injuredStatus;
		public int nineRating;
		public int passSuccess;
		public int penSaves;
		public int physicalTrainingLevel;
		public string playerInstructions;
		/// <summary>
		/// Index of the starting slot. -1 marks a player outside the starting eleven;
		/// UserTeam.arrangeStartingElevenForFormation reads this value and rewrites it.
		/// </summary>
		public int positionIndex;
		public int shutOutInRow;
		public int shutOutInRowTracker;
		public int shutOuts;
		public int squadNumber;
		public PlayerPosition startingPosition;
		public PlayerStatus status;
		public int tackleSuccess;
		public int teamID;
		public int teamPlayerID;
		public int tenRating;
		public int value;
		public int redCards;
		public int yellowCards;
		public int shotsOnTarget;
		public int saves;
		/// <summary>
		/// Ratings per match. calcAveragePlayerMatchRating treats zero entries as matches not
		/// played.
		/// </summary>
		public float[] matchRatingTracker;

		/// <summary>
		/// Physical thresholds: a physicalTrainingLevel of n boosts the first n of pace, jumping,
		/// heading, strength and stamina. For example, 3 boosts pace, jumping and heading.
		/// </summary>
		public static int PACE_TRAINING_LEVEL = 1;
		public static int JUMPING_TRAINING_LEVEL = 2;
		public static int HEADING_TRAINING_LEVEL = 3;
		public static int STRENGTH_TRAINING_LEVEL = 4;
		public static int STAMINA_TRAINING_LEVEL = 5;
		
		/// <summary>
		/// Skill thresholds work the same way over ball control, technique, passing, free kicks and
		/// long shots.
		/// </summary>
		public static int BALL_CONTROL_TRAINING_LEVEL = 1;
		public static int TECHNIQUE_TRAINING_LEVEL = 2;
		public static int PASSING_TRAINING_LEVEL = 3;
		public static int FREE_KICKS_TRAINING_LEVEL = 4;
		public static int LONG_SHOTS_TRAINING_LEVEL = 5;
		
		/// <summary>
		/// Amount added to each unlocked attribute.
		/// </summary>
		public static int TRAINING_INCREASE = 3;
		
		/// <summary>
		/// Each helper recomputes the star level and the training points on its own from the same
		/// inputs.
		/// </summary>
		public PlayerUpgradeLevel calcTrainingLevelData(BasePlayer basePlayer)
		{
			int trainingPoints = calcTrainingPoints(basePlayer);
			int nextTrainingLevelPoints = calcNextTrainingLevelPoints(basePlayer);
			float progressBar = calcTrainingProgressBar(basePlayer);
			int trainingLevel = calcTrainingLevel(basePlayer);
			
			return new PlayerUpgradeLevel(trainingPoints, nextTrainingLevelPoints, progressBar, trainingLevel);
		}
		
		/// <summary>
		/// Returns the milestone one step above the current level. For example, 35 points on row 0
		/// is level 3, so it returns 40. At level 10 or higher it keeps returning the last
		/// milestone.
		/// </summary>
		public int calcNextTrainingLevelPoints(BasePlayer basePlayer)
		{
			PlayerStarLevel starLevel = basePlayer.calcPlayerStarLevel(this);
			int[] trainingMilestones = getTrainingMilestonesForStarLevel(starLevel);
			int level = calcTrainingLevel(basePlayer);
			if(level >= (trainingMilestones.Length-1))
			{
				return trainingMilestones[trainingMilestones.Length-1];
			}
			return trainingMilestones[level+1];
		}
		
		public int calcTrainingPoints(BasePlayer basePlayer)
		{
			// A null basePlayer, or a depth not listed below, gives 0. Example: a forward with 2
			// goals and 3 shots on target gets 2*5 + 3*1 = 13.
			int trainingPoints = 0;
			int majorActionPoints = 5;
			int minorActionPoints = 1;
			if(basePlayer != null)
			{
				PlayerDepth depth = basePlayer.calcPlayerDepth();
				if(depth == PlayerDepth.DEF)
				{
					trainingPoints+= (shutOuts * majorActionPoints);
					trainingPoints+= (saves  * minorActionPoints);
				}else if(depth == PlayerDepth.DM)
				{
					trainingPoints+= (shutOuts * majorActionPoints);
					trainingPoints+= (tackleSuccess * minorActionPoints);

				}else if(depth == PlayerDepth.MID || depth == PlayerDepth.AM || depth == PlayerDepth.WIDEMID)
				{
					trainingPoints+= (tackleSuccess * minorActionPoints);
					trainingPoints+= (assists * minorActionPoints);
					trainingPoints+= (passSuccess * minorActionPoints);
				
				}else if(depth == PlayerDepth.F)
				{
					trainingPoints+= (goals * majorActionPoints);
					trainingPoints+= (shotsOnTarget * minorActionPoints);
					
				}
			}
			return trainingPoints;
		}
		
		public float calcTrainingProgressBar(BasePlayer basePlayer)
		{
			PlayerStarLevel starLevel = basePlayer.calcPlayerStarLevel(this);
			int trainingPoints = calcTrainingPoints(basePlayer);
			
			int[] trainingMilestones = getTrainingMilestonesForStarLevel(starLevel);
			
			// At or past the last milestone the bar is full. Otherwise the loop finds the highest
			// milestone not above the points and returns the fraction toward the next milestone.
			// For example, 35 points on row 0 gives (35-30)/(40-30) = 0.5.
			if(trainingPoints >= trainingMilestones[trainingMilestones.Length-1])
			{
				return 1;  //its full
			}else{
				for(int i = trainingMilestones.Length-1;i >= 0;i--)
				{
					if(trainingMilestones[i] - trainingPoints <= 0)
					{
						float leftOverup = 0;
						if(i <= trainingMilestones.Length -1)
						{
							leftOverup = (float)(trainingPoints - trainingMilestones[i])/(trainingMilestones[i+1] - trainingMilestones[i]);
						}
						return leftOverup;
					}
				}
			}
			return 0;
		}
		

		/// <summary>
		/// The level is the index of the highest milestone not above the points. Every row starts
		/// at 0, so non-negative points always find a match; 35 points on row 0 gives 3. Points
		/// strictly above the last milestone give the array length, 11, while points exactly equal
		/// to it give 10.
		/// </summary>
		public int calcTrainingLevel(BasePlayer basePlayer)
		{
			PlayerStarLevel starLevel = basePlayer.calcPlayerStarLevel(this);
			int trainingPoints = calcTrainingPoints(basePlayer);
			
			int[] trainingMilestones = getTrainingMilestonesForStarLevel(starLevel);
			
			if(trainingPoints > trainingMilestones[trainingMilestones.Length-1])
			{
				return trainingMilestones.Length;  //its full
			}else{
			
				for(int i = trainingMilestones.Length-1;i >= 0;i--)
				{
					if(trainingMilestones[i] - trainingPoints <= 0)
					{

						return i;
					}
				}
			}
			return 0;
		}
		
		public int calcTrainingUpgradePointAvailable(BasePlayer basePlayer)
		{

			int level = calcTrainingLevel(basePlayer);

			// Returns earned levels not yet spent. For example, level 3 with 1 physical and 1
			// skill level gives 1. The result is never negative.
			if(level > (physicalTrainingLevel + skillTrainingLevel))
			{
				return (level-(physicalTrainingLevel + skillTrainingLevel));
			}else{

				return 0;
			}
		}
		
		/// <summary>
		/// Rows are indexed by the star level's ordinal, with higher stars needing more points per
		/// step. Ordinals of 5 and above use the top row.
		/// </summary>
		public int[] getTrainingMilestonesForStarLevel(PlayerStarLevel playerStarLevel)
		{
			
			int[][] trainingMilestones = new int[5][];
			
			
			trainingMilestones[0] = new int[]{0, 10, 20, 30, 40, 50, 60, 75, 100, 125, 150};
			trainingMilestones[1] = new int[]{0, 20, 50, 75, 100, 125, 150, 200, 300, 450, 600};
			trainingMilestones[2] = new int[]{0, 30, 50, 100, 250, 500, 750, 1000, 1250, 1750, 2500};
			trainingMilestones[3] = new int[]{0, 50, 100, 250, 500, 750, 1000, 2000, 3000, 4000, 5000};
			trainingMilestones[4] = new int[]{0, 100, 250, 500, 1000, 1500, 2500, 5000, 7500, 10000, 20000};
			
			
			
			if((int)playerStarLevel >= trainingMilestones.Length)
			{
				return trainingMilestones[trainingMilestones.Length-1];
			}else{
				return trainingMilestones[(int)playerStarLevel];
			}
			
		}
		
		/// <summary>
		/// Adds the boosts to the instance passed in and returns that same object. Calling it twice
		/// on one BasePlayer therefore adds the boosts twice.
		/// </summary>
		public BasePlayer generateTrainedBasePlayer(BasePlayer untrainedPlayer)
        {
            if (this.physicalTrainingLevel >= TeamPlayer.PACE_TRAINING_LEVEL)
			{
                untrainedPlayer.pace += TeamPlayer.TRAINING_INCREASE;
            }

			if(this.physicalTrainingLevel >= TeamPlayer.JUMPING_TRAINING_LEVEL)
			{
				untrainedPlayer.jumping += TeamPlayer.TRAINING_INCREASE;
			}
			
			if(this.physicalTrainingLevel >= TeamPlayer.HEADING_TRAINING_LEVEL)
			{
                untrainedPlayer.heading += TeamPlayer.TRAINING_INCREASE;
			}
			
			if(this.physicalTrainingLevel >= TeamPlayer.STRENGTH_TRAINING_LEVEL)
			{
                untrainedPlayer.strength += TeamPlayer.TRAINING_INCREASE;
			}

			if(this.physicalTrainingLevel >= TeamPlayer.STAMINA_TRAINING_LEVEL)
			{
                untrainedPlayer.stamina += TeamPlayer.TRAINING_INCREASE;
			}

			//skill 

			if (this.skillTrainingLevel >= TeamPlayer.BALL_CONTROL_TRAINING_LEVEL)
            {
                untrainedPlayer.ballControl += TeamPlayer.TRAINING_INCREASE;
            }

			if(this.skillTrainingLevel >= TeamPlayer.TECHNIQUE_TRAINING_LEVEL)
			{
                untrainedPlayer.technique += TeamPlayer.TRAINING_INCREASE;
			}
			
			if(this.skillTrainingLevel >= TeamPlayer.PASSING_TRAINING_LEVEL)
			{
                untrainedPlayer.passing += TeamPlayer.TRAINING_INCREASE;
			}
			
			if(this.skillTrainingLevel >= TeamPlayer.FREE_KICKS_TRAINING_LEVEL)
			{
                untrainedPlayer.free_kick += TeamPlayer.TRAINING_INCREASE;
			}

			if(this.skillTrainingLevel >= TeamPlayer.LONG_SHOTS_TRAINING_LEVEL)
			{
                untrainedPlayer.longShot += TeamPlayer.TRAINING_INCREASE;
			}
			
			return untrainedPlayer;
        }
		
		public float calcAveragePlayerMatchRating()
		{
			if(matchRatingTracker == null)
			{
				Console.WriteLine("ERROR: calcAveragePlayerMatchRating:  matchRatingTracker is null");
				return 0;
			}
			// Zero entries are skipped, so [6, 0, 8] averages to 7. An array holding only zeros
			// returns 0.
			float total = 0;
			float matchCount = 0;
			for(int i = 0; i < matchRatingTracker.Length; i++)
			{
				if(matchRatingTracker[i] != 0)
				{
					matchCount++;
					total += matchRatingTracker[i];
				}
			}	
			if(matchCount == 0) return 0;
			return (total/matchCount);
		}

		

	}
}
