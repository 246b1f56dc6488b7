using System;
using System.Collections.Generic;

using privivan.MatchSupport;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class TeamChangeRequest
    {

        // Configuration from a user
        [Serializable]
        public class PlayerChanges
        {
            public int teamPlayerID;									// The userTeam player's id
            /// <summary>
            /// Default position, as opposed to currentPosition on the pitch.
            /// </summary>
            public Tactics.PlayerPosition startingPosition;			// The player's default team position
            public Tactics.PlayerPosition currentPosition;			// The players current position on the pitch
            public string playerInstructions;						// The player's instructions
            /// <summary>
            /// Slot index on the pitch, separate from the enum positions above.
            /// </summary>
            public int positionIndex;                             //The player position on the field
            public MatchPlayer.PlayerStatus status;                   //Player's status
        }

        public int userTeamID;												// The users userTeamID
        public Tactics teamTactics;											// The users team tactics
        public List<PlayerChanges> theTeamPlayers;							// The players in the team
    }
}
