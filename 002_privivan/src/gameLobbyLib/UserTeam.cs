/*
 * Holds a user's team record, including badge, colours, tactics and stats, and computes team-level
 * figures from two lists, base players and team players, that must line up index by index. Most
 * rating methods average BasePlayer ratings, skip values of 0 or less, and return 0 when the list
 * lengths differ. arrangeStartingElevenForFormation places the current starters into the slots of
 * the team's formation. Starters already on a valid slot keep it. Each free slot then goes
 * greedily to the remaining starter with the best score, adjusted by a penalty table between
 * listed position and target slot.
 */
using System; 
using System.Collections.Generic;
using privivan.MatchSupport;
using PlayerPosition = privivan.MatchSupport.Tactics.PlayerPosition;
using Formation = privivan.MatchSupport.Tactics.Formation;
using PlayerStatus = privivan.MatchSupport.MatchPlayer.PlayerStatus;
using PlayerStarLevel = privivan.MatchSupport.MatchPlayer.PlayerStarLevel;

namespace privivan.gameLobbyLib {
	[System.Serializable]
	public class UserTeam {
		
		public int id;
		public int userID;		
		public string badgeShapeID;
		public string badgeDecalID;
		public string teamName;
		public string mainColour;
		public string secondColour;
		public long version;
		public Tactics teamTactics;
		public MatchTeamStatTracker teamStats;
		public float teamStarValue;
		public float teamAverageRating;
		public int teamGamesPlayed;
		public int stripID;
		public int stripAwayID;
		
		/// <summary>
		/// Averages BasePlayer.calcDisplayRating over players paired by index, leaving out ratings
		/// of 0 or less; 60, 0 and 80 give 70. Lists of different lengths return 0. If no player
		/// rates above 0, the result is 0 divided by 0, which is NaN in float arithmetic.
		/// </summary>
		public float calcDisplayRating(List<BasePlayer> basePlayers, List<TeamPlayer> teamPlayers)
		{
			
			if(basePlayers.Count != teamPlayers.Count)
			{
				return 0;
			}else{
				float totalRating = 0;
				int count = 0;
				for(int i = 0; i < basePlayers.Count; i++)
				{
					float next = basePlayers[i].calcDisplayRating(teamPlayers[i]);
					if(next > 0)
					{
						totalRating += next;
						count++;
					}
				}
			
				return totalRating/count;
			}
		}
		
			/// <summary>
			/// Same average, except players whose status is UnusedSub are left out before they are
			/// rated.
			/// </summary>
			public float calcMatchSquadDisplayRating(List<BasePlayer> basePlayers, List<TeamPlayer> teamPlayers)
		{

			if(basePlayers.Count != teamPlayers.Count)
			{
				return 0;
			}else{
				float totalRating = 0;
				int count = 0;
				for(int i = 0; i < basePlayers.Count; i++)
				{

					
					if(teamPlayers[i].status != PlayerStatus.UnusedSub)
					{

						float next = basePlayers[i].calcDisplayRating(teamPlayers[i]);
						
						if(next > 0)
						{
							totalRating += next;  
							count++;
						}
					}
				}
				return totalRating/count;
			}
		}
		
