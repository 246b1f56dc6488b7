/*
 * Holds one side's squad and tactics and turns per-player ratings into team-level numbers for
 * display, lineup selection and the match engine. Most calculations walk the players list, skip
 * players whose rating is not positive, and average the rest. The match figures count only players
 * whose playerStatus is OnPitch, are adjusted by tactics settings and are clamped to 0..100.
 * arrangeStartingElevenForFormation uses the 16x16 adjustment table to give on-pitch players
 * formation slots, and those slot positions then decide which match figure each player feeds.
 * Substitution previews compare the outgoing and incoming player and bucket the difference into an
 * impact level.
 */
using System;
using System.Collections.Generic;

namespace privivan.MatchSupport {
	
	[Serializable]
	public class MatchTeam 
	{
		public String teamName;
		public int userTeamID;
		/// <summary>
		/// The whole squad, bench and pitch alike. playerStatus tells which players are on the
		/// pitch, and the rating methods below differ in whether they filter on it.
		/// </summary>
		public List<MatchPlayer> players;
		public Tactics teamTactics;
		/// <summary>
		/// Not created by the constructor, so it stays null until assigned elsewhere.
		/// </summary>
		public MatchTeamStatTracker teamStats;
		
		/// <summary>
		/// Builds a placeholder squad of SQUAD_SIZE default players with default tactics.
		/// </summary>
		public MatchTeam() {
			teamName    = "defaultTeam";
			userTeamID  = 0;
			teamTactics = new Tactics();
			
			players = new List<MatchPlayer>();
			for ( int i = 0; i < MatchSettings.SQUAD_SIZE; i++ ) {
				MatchPlayer newPlayer = new MatchPlayer();
				players.Add(newPlayer);
			}
		}
		
		/// <summary>
		/// Mean display rating over the whole squad, bench included. Players rating zero or below
		/// are left out of both the sum and the count, so players at 70, 80 and 0 give 75.
		/// </summary>
		public float calcDisplayRating() {
			float sumRating = 0.0f;
			int count=0;
			for ( int i=0; i<players.Count; i++ ) {
				float prat = players[i].calcDisplayRating();
				if ( prat > 0 ) {
					sumRating += prat;
					count+=1;		
				}
			}
			float result = sumRating/count;
			return result;
		}
		/// <summary>
		/// Checks thresholds from highest to lowest, so the first one the average reaches wins.
		/// Anything below STAR_BRONZE is Starter.
		/// </summary>
		public MatchPlayer.PlayerStarLevel calcTeamStarLevel() {
			float rating = calcDisplayRating();
			
			if ( rating >= MatchSettings.STAR_PLATINUM ) {
				return MatchPlayer.PlayerStarLevel.Platinum;
			}
			else if ( rating >= MatchSettings.STAR_GOLD  ) {
				return MatchPlayer.PlayerStarLevel.Gold;
			}
			else if ( rating >= MatchSettings.STAR_SILVER  ) {
				return MatchPlayer.PlayerStarLevel.Silver;
			}
			else if ( rating >= MatchSettings.STAR_BRONZE  ) {
				return MatchPlayer.PlayerStarLevel.Bronze;
			}
			else {
				return MatchPlayer.PlayerStarLevel.Starter;
			}
		}
		
