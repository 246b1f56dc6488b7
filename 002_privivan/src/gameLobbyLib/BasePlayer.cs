/*
 * Holds one footballer's raw attributes, positions and club data, and derives ratings from them.
 * Trainable attributes are read through getters that add TeamPlayer.TRAINING_INCREASE once the
 * given TeamPlayer's physical or skill training level reaches that attribute's threshold; a null
 * TeamPlayer gives the raw value. Group averages are multiplied by the MatchSettings ratio
 * RATING_RANGE / ATTRIBUTE_CAP to give display ratings, and the overall display rating picks the
 * star level. The position list drives goalkeeper checks, depth, focus type and positional
 * suitability, so it must be non-null, and non-empty for depth and suitability.
 */
using System;
using System.Collections.Generic;

using privivan.MatchSupport;
using static privivan.MatchSupport.Tactics;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class BasePlayer
    {
        public long id;									    // Base Player Unique ID
        public string firstName;						    // The player's full name as the football world knows him, e.g. Wayne Rooney
        public int playerID;                                // ID thats unique for all players
        public string lastName;
        public string commonName;
        // As on FIFA Manager 2009 Game :)
        public int pace;                                    //103
        public int stamina;                                 //104
        public int strength;                                //105
        public int heading;                                 //108
        public int leadership;                              //109
        public int ballControl;                             //112
        public int jumping;                                 //116
        public int passing;                                 //118
        public int finishing;                               //119
        public int dribbling;                               //120
        public int creativity;                              //121
        public int off_the_ball;                            //122
        public int technique;                               //298
        public int crossing;                                //300
        public int free_kick;                               //353
        public int gameVision;                              //1675
        public int shotPower;                               //1691
        public int tackling;                                //1686 
        public int marking;                                 //1689
        public int workRate;                                //1697
        public int positioning;                             //1698
        public int aggression;                              //1699
        public int fightingSpirit;                          //1701
        public int gkRushing_out;                           // Rushing Out (GK)                 //208
        public int gkAgility;                               // Agility (GK)                     //210
        public int gkAerial_ability;                        // Aerial Ability (GK)              //211
        public int gkKicking;                               // Kicking (GK)                     //213
        public int gkHandling;                               // Handling (GK)                   //215
        public int gkThrowing;                               // Throwing (GK)                   //217

        public int longShot;                            // id: 355
        public int flair;
        public int teamwork;

        public int agility;                                 // general
        public int anticipation;
        public int balance;
        public int reflexes;
        public int resistance;

        // Mental Attributes
        public int behavior;
        public int compliance;
        public int composure;

        // Club settings
        public int teamId;										// The internal team ID, e.g. 345 is fixed for Newcastle United
        public int clubId;										// The internal club ID, e.g. 78 is fixed for Manchester United

        /// <summary>
        /// Order matters: calcPlayerDepth reads only the first entry, isPlayerGoalkeeper and
        /// calcPlayerFocusType test every entry, and getPlayerSuitabilityForPosition uses whichever
        /// entry fits best.
        /// </summary>
        public List<PlayerPosition> position;       // Default the player can play at
        public string nationality;								// The full nationality description, e.g "Poland" 
        public string iso2;										
        public string birthDate;						
        public int height;
        public int weight;
        public int age;
        public int sellValue;                               // Value that someone would get if release this player
        public int value;                                   // Value that this player to to us :)            
        public float quality;
        public string clubName;
        public float attacking;
        public float defensive;
        public MatchPlayer.PlayerPersonality personality;    // The AI conduct of the player.
        public int isLegend;

        /// <summary>
        /// The bonus is flat and applied once. Below PACE_TRAINING_LEVEL the raw pace comes back;
        /// at or above it, pace plus TRAINING_INCREASE. The other physical getters follow the same
        /// rule against physicalTrainingLevel, each with its own threshold.
        /// </summary>
        public int getPace(TeamPlayer teamPlayer)
        {
            if (teamPlayer == null || teamPlayer.physicalTrainingLevel < TeamPlayer.PACE_TRAINING_LEVEL)
                return pace;
            else
                return pace + TeamPlayer.TRAINING_INCREASE;
        }

        public int getJumping(TeamPlayer teamPlayer)
        {
            if (teamPlayer == null || teamPlayer.physicalTrainingLevel < TeamPlayer.JUMPING_TRAINING_LEVEL)
                return jumping;
            else
                return jumping + TeamPlayer.TRAINING_INCREASE;
        }

        public int getHeading(TeamPlayer teamPlayer)
        {
            if (teamPlayer == null || teamPlayer.physicalTrainingLevel < TeamPlayer.HEADING_TRAINING_LEVEL)
                return heading;
            else
                return heading + TeamPlayer.TRAINING_INCREASE;
        }

        public int getStrength(TeamPlayer teamPlayer)
        {
            if (teamPlayer == null || teamPlayer.physicalTrainingLevel < TeamPlayer.STRENGTH_TRAINING_LEVEL)
                return strength;
            else
                return strength + TeamPlayer.TRAINING_INCREASE;
        }

        public int getStamina(TeamPlayer teamPlayer)
        {
            if (teamPlayer == null || teamPlayer.physicalTrainingLevel < TeamPlayer.STAMINA_TRAINING_LEVEL)
                return stamina;
            else
                return stamina + TeamPlayer.TRAINING_INCREASE;
        }

        /// <summary>
        /// The skill getters test skillTrainingLevel instead of physicalTrainingLevel. Ball
        /// control, technique, passing, free kicks and long shots therefore rise with skill
        /// training only.
        /// </summary>
        public int getBallControl(TeamPlayer teamPlayer)
        {
            if (teamPlayer == null || teamPlayer.skillTrainingLevel < TeamPlayer.BALL_CONTROL_TRAINING_LEVEL)
                return ballControl;
            else
                return ballControl + TeamPlayer.TRAINING_INCREASE;
        }

        public int getTechnique(TeamPlayer teamPlayer)
        {
            if (teamPlayer == null || teamPlayer.skillTrainingLevel < TeamPlayer.TECHNIQUE_TRAINING_LEVEL)
                return technique;
            else
                return technique + TeamPlayer.TRAINING_INCREASE;
        }

        public int getPassing(TeamPlayer teamPlayer)
        {
            if (teamPlayer == null || teamPlayer.skillTrainingLevel < TeamPlayer.PASSING_TRAINING_LEVEL)
                return passing;
            else
                return passing + TeamPlayer.TRAINING_INCREASE;
        }

        public int getFreeKick(TeamPlayer teamPlayer)
        {
            if (teamPlayer == null || teamPlayer.skillTrainingLevel < TeamPlayer.FREE_KICKS_TRAINING_LEVEL)
                return free_kick;
            else
                return free_kick + TeamPlayer.TRAINING_INCREASE;
        }

        public int getLongShot(TeamPlayer teamPlayer)
        {
            if (teamPlayer == null || teamPlayer.skillTrainingLevel < TeamPlayer.LONG_SHOTS_TRAINING_LEVEL)
                return longShot;
            else
                return longShot + TeamPlayer.TRAINING_INCREASE;
        }

        /// <summary>
        /// Maps the first listed position to a depth band: GK, the three defender slots, the three
        /// defensive midfield slots, the three midfield slots, or the three attacking midfield
        /// slots. Anything else falls through to forward.
        /// </summary>
        public PlayerDepth calcPlayerDepth()
        {
            // An empty position list makes this index throw ArgumentOutOfRangeException.
            if (position[0] == MatchSupport.Tactics.PlayerPosition.GK)
            {
                return MatchSupport.Tactics.PlayerDepth.GK;
            }
            else if (position[0] == MatchSupport.Tactics.PlayerPosition.DC || position[0] == MatchSupport.Tactics.PlayerPosition.DL || position[0] == MatchSupport.Tactics.PlayerPosition.DR)
            {
                return MatchSupport.Tactics.PlayerDepth.DEF;
            }
            else if (position[0] == PlayerPosition.DMC || position[0] == PlayerPosition.DML || position[0] == PlayerPosition.DMR)
            {
                return MatchSupport.Tactics.PlayerDepth.DM;
            }
            else if (position[0] == PlayerPosition.MC || position[0] == PlayerPosition.ML || position[0] == PlayerPosition.MR)
            {
                return MatchSupport.Tactics.PlayerDepth.MID;
            }
            else if (position[0] == PlayerPosition.AMC || position[0] == PlayerPosition.AML || position[0] == PlayerPosition.AMR)
            {
                return MatchSupport.Tactics.PlayerDepth.AM;
            }
            // Reached for FC, FL, FR and any other position value.
            return MatchSupport.Tactics.PlayerDepth.F;
        }

        /// <summary>
        /// A player with GK anywhere in the list is judged on goalkeeping attributes, even if an
        /// outfield position comes first.
        /// </summary>
        public MatchPlayer.PlayerFocusType calcPlayerFocusType(TeamPlayer teamPlayer)
        {
            if (position.Contains(PlayerPosition.GK))
            {
                return calcGKPlayerFocusType();
            }

            return calcOutfieldPlayerFocusType(teamPlayer);
        }

        /// <summary>
        /// Compares an offensive total (dribbling, balance, finishing, passing) with a physical
        /// total (strength, heading, jumping, pace, aggression). Example: totals of 300 and 200
        /// give 300 / 500 = 0.6, which is above 0.55, so Skilled; totals of 240 and 200 give about
        /// 0.545, so Balanced.
        /// </summary>
        public MatchPlayer.PlayerFocusType calcOutfieldPlayerFocusType(TeamPlayer teamPlayer)
        {
            float offensive = dribbling + balance + finishing + getPassing(teamPlayer);
            float defensiveNHeading = getStrength(teamPlayer) + getHeading(teamPlayer) + getJumping(teamPlayer) + getPace(teamPlayer) + aggression;


            // Returns before dividing when both totals are zero.
            if (offensive + defensiveNHeading == 0)
                return MatchPlayer.PlayerFocusType.Balanced;

            // perc is the offensive share of the combined total; it runs from 0 to 1 when
            // attributes are non-negative.
            float perc = offensive / (offensive + defensiveNHeading);
            float limits = 0.55f;

            // The band is symmetric: a share above 0.55 is Skilled, below 0.45 is Physical, and
            // anything between is Balanced.
            if (perc > limits)
                return MatchPlayer.PlayerFocusType.Skilled;


            else if (perc < (1 - limits))
                return MatchPlayer.PlayerFocusType.Physical;


            return MatchPlayer.PlayerFocusType.Balanced;

        }

        /// <summary>
        /// Uses the same 0.55 / 0.45 split, comparing agility plus handling against rushing out
        /// plus aerial ability. Kicking and throwing play no part.
        /// </summary>
        public MatchPlayer.PlayerFocusType calcGKPlayerFocusType()
        {
            float ballControl = gkAgility + gkHandling;
            float gkskill = gkRushing_out + gkAerial_ability;

            if (ballControl + gkskill == 0)
                return MatchPlayer.PlayerFocusType.Balanced;

            float perc = ballControl / (ballControl + gkskill);
            float limits = 0.55f;

            if (perc > limits)
                return MatchPlayer.PlayerFocusType.Skilled;


            else if (perc < (1 - limits))
                return MatchPlayer.PlayerFocusType.Physical;


            return MatchPlayer.PlayerFocusType.Balanced;

        }

        /// <summary>
        /// Averages all 34 outfield attributes, ten of them through the training getters.
        /// Goalkeeper attributes are left out. Adding or removing a term means changing the divisor
        /// below to match.
        /// </summary>
        public float calcAverageAllAttributes(TeamPlayer teamPlayer)
        {
            float totalTraining = tackling +
                marking +
                positioning +
                aggression +
                fightingSpirit +
                workRate +
                getPassing(teamPlayer) +
                finishing +
                dribbling +
                off_the_ball +
                getTechnique(teamPlayer) +
                crossing +
                getFreeKick(teamPlayer) +
                gameVision +
                shotPower +
                getLongShot(teamPlayer) +
                flair +
                creativity +
                getPace(teamPlayer) +
                getStamina(teamPlayer) +
                getStrength(teamPlayer) +
                getHeading(teamPlayer) +
                getBallControl(teamPlayer) +
                getJumping(teamPlayer) +
                agility +
                anticipation +
                balance +
                reflexes +
                resistance +
                leadership +
                teamwork +
                behavior +
                compliance +
                composure;

            // Example: if every attribute is 70 and no training applies, the sum is 2380 and the
            // average is 70.0.
            return totalTraining / 34.0f;
        }

        /// <summary>
        /// Plain average of the six goalkeeper attributes. None of them are trained, so no
        /// TeamPlayer is needed.
        /// </summary>
        public float calcAverageAttributeGK()
        {
            // The sum is an int, but dividing by a float keeps the fraction; for example, 400 /
            // 6.0 gives about 66.67.
            int totalTraining = gkAgility +
                gkRushing_out +
                gkAerial_ability +
                gkHandling +
                gkKicking +
                gkThrowing;
            float fieldsOfPlayer = 6.0f;

            return totalTraining / fieldsOfPlayer;
        }

        /// <summary>
        /// Five defensive attributes, none with a training getter.
        /// </summary>
        public float calcAverageAttributeDefending()
        {
            int totalTraining = tackling +
                marking +
                positioning +
                aggression +
                fightingSpirit;

            float fieldsOfPlayer = 5.0f;


            return totalTraining / fieldsOfPlayer;
        }

        /// <summary>
        /// Three of the six terms come through training getters; anticipation, flair and shotPower
        /// stay raw.
        /// </summary>
        public float calcAverageAttributeSkill(TeamPlayer teamPlayer)
        {
            int totalTraining = anticipation +
                flair +
                shotPower +
                getTechnique(teamPlayer) +
                getBallControl(teamPlayer) +
                getFreeKick(teamPlayer);
            float fieldsOfPlayer = 6.0f;


            return totalTraining / fieldsOfPlayer;
        }

        /// <summary>
        /// Nine attacking terms; passing and long shots carry the skill training bonus.
        /// </summary>
        public float calcAverageAttributeAttacking(TeamPlayer teamPlayer)
        {
            int totalTraining = getPassing(teamPlayer) +
                finishing +
                dribbling +
                off_the_ball +
                crossing +
                gameVision +
                creativity +
                getLongShot(teamPlayer) +
                shotPower;
            var fieldsOfPlayer = 9.0f;

            return totalTraining / fieldsOfPlayer;
        }

        public float calcAverageAttributePhysical(TeamPlayer teamPlayer)
        {
            // All five terms are physical-training getters. When all five thresholds are reached,
            // the average rises by exactly TRAINING_INCREASE.
            int totalTraining = getHeading(teamPlayer) + getJumping(teamPlayer) + getPace(teamPlayer) + getStamina(teamPlayer) + getStrength(teamPlayer);
            var fieldsOfPlayer = 5.0f;
            return totalTraining / fieldsOfPlayer;
        }

        /// <summary>
        /// Uses leadership alone, divided by one, so the result equals leadership as a float.
        /// </summary>
        public float calcAverageAttributeMental()
        {
            int totalTraining = leadership;
            float fieldsOfPlayer = 1;

            return totalTraining / fieldsOfPlayer;
        }

        /// <summary>
        /// Checks every listed position, not just the first.
        /// </summary>
        public bool isPlayerGoalkeeper()
        {
            if (position.Contains(PlayerPosition.GK))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives the overall average on the rating scale, without the star factor and clamp that
        /// calcDisplayRating applies to outfield players.
        /// </summary>
        public float calcAverageAttributeRating(TeamPlayer teamPlayer)
        {
            return this.calcAverageAllAttributes(teamPlayer) * ((float)MatchSettings.RATING_RANGE / (float)MatchSettings.ATTRIBUTE_CAP);
        }

        /// <summary>
        /// Goalkeepers get their goalkeeping average scaled once, with no star factor and no clamp.
        /// Outfield players go through convertRatingToScaledRating. calcPlayerStarLevel depends on
        /// this choice.
        /// </summary>
        public float calcDisplayRating(TeamPlayer teamPlayer)
        {
            if (this.isPlayerGoalkeeper())
            {
                return calcGKDisplayRating();
            }

            return this.convertRatingToScaledRating(calcAverageAllAttributes(teamPlayer));
        }

        /// <summary>
        /// Applies two factors in turn: RATING_RANGE / ATTRIBUTE_CAP, then STAR_UPPER /
        /// STAR_RATING_UPPER_CAP. It then caps the result. Each ratio's operands are cast to float
        /// so the division is done in floating point.
        /// </summary>
        public float convertRatingToScaledRating(float averageRating)
        {
            //Scale the attribute value to the current scaling... 
            averageRating = averageRating * ((float)MatchSettings.RATING_RANGE / (float)MatchSettings.ATTRIBUTE_CAP);

            //then find the world save scaling formula... 
            float starRatingMaxAlLength = (float)MatchSettings.STAR_UPPER / (float)MatchSettings.STAR_RATING_UPPER_CAP;

            float convertedRating = averageRating * starRatingMaxAlLength;

            // And finally clamp the rating to our overal max rating, to make sure we dont go over the top.
            if (convertedRating > MatchSettings.RATING_RANGE)
            {
                // Only the top is clamped; a low average passes through unchanged.
                convertedRating = MatchSettings.RATING_RANGE;
            }
            return convertedRating;
        }

        /// <summary>
        /// These category ratings use only the first factor, with no star step and no clamp.
        /// </summary>
        public float calcAttackingDisplayRating(TeamPlayer teamPlayer)
        {
            return this.calcAverageAttributeAttacking(teamPlayer) * ((float)MatchSettings.RATING_RANGE / (float)MatchSettings.ATTRIBUTE_CAP);
        }

        public float calcDefendingDisplayRating()
        {
            return this.calcAverageAttributeDefending() * ((float)MatchSettings.RATING_RANGE / (float)MatchSettings.ATTRIBUTE_CAP);
        }

        public float calcMentalDisplayRating()
        {
            return this.calcAverageAttributeMental() * ((float)MatchSettings.RATING_RANGE / (float)MatchSettings.ATTRIBUTE_CAP);
        }

        public float calcPhysicalDisplayRating(TeamPlayer teamPlayer)
        {
            return this.calcAverageAttributePhysical(teamPlayer) * ((float)MatchSettings.RATING_RANGE / (float)MatchSettings.ATTRIBUTE_CAP);
        }

        public float calcSkillDisplayRating(TeamPlayer teamPlayer)
        {
            return this.calcAverageAttributeSkill(teamPlayer) * ((float)MatchSettings.RATING_RANGE / (float)MatchSettings.ATTRIBUTE_CAP);

        }

        /// <summary>
        /// Used by calcDisplayRating for goalkeepers.
        /// </summary>
        public float calcGKDisplayRating()
        {
            return this.calcAverageAttributeGK() * ((float)MatchSettings.RATING_RANGE / (float)MatchSettings.ATTRIBUTE_CAP);
        }

        /// <summary>
        /// Returns the constant 10 whatever the player's data.
        /// </summary>
        public float calcAverageModifier()
        {
            return 10.0f;
        }

        /// <summary>
        /// Scores how well this player fits positionPlaying, from 0 to 1, using the best of the
        /// player's listed positions. Example: a player listed DC and DMC, asked about DR, scores
        /// -50 from the DC row and -90 from the DMC row. After dividing by 100 the best is -0.5, so
        /// the result is 0.5.
        /// </summary>
        public float getPlayerSuitabilityForPosition(PlayerPosition positionPlaying)
        {
            // The table has 16 columns, one per playing position (the first 16 members of
            // PlayerPosition), laid out in the order of the rows below.
            int totalPositions = System.Enum.GetNames(typeof(PlayerPosition)).Length;

            // Rows are indexed by the listed position's enum value. Only the sixteen rows written
            // below are filled.
            float[][] playerSuitabilityList = new float[totalPositions][];

            // The row is the listed position and the column is the position being played. 0 is a
            // natural fit and -100 is none. A goalkeeper row fits only GK.
            playerSuitabilityList[(int)PlayerPosition.GK] = new float[] { 0, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100 }; //PlayerPosition.GK
            playerSuitabilityList[(int)PlayerPosition.DC] = new float[] { -100, 0, -90, -50, -20, -90, -60, -100, -100, -100, -100, -100, -100, -100, -100, -100 }; //PlayerPosition.DC
            playerSuitabilityList[(int)PlayerPosition.DL] = new float[] { -100, -50, 0, -50, -90, -40, -90, -100, -100, -100, -100, -100, -100, -100, -100, -100 }; //PlayerPosition.DL
            playerSuitabilityList[(int)PlayerPosition.DR] = new float[] { -100, -50, -90, 0, -90, -40, -50, -100, -100, -100, -100, -100, -100, -100, -100, -100 }; //PlayerPosition.DR
            playerSuitabilityList[(int)PlayerPosition.DMC] = new float[] { -100, -40, -90, -90, 0, -90, -50, -40, 0, -100, -100, -100, -100, -100, -100, -100 }; //PlayerPosition.DMC
            playerSuitabilityList[(int)PlayerPosition.DML] = new float[] { -100, -90, -60, -90, -50, 0, -50, -90, -50, -90, -100, -100, -100, -100, -100, -100 }; //PlayerPosition.DML
            playerSuitabilityList[(int)PlayerPosition.DMR] = new float[] { -100, -90, -90, -80, -50, -90, 0, -90, -90, -20, -100, -100, -100, -100, -100, -100 }; //PlayerPosition.DMR
            playerSuitabilityList[(int)PlayerPosition.MC] = new float[] { -100, -90, -100, -100, -40, -90, -90, 0, -90, -90, -20, -100, -100, -100, -100, -100 }; //PlayerPosition.MC
            playerSuitabilityList[(int)PlayerPosition.ML] = new float[] { -100, -100, -100, -100, -90, -60, -90, -90, 0, -90, -90, -40, -100, -100, -100, -100 }; //PlayerPosition.ML
            playerSuitabilityList[(int)PlayerPosition.MR] = new float[] { -100, -100, -100, -100, -90, -90, -40, -90, -90, 0, -90, -90, -20, -100, -100, -100 }; //PlayerPosition.MR
            playerSuitabilityList[(int)PlayerPosition.AMC] = new float[] { -100, -100, -100, -100, -100, -100, -100, -10, -90, -90, 0, -50, -40, -20, -60, -90 }; //PlayerPosition.AMC
            playerSuitabilityList[(int)PlayerPosition.AML] = new float[] { -100, -100, -100, -100, -100, -100, -100, -90, -10, -90, -40, 0, -40, -60, -20, -60 }; //PlayerPosition.AML
            playerSuitabilityList[(int)PlayerPosition.AMR] = new float[] { -100, -100, -100, -100, -100, -100, -100, -90, -90, -10, -40, -50, 0, -90, -60, -20 }; //PlayerPosition.AMR
            playerSuitabilityList[(int)PlayerPosition.FC] = new float[] { -100, -100, -100, -100, -100, -100, -100, -10, -30, -40, -40, -60, -90, 0, -20, -90 }; //PlayerPosition.FC
            playerSuitabilityList[(int)PlayerPosition.FL] = new float[] { -100, -100, -100, -100, -100, -100, -100, -40, -50, -40, -30, -20, -30, -20, 0, -20 }; //PlayerPosition.FL
            playerSuitabilityList[(int)PlayerPosition.FR] = new float[] { -100, -100, -100, -100, -100, -100, -100, -40, -30, -10, -90, -60, -40, -90, -20, 0 }; //PlayerPosition.FR


            // This refers to the player's own list, not a copy.
            List<PlayerPosition> playerCanPlayPosition = position;
            float[] suitabilityAlengths = new float[playerCanPlayPosition.Count];

            for (int count = 0; count < suitabilityAlengths.Length; count++)
            {
                suitabilityAlengths[count] = -100;
            }

            int startingPlaying = 0;
            // Walks the player's positions, keeping in startingPlaying the index of the best score
            // so far.
            for (int suitCount = 0; suitCount < suitabilityAlengths.Length; suitCount++)
            {
                // Dividing by 100 gives a value from -1 to 0.
                suitabilityAlengths[suitCount] = playerSuitabilityList[(int)playerCanPlayPosition[suitCount]][(int)positionPlaying] / 100;
                // With >=, a tie moves the choice to the later entry; the returned value is the
                // same either way.
                if (suitabilityAlengths[suitCount] >= suitabilityAlengths[startingPlaying])
                {
                    startingPlaying = suitCount;
                }
            }

            // Adding 1 turns -1..0 into 0..1, so a natural position returns 1 and a -100 fit
            // returns 0.
            return suitabilityAlengths[startingPlaying] + 1.0f;
        }

        /// <summary>
        /// Thresholds are tested from Platinum down, so the first one the display rating reaches
        /// wins. A rating below STAR_BRONZE gives Starter.
        /// </summary>
        public MatchPlayer.PlayerStarLevel calcPlayerStarLevel(TeamPlayer teamPlayer)
        {
            float averagedRating = this.calcDisplayRating(teamPlayer);

            if (averagedRating >= MatchSettings.STAR_PLATINUM)
            {
                return MatchPlayer.PlayerStarLevel.Platinum;
            }
            if (averagedRating >= MatchSettings.STAR_GOLD)
            {
                return MatchPlayer.PlayerStarLevel.Gold;
            }
            if (averagedRating >= MatchSettings.STAR_SILVER)
            {
                return MatchPlayer.PlayerStarLevel.Silver;
            }
            if (averagedRating >= MatchSettings.STAR_BRONZE)
            {
                return MatchPlayer.PlayerStarLevel.Bronze;
            }

            return MatchPlayer.PlayerStarLevel.Starter;

        }
    }
}