		/// <summary>
		/// Compares the average display rating with the MatchSettings thresholds from the highest
		/// down. Lists of different lengths, or a NaN average, fall through to Starter.
		/// </summary>
		public PlayerStarLevel calcTeamStarLevel(List<BasePlayer> basePlayers, List<TeamPlayer> teamPlayers)
		{
			if(basePlayers.Count != teamPlayers.Count)
			{
				return PlayerStarLevel.Starter;
			}else{
				float playerStarValue = calcDisplayRating(basePlayers, teamPlayers);
				if(playerStarValue >= MatchSettings.STAR_PLATINUM)
				{
					return PlayerStarLevel.Platinum;
				}else if(playerStarValue >= MatchSettings.STAR_GOLD){
					return PlayerStarLevel.Gold;
				}else if(playerStarValue >= MatchSettings.STAR_SILVER){
					return PlayerStarLevel.Silver;
				}else if(playerStarValue >= MatchSettings.STAR_BRONZE){
					return PlayerStarLevel.Bronze;
				}else{
					return PlayerStarLevel.Starter;
				}
			}
		}




		

		
		/// <summary>
		/// Counts players rating below 1.0, which includes 0 and negative values. Lists of
		/// different lengths also return 0, which looks the same as having no blank players.
		/// </summary>
		public int countBlankPlayers(List<BasePlayer> basePlayers, List<TeamPlayer> teamPlayers)
		{
			
			if(basePlayers.Count != teamPlayers.Count)
			{
				return 0;
			}else{

				float blankValue = 1.0f;
				int count = 0;
				for(int i = 0; i < basePlayers.Count; i++)
				{
					float next = basePlayers[i].calcDisplayRating(teamPlayers[i]);
					if(next < blankValue)
					{
						count++;
					}
				}
			
				return count;
			}
		}
		
		
		/// <summary>
		/// Same averaging pattern, applied to BasePlayer.calcAttackingDisplayRating.
		/// </summary>
		public float calcAttackingDisplayRating(List<BasePlayer> basePlayers, List<TeamPlayer> teamPlayers)
		{
			if(basePlayers.Count != teamPlayers.Count)
			{
				return 0;
			}else{
				float totalDefenseRating = 0;
				int affectedCount = 0;
				for(int i = 0; i < basePlayers.Count; i++)
				{

					float next =  basePlayers[i].calcAttackingDisplayRating(teamPlayers[i]);

					
					if(next > 0)
					{
						
						totalDefenseRating += next;
						
							affectedCount++;
						
					}
				}
				return totalDefenseRating/affectedCount;
			}
		}
		
		/// <summary>
		/// Takes base players only, so there is no pairing check. Ratings of 0 or less are skipped.
		/// </summary>
		public float calcDefendingDisplayRating(List<BasePlayer> players)
		{
			
				float total = 0;
				int affectedCount = 0;
				for(int i = 0; i < players.Count; i++)
				{
					float next = players[i].calcDefendingDisplayRating();
					if(next > 0)
					{
						total += next;  
						affectedCount++;
					}
				}
				return total/affectedCount;

		}
		
		/// <summary>
		/// Same pattern as calcDefendingDisplayRating, using the mental rating.
		/// </summary>
		public float calcMentalDisplayRating(List<BasePlayer> players)
		{
			float total = 0;
				int affectedCount = 0;
				for(int i = 0; i < players.Count; i++)
				{
					float next = players[i].calcMentalDisplayRating();
					if(next > 0)
					{
						total += next;  
						affectedCount++;
					}
				}
				return total/affectedCount;

		}
		
		/// <summary>
		/// Same paired averaging as calcAttackingDisplayRating, using the physical rating.
		/// </summary>
		public float calcPhysicalDisplayRating(List<BasePlayer> basePlayers, List<TeamPlayer> teamPlayers)
		{
			if(basePlayers.Count != teamPlayers.Count)
			{
				return 0;
			}else{
				float totalRating = 0;
				int affectedCount = 0;
				for(int i = 0; i < basePlayers.Count; i++)
				{

					float next = basePlayers[i].calcPhysicalDisplayRating(teamPlayers[i]);

					if(next > 0)
					{
						totalRating += next;
						affectedCount++;
					}
				}

				return totalRating/affectedCount;
			}
		}
		
		/// <summary>
		/// Same paired averaging, using the skill rating.
		/// </summary>
		public float calcSkillDisplayRating(List<BasePlayer> basePlayers, List<TeamPlayer> teamPlayers)
		{
			if(basePlayers.Count != teamPlayers.Count)
			{
				return 0;
			}else{
				float totalRating = 0;
				int affectedCount = 0;
				for(int i = 0; i < basePlayers.Count; i++)
				{

					float next = basePlayers[i].calcSkillDisplayRating(teamPlayers[i]);

					if(next > 0)
					{
						totalRating += next;
						affectedCount++;
					}
				}

				return totalRating/affectedCount;
			}
		}
		