		/// <summary>
		/// Starts from 11 and docks 1 for each on-pitch player whose starting position is neither
		/// primary nor secondary, or 0.5 for one in a secondary position, then divides by
		/// STARTING_SIZE. Two such players, one of them in a secondary spot, give 9.5 /
		/// STARTING_SIZE.
		/// </summary>
		public float calcNumberOfPlayersInPosition() {
			float rtn = 11;
			for ( int i = 0; i < players.Count; i++ ) {
				if ( players[i].playerStatus == MatchPlayer.PlayerStatus.OnPitch ) {
					Tactics.PlayerPosition playerStartingPosition = players[i].startingPosition;
					
					if ( !players[i].primaryPositions.Contains(playerStartingPosition) ) {
						if ( players[i].secondaryPositions.Contains(playerStartingPosition) ) {
							rtn -= 0.5f;	
						}
						else {
							rtn -= 1;
						}
					}
				}
			}
			
			return rtn / MatchSettings.STARTING_SIZE;
		}
		/// <summary>
		/// Rescales the team average from the 0..ATTRIBUTE_CAP attribute scale to 0..range by
		/// multiplying it by range / ATTRIBUTE_CAP.
		/// </summary>
		private float convertRatingRange(int range) {
			return calcDisplayRating()  * (( (float)range ) / MatchSettings.ATTRIBUTE_CAP );
		}
		/// <summary>
		/// This and the next four category averages follow calcDisplayRating: the whole squad is
		/// counted and non-positive ratings are skipped.
		/// </summary>
		public float calcAttackingDisplayRating() {
			float sumRating = 0;
			int count=0;
			for ( int i=0; i<players.Count; i++ ) {
				float prat = players[i].calcAttackingDisplayRating();
				if ( prat > 0 ) {
					sumRating += prat;
					count+=1;		
				}
			}
			float result = sumRating/count;
			return result; 
		}
		public float calcDefendingDisplayRating() {
			float sumRating = 0;
			int count=0;
			for ( int i=0; i<players.Count; i++ ) {
				float prat = players[i].calcDefendingDisplayRating();
				if ( prat > 0 ) {
					sumRating += prat;
					count+=1;		
				}
			}
			float result = sumRating/count;
			return result; 
		}
		public float calcMentalDisplayRating() {
			float sumRating = 0;
			int count=0;
			for ( int i=0; i<players.Count; i++ ) {
				float prat = players[i].calcMentalDisplayRating();
				if ( prat > 0 ) {
					sumRating += prat;
					count+=1;		
				}
			}
			float result = sumRating/count;
			return result; 
		}
		public float calcSkillDisplayRating() {
			float sumRating = 0;
			int count=0;
			for ( int i=0; i<players.Count; i++ ) {
				float prat = players[i].calcSkillDisplayRating();
				if ( prat > 0 ) {
					sumRating += prat;
					count+=1;		
				}
			}
			float result = sumRating/count;
			return result; 
		}
		public float calcPhysicalDisplayRating() {
			float sumRating = 0;
			int count=0;
			for ( int i=0; i<players.Count; i++ ) {
				float prat = players[i].calcPhysicalDisplayRating();
				if ( prat > 0 ) {
					sumRating += prat;
					count+=1;		
				}
			}
			float result = sumRating/count;
			return result; 
		}
		/// <summary>
		/// Averages only players who list GK among their primary positions, whatever their status.
		/// </summary>
		public float calcGKDisplayRating() {
			float sumRating = 0;
			int count=0;
			for ( int i=0; i<players.Count; i++ ) {
				if ( players[i].primaryPositions.Contains(Tactics.PlayerPosition.GK) ) {
					float prat = players[i].calcGKDisplayRating();
					if ( prat > 0 ) {
						sumRating += prat;
						count+=1;		
					}
				}
			}
			float result = sumRating/count;
			return result; 
		}
		
