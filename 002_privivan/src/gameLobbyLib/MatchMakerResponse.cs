using System;

namespace privivan.gameLobbyLib
{
    using privivan.MatchSupport;

    [Serializable]
    public class MatchMakerResponse
    {
        /// <summary>
        /// Values are implicit in declaration order; reordering changes what the server's numbers
        /// mean.
        /// </summary>
        public enum MATCHING_OUTCOME
        {
            WAIT,                       // If the match is not awaiting matching and cant respond
            /// <summary>
            /// Sent before TIME_OUT so the client can offer a bot match.
            /// </summary>
            WAIT_OFFER_ROBOT,           // Wait any longer and the server will ask if they are happy about playing bot
            TIME_OUT,                   // Game Timed Out
            OPPONENT_FOUND,             // If a legie opponent is found
            BOT_PLAY_ACCEPTED,          // If during a search the user accepts to play a bot.
            /// <summary>
            /// BATTLE_READY and BOT_BATTLE_READY move on to pre-battle; which one is sent depends
            /// on whether the opponent is a bot.
            /// </summary>
            BATTLE_READY,               // If a battle is ready to progress from matchmaker and onto pre battle
            BOT_BATTLE_READY            // As above, but not the opposition is a bot
        }					// Enum just needs to be bits and pieces that are passed back.
        public MATCHING_OUTCOME status;             // the current matching outcome of the request
        public int opponent_UserTeamID;
        /// <summary>
        /// Battle reference for the matched game.
        /// </summary>
        public string battleReference;
        public int opponent_UserID;
        public MatchRules.MatchType matchType;
        public int UserID;
        public int rewardAmount;
    }
}