		/// <summary>
		/// Only players whose position list contains GK are averaged.
		/// </summary>
		public float calcGKDisplayRating(List<BasePlayer> players)
		{
			float total = 0;
				int affectedCount = 0;
				for(int i = 0; i < players.Count; i++)
				{
					if(players[i].position.Contains(PlayerPosition.GK))
					{
						float next = players[i].calcGKDisplayRating();
						if(next > 0)
						{
							total += next;  
							affectedCount++;
						}
					}
				}
				return total/affectedCount;
		}
		
		
		/// <summary>
		/// Scans in order and returns the index of the first player whose playerID matches, or
		/// MatchSettings.NO_PLAYER_FOUND if none does.
		/// </summary>
		private static int getPlayersIndexForID(List<BasePlayer> allPlayers, int basePlayerID)
		{
			
			for(int i = 0; i < allPlayers.Count; i++)
			{
				
				if(allPlayers[i].playerID == basePlayerID)
				{
					return i;
				}
			}
			return MatchSettings.NO_PLAYER_FOUND;
		}
		
		//given a set of players in a formation, arrange the players at the right position.
		public void arrangeStartingElevenForFormation(List<BasePlayer> allPlayers, List<TeamPlayer> allTeamPlayers)
		{


			Formation formation = teamTactics.formation;  //gets the formation this team wants to play with

			
		    PlayerPosition[] formationPositions = teamTactics.getFormationPositions((int)formation);  //get the 11 positions
		
			int[] formationIndexes = teamTactics.getFormationPositionIndexes((int)formation); //get the index for the formatiosn positions
			
			
			
			List<BasePlayer> playersLeft = new List<BasePlayer>();
			List<TeamPlayer> teamPlayersLeft = new List<TeamPlayer>();
			//== Step 1: Remove any subs player into a list
			for(int i = 0; i < allTeamPlayers.Count; i++)
			{
				// The two lists are read in parallel by index, so allPlayers[i] must belong to
				// allTeamPlayers[i]. A positionIndex of -1 marks a non-starter.
				if(allTeamPlayers[i].positionIndex != -1)
				{
					
					playersLeft.Add(allPlayers[i]);  //we are starting with what we have ...not the best possible team starting 11
					teamPlayersLeft.Add(allTeamPlayers[i]);
				}
			}
			// If the number of starters is anything other than exactly STARTING_SIZE, the method
			// logs and returns without changing any TeamPlayer.
			if(playersLeft.Count != MatchSettings.STARTING_SIZE)
			{
				Console.WriteLine("Error : arrangeStartingElevenForFormation:  less than "+MatchSettings.STARTING_SIZE+" players in starting Base lineup");
				return;
			}else if(playersLeft.Count != teamPlayersLeft.Count)
			{
				Console.WriteLine("Error :arrangeStartingElevenForFormation:   Base and Team Player do not match size  "+teamPlayersLeft.Count);
				return;
			}
			

			// Working copies of the slots, so claimed slots can be removed without touching the
			// tactics arrays.
			List<int> formationIndexesLeft = new List<int>();
			for(int i = 0; i < formationIndexes.Length; i++)
				{
					formationIndexesLeft.Add(formationIndexes[i]);
				}
			List<PlayerPosition> formationPositionsLeft = new List<PlayerPosition>();
			for(int i = 0; i < formationPositions.Length; i++)
			{
				formationPositionsLeft.Add(formationPositions[i]);
			}
			//== Step 2: REmove any player who mathces the existing position
			for(int i = playersLeft.Count-1; i >=0; i--)
			{
				// Walking backwards stops RemoveAt(i) from shifting entries not yet visited. A
				// starter whose index is one of the formation's slots keeps it and claims that
				// slot. Any other starter is reset to -1 and competes in step 3.
				int foundPositionIndex = formationIndexesLeft.IndexOf(teamPlayersLeft[i].positionIndex);
				if(foundPositionIndex != -1)
				{
					
					formationIndexesLeft.RemoveAt(foundPositionIndex);
					formationPositionsLeft.RemoveAt(foundPositionIndex);
					playersLeft.RemoveAt(i);
					teamPlayersLeft.RemoveAt(i);
					
				}else{
					//position index does not match ... reset it.
					teamPlayersLeft[i].positionIndex = -1;
				}
			}
			
			//== Step 3 for each remaining index, see the player who has the highest score
			for(int i =0; i < formationIndexesLeft.Count; i++)
			{
				List<BasePlayer> copyPlayersLeft = new List<BasePlayer>();
				List<TeamPlayer> copyTeamPlayersLeft = new List<TeamPlayer>();
				List<float> playerScores = new List<float>();
				for(int n = 0; n < playersLeft.Count; n++)
				{
				
					// The adjustment table is rebuilt for every pair of player and slot.
					float playerScoreForPosition = getPlayerScoreForPositionStartingEleven(playersLeft[n], teamPlayersLeft[n], formationPositionsLeft[i], loadPositionAdjustments());
					
					copyPlayersLeft.Add(playersLeft[n]);
					copyTeamPlayersLeft.Add(teamPlayersLeft[n]);
					playerScores.Add(playerScoreForPosition);
					
				}
				// Strict > keeps the earliest of tied players. A score of -100 or lower never
				// beats the start value, so if every score is that low the first remaining player
				// is taken.
				float maxPlayerScore = -100;
				int maxPlayerScoreIndex = 0;
				for(int n = 0; n < playerScores.Count; n++)
				{
					
					if(playerScores[n] > maxPlayerScore)
					{
						maxPlayerScore = playerScores[n];
						maxPlayerScoreIndex = n;
					}
				}
				//-- set this to the grid 
				copyTeamPlayersLeft[maxPlayerScoreIndex].positionIndex = formationIndexesLeft[i];
				// These writes change the caller's TeamPlayer objects in place.
				copyTeamPlayersLeft[maxPlayerScoreIndex].startingPosition = formationPositionsLeft[i];
				copyTeamPlayersLeft[maxPlayerScoreIndex].currentPosition = formationPositionsLeft[i];
				// Removal is by reference. Slots are filled in order, so earlier slots get first
				// pick of the players left.
				playersLeft.Remove(copyPlayersLeft[maxPlayerScoreIndex]);
				teamPlayersLeft.Remove(copyTeamPlayersLeft[maxPlayerScoreIndex]);
			}
			
			

		
		}
		