		/// <summary>
		/// Assigns each on-pitch player a formation slot. Players already holding one of the
		/// formation's slot indexes keep it. The rest are cleared to -1 and then placed greedily,
		/// slot by slot, by the highest score from getPlayerScoreForPositionStartingEleven. Ties go
		/// to the earlier player in the list, since only a strictly higher score replaces the best.
		/// </summary>
		public void arrangeStartingElevenForFormation() {
			// This local list shadows the field: this.players is the squad, while players is the
			// working set of starters not yet placed.
			List<MatchPlayer> players = new List<MatchPlayer>();
			float[][] positionAdjustments = getPostitionConfig();
			
			
			int[] indexes                             = teamTactics.getFormationPositionIndexes( (int)teamTactics.formation );
			Tactics.PlayerPosition[] formationMinimum = teamTactics.getPlayerPositionsForFormation( teamTactics.formation );

			// Tracks list of position indexes that we havent't allocated a player to play		
			List<int> availableIndexes = new List<int>();
			availableIndexes.AddRange( indexes );

			// Copied into a list so entries can be removed in step with availableIndexes. This
			// relies on the two formation lookups returning slots in the same order.
			List<Tactics.PlayerPosition> playerPositions = new List<Tactics.PlayerPosition>();
			for ( int i=0; i<formationMinimum.Length; i++ ) {
				playerPositions.Add( formationMinimum[i] );
			}


			// Add in the eleven players who are starting
			for ( int i=0; i<this.players.Count; i++ ) {
				if ( this.players[i].playerStatus == MatchPlayer.PlayerStatus.OnPitch ) {
					players.Add( this.players[i] );
				}				
			}
			// Stops without changing anything unless exactly STARTING_SIZE players are on the
			// pitch.
			if ( players.Count != MatchSettings.STARTING_SIZE ) {
				Console.WriteLine( "Error: Fewer than " + MatchSettings.STARTING_SIZE + " players in starting eleven" );
				return;	
			}
			

		
			// Reset starting positions of players that are already designated in the formation
			for ( int i=players.Count-1; i>= 0; i-- ) {
				// Walks backwards so RemoveAt(i) does not skip the next player. A match in
				// availableIndexes removes that slot and its position together and takes the
				// player out of the working set.
				int indx = availableIndexes.IndexOf( players[i].positionIndex );
				if ( indx != -1 ) {
					availableIndexes.RemoveAt(indx);
					playerPositions.RemoveAt(indx);
					players.RemoveAt( i );
				}
				else {
					// Players whose index is not one of the free slots are cleared, so only the
					// greedy pass below places them.
					players[i].positionIndex = -1;
				}
			}
			

			// Find a good starting position for the remaining players			
			for ( int i = 0; i < availableIndexes.Count; i++ ) {
				List<MatchPlayer> tempPlayers = new List<MatchPlayer>();
				List<float> playerRating      = new List<float>();
				
				for ( int p=0; p < players.Count; p++ ) {
					// This indexes playerPositions, which stays parallel to availableIndexes
					// after pre-placed players have been removed, so the position scored is
					// the one assigned just below.
					float val = getPlayerScoreForPositionStartingEleven( players[p], playerPositions[i], positionAdjustments );
					tempPlayers.Add( players[p] );	
					playerRating.Add( val );
				}
				
				// If no score rises above -100, the first player in the working set is taken.
				float bestValue = -100;
				int bestIndx    = 0;
				for ( int j=0; j<playerRating.Count; j++ ) {
					if ( playerRating[j] > bestValue ) {
						bestValue = playerRating[j];
						bestIndx  = j;	
					}
				}
				
				// Slot index, starting position and current position are written together. The
				// chosen player is then removed so it cannot fill a second slot.
				tempPlayers[ bestIndx ].positionIndex   = availableIndexes[i];
				tempPlayers[ bestIndx ].startingPosition  = playerPositions[i];
				tempPlayers[ bestIndx ].currentPosition = playerPositions[i];
				
				players.Remove( tempPlayers[ bestIndx ] );
				tempPlayers.RemoveAt( bestIndx );
			}
			
			
		}
		/// <summary>
		/// Scores a player for a slot. It takes the table entry for each of the player's primary
		/// positions against the target position, divides it by 100, keeps the highest, and scales
		/// the player's rating by 1 plus that value. An entry of 0 keeps the full rating, -20
		/// scales it by 0.8, and -100 reduces it to 0. Players with GK as a primary position are
		/// scored on their GK rating instead.
		/// </summary>
		private float getPlayerScoreForPositionStartingEleven( MatchPlayer player, Tactics.PlayerPosition position, float[][] positionAdjustments ) {
			List<Tactics.PlayerPosition> primaryPositions = player.primaryPositions;
			float[] postionScores = new float[ primaryPositions.Count ];
			
			for ( int ind = 0; ind<postionScores.Length; ind++) {
				postionScores[ind] = -100.0f;
			}
			
			// Determine which primary position has the highest score for the position
			int bestIndx  = 0;
			for ( int i=0; i < postionScores.Length; i++ ) {
				// The row is the primary position and the column the target position, both by enum
				// value, so those enum values must stay within 0..15.
				postionScores[i] = positionAdjustments[(int)primaryPositions[i]][(int)position]/100;
				if ( postionScores[i] >= postionScores[bestIndx] ) {
					bestIndx = i;	
				}
			}
			
			if ( player.primaryPositions.Contains( Tactics.PlayerPosition.GK ) ) {
				return player.calcGKDisplayRating() * ( 1 + postionScores[bestIndx] );
			}
			else {
				return player.calcDisplayRating() * ( 1 + postionScores[bestIndx] );
			}
		}
		/// <summary>
		/// Builds a fresh 16x16 table on each call. Every diagonal entry is 0 and the others run
		/// from -100 to 0, which getPlayerScoreForPositionStartingEleven turns into multipliers
		/// from 0 to 1.
		/// </summary>
		private float[][] getPostitionConfig() {
			float[][] playerPositionProb = new float[16][];
			
			// GK
			playerPositionProb[ 0]  = new float[]  {    0, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100, -100 };
			playerPositionProb[ 1]  = new float[]  { -100,    0,  -90,  -50,  -20,  -90,  -60, -100, -100, -100, -100, -100, -100, -100, -100, -100 };
			playerPositionProb[ 2]  = new float[]  { -100,  -50,    0,  -50,  -90,  -40,  -90, -100, -100, -100, -100, -100, -100, -100, -100, -100 };
			playerPositionProb[ 3]  = new float[]  { -100,  -50,  -90,    0,  -90,  -40,  -50, -100, -100, -100, -100, -100, -100, -100, -100, -100 };
			playerPositionProb[ 4]  = new float[]  { -100,  -40,  -90,  -90,    0,  -90,  -50,  -40,    0, -100, -100, -100, -100, -100, -100, -100 };
			playerPositionProb[ 5]  = new float[]  { -100,  -90,  -60,  -90,  -50,    0,  -50,  -90,  -50,  -90, -100, -100, -100, -100, -100, -100 };
			playerPositionProb[ 6]  = new float[]  { -100,  -90,  -90,  -80,  -50,  -90,    0,  -90,  -90,  -20, -100, -100, -100, -100, -100, -100 };
			playerPositionProb[ 7]  = new float[]  { -100,  -90, -100, -100,  -40,  -90,  -90,    0,  -90,  -90,  -20, -100, -100, -100, -100, -100 };
			playerPositionProb[ 8]  = new float[]  { -100, -100, -100, -100,  -90,  -60,  -90,  -90,    0,  -90,  -90,  -40, -100, -100, -100, -100 };
			playerPositionProb[ 9]  = new float[]  { -100, -100, -100, -100,  -90,  -90,  -40,  -90,  -90,    0,  -90,  -90,  -20, -100, -100, -100 };
			playerPositionProb[10]  = new float[]  { -100, -100, -100, -100, -100, -100, -100,  -10,  -90,  -90,    0,  -50,  -40,  -20,  -60,  -90 };
			playerPositionProb[11]  = new float[]  { -100, -100, -100, -100, -100, -100, -100,  -90,   -10, -90,  -40,    0,  -40,  -60,  -20,  -60 };
			playerPositionProb[12]  = new float[]  { -100, -100, -100, -100, -100, -100, -100,  -90,  -90,  -10,  -40,  -50,    0,  -90,  -60,  -20 };
			playerPositionProb[13]  = new float[]  { -100, -100, -100, -100, -100, -100, -100,  -10,  -30,  -40,  -40,  -60,  -90,    0,  -20,  -90 };
			playerPositionProb[14]  = new float[]  { -100, -100, -100, -100, -100, -100, -100,  -40,  -50,  -40,  -30,  -20,  -30,  -20,    0,  -20 };
			playerPositionProb[15]  = new float[]  { -100, -100, -100, -100, -100, -100, -100,  -40,  -30,  -10,  -90,  -60,  -40,  -90,  -20,    0 };
			
			return playerPositionProb;
		}
		/// <summary>
		/// Averages the in-match ratings of on-pitch players whose starting position is FL, FR or
		/// FC. It adds counterAttackConfigBoost / 20 only when the tactic is playCounterAttack,
		/// then clamps to 0..100. Forwards at 70 and 80 with a boost of 40 give 75 + 2 = 77.
		/// </summary>
		public float calcMatchAttackRating ( float counterAttackConfigBoost )  {
			// Form the ATT formule
			// Take the average in match rating for all ATT players
			// Boost by the system wide CounterAttack configuration if team is counter attacking
			
			float rating = 0.0f;
			int j=0;
			for ( int i=0; i<players.Count; i++ ) {
				if ( players[i].playerStatus == MatchPlayer.PlayerStatus.OnPitch ) {
					if ( isATT( players[i].startingPosition ) ) {
						float playerRating = players[i].calcInMatchDisplayRating();
						if ( playerRating > 0 ) {
							rating += playerRating;
							j+=1;		
						}
					}
				}
			}
			
			float counterAttackModifier = 0.0f;
			if ( teamTactics.counterAttack == Tactics.CounterAttack.playCounterAttack ) {
				counterAttackModifier = counterAttackConfigBoost / 20;
				
			}
			
			rating   = rating/j;
			rating   = rating + counterAttackModifier;
			
			if ( rating > 100 ) {
				rating = 100;
			}
			else if ( rating < 0 ) {
				rating = 0;	
			}
			
			return rating;
		}
		
