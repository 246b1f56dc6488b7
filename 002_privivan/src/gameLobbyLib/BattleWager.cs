using System;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class BattleWager
    {
        // All the battle wagers have been serialized into this class and are passed back and forth via battleWager's properites in Battle.
        // Removed values like "coins to the winner", "number of rewards", etc because the client side doesn't require to calculate those numbers

        public int proposedWagerValue;              // Wager value, proposed by the host
        /// <summary>
        /// Only the challenger sets this; it may differ from proposedWagerValue.
        /// </summary>
        public int confirmedWagerValue;             // The modified wager, confirmed by the challenger
        /// <summary>
        /// The coin balance of the remote user.
        /// </summary>
        public int userMaxBid;                      // How many coins the remote user has
    }
}
