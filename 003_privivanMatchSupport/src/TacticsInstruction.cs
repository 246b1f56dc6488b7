/*
 * Holds one player's mentality, focus, aggression and style, keyed by playerID, for
 * Tactics.playerInstructions.
 */
using System;

namespace privivan.MatchSupport
{
    [Serializable]
    public class TacticsInstruction
    {
        public Tactics.Mentality mentality;
        public Tactics.PlayFocus playFocus;
        public Tactics.Aggression aggression;
        public Tactics.PlayStyle playStyle;

        public int playerID;
    }
}