		/// <summary>
		/// Averages the in-match ratings of on-pitch GK and DEF starters and adds
		/// counterAttackConfigBoost in full, whatever the tactic. With playOffside the result is
		/// then scaled by 1 - risk/20, so a risk of 2 turns 80 into 72, before clamping to 0..100.
		/// </summary>
		public float calcMatchDefenceRating( float[] offsideRiskConfig, float counterAttackConfigBoost ) {
			// Form the defence rating
			// Take the average in match rating for all DEF & GK players
			// Boost by the system wide CounterAttack configuration
			// Decrease by the system wide Offside configuration if team is playing offside
			
			float rating = 0.0f;
			int j=0;
			for ( int i=0; i<players.Count; i++ ) {
				if ( players[i].playerStatus == MatchPlayer.PlayerStatus.OnPitch ) {
					if ( isDEF( players[i].startingPosition ) ||
						isGK( players[i].startingPosition ) ) {
						float playerRating = players[i].calcInMatchDisplayRating();
						if ( playerRating > 0 ) {
							rating += playerRating;
							j+=1;		
						}
					}
				}
			}
					
			rating   = rating/j;
			rating   = rating + counterAttackConfigBoost;
			
			float offsideModifier = 0.0f;
			if ( teamTactics.offside == Tactics.Offside.playOffside ) {
				offsideModifier = ( -1 * calcTeamOffsideRisk( offsideRiskConfig ) ) / 20;
			}
			
			float rating2 = rating + ( rating * offsideModifier );
			
			if ( rating2 > 100 ) {
				rating2 = 100;
			}
			else if ( rating2 < 0 ) {
				rating2 = 0;	
			}
			
			return rating2;
		}
		/// <summary>
		/// Maps a position to its depth band. Any position not listed, forwards included, falls
		/// through to F.
		/// </summary>
		private Tactics.PlayerDepth getDepthForPos( Tactics.PlayerPosition pos ) {
			if      ( pos == Tactics.PlayerPosition.GK ) {
				return Tactics.PlayerDepth.GK;
			}
			else if ( pos == Tactics.PlayerPosition.DL  || 
				 	  pos == Tactics.PlayerPosition.DC  ||
				 	  pos == Tactics.PlayerPosition.DR ) {
				return Tactics.PlayerDepth.DEF;
			}
			else if ( pos == Tactics.PlayerPosition.DML  || 
				 	  pos == Tactics.PlayerPosition.DMC  ||
				 	  pos == Tactics.PlayerPosition.DMR ) {
				return Tactics.PlayerDepth.DM;
			}
			else if ( pos == Tactics.PlayerPosition.ML  || 
				 	  pos == Tactics.PlayerPosition.MC  ||
				 	  pos == Tactics.PlayerPosition.MR ) {
				return Tactics.PlayerDepth.MID;
			}
			else if ( pos == Tactics.PlayerPosition.AML  || 
				 	  pos == Tactics.PlayerPosition.AMC  ||
				 	  pos == Tactics.PlayerPosition.AMR ) {
				return Tactics.PlayerDepth.AM;
			}
			else {
				return Tactics.PlayerDepth.F;	
			}
		}
		