		/// <summary>
		/// For each listed position, looks up table[listed][target]/100, keeps the best value
		/// (&gt;= lets a later tie win), and scales the rating by 1 plus that value. Example: a
		/// player listed only at ordinal 1, targeting ordinal 4, gets -20, a factor of 0.8, so a
		/// rating of 70 scores 56. An entry of -100 gives a factor of 0. Players with GK in their
		/// list use the goalkeeper rating whatever the target slot.
		/// </summary>
		private static float getPlayerScoreForPositionStartingEleven(BasePlayer player, TeamPlayer teamPlayer, PlayerPosition position, float[][] positionAdjustments)
		{
			
			List<PlayerPosition> playerPositions = player.position;
			float[] positionAdustmentsForBasePlayer = new float[playerPositions.Count];
			for(int i = 0; i < positionAdustmentsForBasePlayer.Length; i++)
			{
				positionAdustmentsForBasePlayer[i] = -100;
				
			}
			int indexOfTopRatedPosition = 0;
			for(int i = 0; i < positionAdustmentsForBasePlayer.Length; i++)
			{	
					positionAdustmentsForBasePlayer[i] = (positionAdjustments[(int)playerPositions[i]][(int)position])/100;
					if(positionAdustmentsForBasePlayer[i] >= positionAdustmentsForBasePlayer[indexOfTopRatedPosition])
					{
						indexOfTopRatedPosition = i;
					}

			}
			if(player.position.Contains(PlayerPosition.GK))
			{
			
				return player.calcGKDisplayRating() * (1+positionAdustmentsForBasePlayer[indexOfTopRatedPosition]);
			}else{
				return player.calcDisplayRating(teamPlayer) * (1+positionAdustmentsForBasePlayer[indexOfTopRatedPosition]);
			}
			
		}

