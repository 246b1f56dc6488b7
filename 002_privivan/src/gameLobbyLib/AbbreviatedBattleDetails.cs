/*
 * Serializable summary of a set of battles: each entry holds the host and challenger names, a
 * battle reference and its status.
 */
using System;
using System.Collections.Generic;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class AbbreviatedBattleDetails
    {
        [Serializable]
        public class singleBattleDetails
        {
            public string hostUserName;
            public string challengerUserName;
            public string battleRefID;
            public BattleSyncNotice.BATTLE_STATUS battleStatus;
        }

        /// <summary>
        /// Starts as an empty list rather than null.
        /// </summary>
        public List<singleBattleDetails> battleAbbreviatedList = new List<singleBattleDetails>();
    }
}