		private bool isGK( Tactics.PlayerPosition pos ) {
			if ( pos == Tactics.PlayerPosition.GK ) {
				return true;	
			}
			return false;
		}
		private bool isDEF( Tactics.PlayerPosition pos ) {
			if ( pos == Tactics.PlayerPosition.DC ||
				 pos == Tactics.PlayerPosition.DR ||
				 pos == Tactics.PlayerPosition.DL ) {
				return true;	
			}
			return false;
		}
		/// <summary>
		/// Counts defensive, central and attacking midfield positions alike as midfield.
		/// </summary>
		private bool isMID( Tactics.PlayerPosition pos ) {
			if ( pos == Tactics.PlayerPosition.DMR ||
				 pos == Tactics.PlayerPosition.DMC ||
				 pos == Tactics.PlayerPosition.DML || 
				 pos == Tactics.PlayerPosition.MR  ||
				 pos == Tactics.PlayerPosition.MC  ||
				 pos == Tactics.PlayerPosition.ML  ||
				 pos == Tactics.PlayerPosition.AMR ||
				 pos == Tactics.PlayerPosition.AMC ||
				 pos == Tactics.PlayerPosition.AML ) {
				return true;	
			}
			return false;
		}
		private bool isATT( Tactics.PlayerPosition pos ) {
			if ( pos == Tactics.PlayerPosition.FL ||
				 pos == Tactics.PlayerPosition.FR ||
				 pos == Tactics.PlayerPosition.FC ) {
				return true;	
			}
			return false;
		}
		
