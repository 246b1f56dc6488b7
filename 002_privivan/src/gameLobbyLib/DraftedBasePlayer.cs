using System;

using privivan.MatchSupport;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class DraftedBasePlayer
    {
        public int basePlayerID;
        public MatchSupport.Tactics.PlayerDepth playerDepth;

        public enum DraftPlayerType
        {
            /// <summary>
            /// None is the callback value used when the user was never offered a choice.
            /// </summary>
            None,               // This is for a callback when the user hasn't been given the option
            Skilled,            // Option 1
            Physical            // Option 2
        }

        public DraftPlayerType draftPlayerType;
    
    }
}
