using System;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class LeaderBoardChoices
    {
        /// <summary>
        /// TOP_MANAGER is fixed at 0 and the rest follow in order, so only append new choices.
        /// </summary>
        public enum SELECTION_CHOICE
        {
            TOP_MANAGER = 0,        // Same as TOP MANAGER
            TOP_IN_RANK,            // Same as TOP IN RANK
            FRIENDS,                // List of Friends
            TOP_GOALS_SCORED,       // Top Goals Scorer
            TOP_WIN_PERC,           // Top Win Percentage
            TOP_CLEAN_SHEETS,        // Top Clean Sheets. 
            ENDLESSRUN
        }
    }
}