		/// <summary>
		/// Same averaging as the attack rating, but over on-pitch DM, M and AM starters, with no
		/// tactical adjustment before the 0..100 clamp.
		/// </summary>
		public float calcMatchMidfieldRating() {
			// Take the average in match rating for all MID players
			
			float rating = 0.0f;
			int j=0;
			for ( int i=0; i<players.Count; i++ ) {
				if ( players[i].playerStatus == MatchPlayer.PlayerStatus.OnPitch ) {
					if ( isMID( players[i].startingPosition ) ) {
						float playerRating = players[i].calcInMatchDisplayRating();
						if ( playerRating > 0 ) {
							rating += playerRating;
							j+=1;		
						}
					}
				}
			}

			rating   = rating/j;
	
			if ( rating > 100 ) {
				rating = 100;
			}
			else if ( rating < 0 ) {
				rating = 0;	
			}
			
			return rating;
		}
		/// <summary>
		/// Averages the in-match risk of every on-pitch player regardless of position. It then
		/// applies the same offside scaling as the defence rating and clamps to 0..100.
		/// </summary>
		public float calcMatchRiskRating(  float[] offsideRiskConfig ) {
			float rating = 0.0f;
			int j=0;
			for ( int i=0; i<players.Count; i++ ) {
				if ( players[i].playerStatus == MatchPlayer.PlayerStatus.OnPitch ) {
					float playerRating = players[i].calcInMatchRiskRating();
					if ( playerRating > 0 ) {
						rating += playerRating;
						j+=1;		
					}
				}
			}
			
			float rating2     = rating / j;
			float offsideMult = 0.0f;
			if ( teamTactics.offside == Tactics.Offside.playOffside ) {
				offsideMult = ( -1 * calcTeamOffsideRisk( offsideRiskConfig ) ) / 20;
			}
			
			float rating3 = rating2 + ( rating2 * offsideMult );
			
			if ( rating3 > 100 ) {
				rating3 = 100;
			}
			else if ( rating3 < 0 ) {
				rating3 = 0;	
			}
			
			return rating3;
		}
		/// <summary>
		/// Mean positioning attribute of on-pitch defenders, or 0 when there are none. It uses
		/// currentPosition rather than startingPosition, so it follows where players are playing
		/// now.
		/// </summary>
		private float calcTeamOffsideAbility() {
			float ability = 0;
			int total     = 0;
			
			for ( int i=0; i<players.Count; i++ ) {
				if ( players[i].playerStatus == MatchPlayer.PlayerStatus.OnPitch ) {
					if ( isDEF( players[i].currentPosition ) ) {
						ability += (float)players[i].playerAttributes.positioning;
						total +=1;
					}
				}				
			}					
			
			if ( total == 0 ) {
				return 0.0f;
			}
			
			return ability / total;
		}
		/// <summary>
		/// Truncates the mean ability to an int and uses it as an index into the config array, so
		/// 14.7 reads offsideRisk[14]. An index outside the array gives a risk of 0.
		/// </summary>
		private float calcTeamOffsideRisk( float[] offsideRisk ) {
			int ind = (int)calcTeamOffsideAbility();
			
			if ( ind < 0 || 
				 ind >= offsideRisk.Length ) {
				return 0.0f;	
			}
			
			return offsideRisk[ind];
		}
		