	/// <summary>
	/// The row is the player's listed position and the column is the target slot, both by enum
	/// ordinal. Every row needs one entry per playing position (the first 16 PlayerPosition values). A new table is built on every
	/// call.
	/// </summary>
	private static float[][] loadPositionAdjustments()
	{
		// Sized from the enum. If the enum has more than 16 values, the extra rows stay null.
		int size = System.Enum.GetNames(typeof(PlayerPosition)).Length;
		float[][] positionAdjustments = new float[size][];

		positionAdjustments[0] = new float[]{0, -100, -100, -100, -100, -100, -100, -100, -100, -100,-100,-100,-100,-100,-100,-100};//GOALKEEPER
		positionAdjustments[1] = new float[]{-100, 0, -90, -50, -20, -90, -60, -100, -100, -100,-100,-100,-100,-100,-100,-100};//'LEFT_WINGBACK'
		positionAdjustments[2] = new float[]{-100, -50, 0, -50, -90, -40, -90, -100, -100, -100,-100,-100,-100,-100,-100,-100};//'CENTER_BACK'
		positionAdjustments[3] = new float[]{-100, -50, -90, 0, -90, -40, -50, -100, -100, -100,-100,-100,-100,-100,-100,-100};//'RIGHT_WINGBACK'
		positionAdjustments[4] = new float[]{-100, -40, -90, -90, 0, -90, -50, -40, 0, -100,-100,-100,-100,-100,-100,-100};//'DEFENSIVE_MIDFIELDER'
		positionAdjustments[5] = new float[]{-100, -90, -60, -90, -50, 0, -50, -90, -50, -90,-100,-100,-100,-100,-100,-100};//'LEFT_MIDFIELD'
		positionAdjustments[6] = new float[]{-100, -90, -90, -80, -50, -90, 0, -90, -90, -20,-100,-100,-100,-100,-100,-100};//'CENTER_MIDFIELDER'
		positionAdjustments[7] = new float[]{-100, -90, -100, -100, -40, -90, -90, 0, -90, -90,-20,-100,-100,-100,-100,-100};//'RIGHT_MIDFIELDER'
		positionAdjustments[8] = new float[]{-100, -100, -100, -100, -90, -60, -90, -90, 0, -90,-90,-40,-100,-100,-100,-100};//'ATTACKING_MIDFIELDER'
		positionAdjustments[9] = new float[]{-100, -100, -100, -100, -90, -90, -40, -90, -90, 0,-90,-90,-20,-100,-100,-100};//'LEFT_WINGER'
		positionAdjustments[10] = new float[]{-100, -100, -100, -100, -100, -100, -100, -10, -90, -90,0,-50,-40,-20,-60,-90};//'STRIKER'
		positionAdjustments[11] = new float[]{-100, -100, -100, -100, -100, -100, -100, -90, -10, -90,-40,0,-40,-60,-20,-60};//'RIGHT_WINGER'
		positionAdjustments[12] = new float[]{-100, -100, -100, -100, -100, -100, -100, -90, -90, -10,-40,-50,0,-90,-60,-20};//'LEFT_WINGBACK_SECONDARY'
		positionAdjustments[13] = new float[]{-100, -100, -100, -100, -100, -100, -100, -10, -30, -40,-40,-60,-90,0,-20,-90};//'CENTER_BACK_SECONDARY'
		positionAdjustments[14] = new float[]{-100, -100, -100, -100, -100, -100, -100, -40, -50, -40,-30,-20,-30,-20,0,-20};//'RIGHT_WINGBACK_SECONDARY'
		positionAdjustments[15] = new float[]{-100, -100, -100, -100, -100, -100, -100, -40, -30, -10,-90,-60,-40,-90,-20,0};

		return positionAdjustments;
	}
		


		
	}
}