		/// <summary>
		/// Averages on-pitch fitness and multiplies it by 2 minus the aggression impact. An average
		/// of 60 with an impact of 0.8 gives 60 * 1.2 = 72 before the 0..100 clamp, and impacts
		/// above 1 lower the rating.
		/// </summary>
		public float calcMatchFitnessRating( float[] affFitImpact ) {
			float rating = 0.0f;
			int j=0;
			for ( int i=0; i<players.Count; i++ ) {
				if ( players[i].playerStatus == MatchPlayer.PlayerStatus.OnPitch ) {
					float playerRating = players[i].calcInMatchFitnessRating();
					if ( playerRating > 0 ) {
						rating += playerRating;
						j+=1;		
					}
				}
			}

			// Agression modifier -> 1 + (1 - agg )
			float aggModif = 1 + ( 1 - calcMatchFitnessAggressionModifier( affFitImpact ) ) ;
			
			float rating2 = ( rating/j ) * aggModif;
	
			if ( rating2 > 100 ) {
				rating2 = 100;
			}
			else if ( rating2 < 0 ) {
				rating2 = 0;	
			}
			
			return rating2;
		}
		/// <summary>
		/// Indexes the config array by the aggression enum's integer value, so the array needs an
		/// entry for each value in use.
		/// </summary>
		private float calcMatchFitnessAggressionModifier( float[] affFitImpact ) {
			return affFitImpact[ (int)teamTactics.aggression ];
		}
		
		/// <summary>
		/// Looks up both players by teamPlayerID and returns null if either is missing. The
		/// outgoing player's starting position decides which of attack, midfield or defence impact
		/// is set, with GK counting as defence; the other two stay at their defaults. Risk and
		/// fitness impacts are set in every non-null result.
		/// </summary>
		public TacticsChangeValues calcSubTacticsImpact( int teamPlayerIDOff, int teamPlayerIDOn, MatchEngineData med ) {
			int pOffIndex = findPlayerIndexForTeamPlayerID( teamPlayerIDOff );
			int pOnIndex  = findPlayerIndexForTeamPlayerID( teamPlayerIDOn );
			
			if ( pOffIndex == MatchSettings.NO_PLAYER_FOUND || pOnIndex == MatchSettings.NO_PLAYER_FOUND) {
				return null;
			}
			
			TacticsChangeValues tacValues = new TacticsChangeValues();
			
			Tactics.PlayerPosition plPos = players[pOffIndex].startingPosition;
			if ( isATT( plPos ) ) {
				tacValues.attackImpact = calcTacticalSubImpact( pOnIndex, pOffIndex, plPos, med );
			}
			else if ( isMID( plPos ) ) {
				tacValues.midfieldImpact = calcTacticalSubImpact( pOnIndex, pOffIndex, plPos, med );
			}
			else {
				tacValues.defenceImpact = calcTacticalSubImpact( pOnIndex, pOffIndex, plPos, med );
			}
			
			tacValues.riskImpact  = calcTacticalSubRiskImpact(  pOnIndex, pOffIndex, med );
			tacValues.fitnessImpact  = calcTacticalSubFitImpact(  pOnIndex, pOffIndex, med );
						
			return tacValues;
		}
		/// <summary>
		/// Compares raw stamina attributes, incoming minus outgoing.
		/// </summary>
		private TacticsChangeValues.TacticalChangeImpact calcTacticalSubFitImpact( int pOnIndex, int pOffIndex, MatchEngineData med ) {
			float offPlayerStamina = players[pOffIndex].playerAttributes.stamina;
			float onPlayerStamina  = players[pOnIndex].playerAttributes.stamina;
			TacticsChangeValues.TacticalChangeImpact impact =  calcTacticalImpactForDiff( ( onPlayerStamina - offPlayerStamina ) );
			return impact;
		}
		/// <summary>
		/// An incoming player whose risk is 15 points below the outgoing player's gives a diff of
		/// +15, and so MajorIncrease.
		/// </summary>
		private TacticsChangeValues.TacticalChangeImpact calcTacticalSubRiskImpact( int pOnIndex, int pOffIndex, MatchEngineData med ) {
			float offPlayerRisk = players[pOffIndex].calcInMatchRiskRating();
			float onPlayerRisk  = players[pOnIndex].calcInMatchRiskRating();
			TacticsChangeValues.TacticalChangeImpact impact =  calcTacticalImpactForDiff( -( onPlayerRisk - offPlayerRisk ) ); // Reverse order here, we are measuring risk decrease positively
			return impact;
		}
		
		/// <summary>
		/// Picks the rating that fits the vacated position: the defending, GK or attacking display
		/// rating, or for midfield the average attribute rating at that position's depth.
		/// </summary>
		private TacticsChangeValues.TacticalChangeImpact calcTacticalSubImpact( int pOnIndex, int pOffIndex, Tactics.PlayerPosition plPos, MatchEngineData med ) {
			float offRating = 0;
			float onRating  = 0;
			if ( isDEF( plPos ) ) {
				offRating = players[pOffIndex].calcDefendingDisplayRating();
				onRating  = players[pOnIndex].calcDefendingDisplayRating();
			}
			else if ( isGK( plPos ) ) {
				offRating = players[pOffIndex].calcGKDisplayRating();
				onRating  = players[pOnIndex].calcGKDisplayRating();
			}
			else if ( isATT( plPos ) ) {
				offRating = players[pOffIndex].calcAttackingDisplayRating();
				onRating  = players[pOnIndex].calcAttackingDisplayRating();
			}
			else {
				offRating = players[pOffIndex].calcAverageMidfieldAttributeRating( getDepthForPos( plPos ) );
				onRating  = players[pOnIndex].calcAverageMidfieldAttributeRating( getDepthForPos( plPos ) );
			}
			
			TacticsChangeValues.TacticalChangeImpact impact =  calcTacticalImpactForDiff( ( onRating - offRating ) );
			return impact;
		}
		/// <summary>
		/// Buckets a difference: above 10 is a major increase, above 1 a minor increase, below -10
		/// a major decrease, below -1 a minor decrease, and anything else no change. The bounds are
		/// exclusive, so exactly 10 is minor and exactly 1 is no change.
		/// </summary>
		private TacticsChangeValues.TacticalChangeImpact calcTacticalImpactForDiff( float diff ) {
			float maxDiff = 10;
			float minDiff = 1;
			
			if ( diff > maxDiff  ) {
				return TacticsChangeValues.TacticalChangeImpact.MajorIncrease; 
			}
			if ( diff > minDiff ) {
				return TacticsChangeValues.TacticalChangeImpact.MinorIncrease;
			}
			if ( diff < -maxDiff ) { 
				return TacticsChangeValues.TacticalChangeImpact.MajorDecrease;
			}
			if ( diff < -minDiff ) {
				return TacticsChangeValues.TacticalChangeImpact.MinorDeacrease;
			}
			return TacticsChangeValues.TacticalChangeImpact.NoChange;
		}
		/// <summary>
		/// Linear search that returns the first matching index, or NO_PLAYER_FOUND.
		/// </summary>
		private int findPlayerIndexForTeamPlayerID( int teamPlayerID ) {
			for ( int i=0; i<players.Count; i++ ) {
				if ( players[i].teamPlayerID == teamPlayerID ) {
					return i;	
				}
			}
			
			return MatchSettings.NO_PLAYER_FOUND;
		}
		
		/// <summary>
		/// These overloads pull the matching fields out of ConfigData and pass them to the array
		/// and float versions above.
		/// </summary>
		public float calcMatchDefenceRating( ConfigData configData ) {
			return calcMatchDefenceRating ( configData.offsideRisk, (float)configData.style.counterAttack );
		}
		
		public float calcMatchRiskRating( ConfigData configData ) {
			return calcMatchRiskRating( configData.offsideRisk );
		}
		
		public float calcMatchFitnessRating( ConfigData configData ) {
			return calcMatchFitnessRating( configData.fitnessAggressionImpact );
		}
		public float calcMatchAttackRating( ConfigData configData ) {
			return calcMatchAttackRating( (float)configData.style.counterAttack );
		}
		
		/// <summary>
		/// Returns the aggression enum's integer value as a float.
		/// </summary>
		public float calcMatchFatigueRating() {
			return (int)teamTactics.aggression;
		}
	}    
}
