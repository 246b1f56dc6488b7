using System;

namespace privivan.gameLobbyLib
{
    /// <summary>
    /// Per-tick battle state sent between host and challenger during a live match.
    /// </summary>
    [Serializable]
    public class BattleSyncNotice
    {
        public bool proceedToNextEvent;
        /// <summary>
        /// Counter of battle changes.
        /// </summary>
        public int battleChangesCounter;
        public BATTLE_STATUS battleStatus;
        public int countDown;
        /// <summary>
        /// Chat message the host wants to send to the challenger; NONE means no message.
        /// </summary>
        public MESSAGE_CHAT theChatMessage;                         // Message that the host want to send to the Challenger
        public int masterEventPos;
        public VIEWABLE_ACTION opponentActions;
        public WAGER_STATUS wagerStatus;

        /// <summary>
        /// The numbers are set explicitly, so reordering the members does not change the values;
        /// keep every existing number unchanged when adding states.
        /// </summary>
        public enum BATTLE_STATUS
        {
            BATTLE_NOT_INITIALISED = 0, // Battle has just started actually :) 
            CHALLENGER_FAILED_TO_JOIN = 1,      // Termination
            WAITING_FOR_A_CHALLENGER = 2,           // ALl battles are CHALLENGER vs HOST, if no challenger waiting to play
            PRE_BATTLE = 3,                 // Both players needs to ready up 
            PRE_BATTLE_HOST_READY = 4,          // Host is ready
            PRE_BATTLE_CHALLENGER_READY = 5,    // Challenger is Ready
            BATTLE_IN_PLAY = 6,             // Game In Play
            HOST_PAUSED_BATTLE = 7,         // Host Paused the Match
            CHALLENGER_PAUSED_BATTLE = 8,        // Challenger Paused the Match
            PENALTY_SHOOTOUT_PAUSE = 9,     // Penalty Shoot is Paused (so non empty challenger swap)

            /// <summary>
            /// Values from 10 up cover the end of the game and connection loss.
            /// </summary>
            BATTLE_FINISHED = 10,               //Game is over and player is waiting for rewards.
            /// <summary>
            /// Play continues as normal until this status has been read.
            /// </summary>
            HOST_CONNECTION_ISSUE = 11,       // Host Connected Failed, Game continues as normal until this message has been read.
            CHALLENGER_CONNECTION_ISSUE = 12,   // Challenger Connected Failed, Game continues as normal until this message has been read.
            /// <summary>
            /// Terminal state: the challenger could not be reached.
            /// </summary>
            TERMINATED_CHALLENGER_DISCONNECTED = 13,            // Challenger wasn't reachable. 
            TERMINATED_HOST_DISCONNECTED = 14,           // Host wasn't reachable
            BATTLE_PART1 = 15,
            BATTLE_PART2 = 16,
            BATTLE_PART3 = 17,
            BATTLE_PART4 = 18,
            MATCH_PAUSED = 19,
            MATCH_POST_GAME = 20,
            DETERMINING_WHO_GOES_THIRD = 21,
            PENALTY_NEXT = 22
        }

        /// <summary>
        /// Members have no explicit values, so they number from NONE = 0 in the order shown; only
        /// append new ones, or stored and transmitted values will map to the wrong message.
        /// </summary>
        public enum MESSAGE_CHAT
        {
            NONE,
            ANGRY,
            BADLUCK,
            BADOFFICIATING,
            DEFENSIVE,
            EXIT,
            GOINGFORDRAW,
            GOINGDOWN,
            GOODGAME,
            GOODLUCK,
            GREATGOAL,
            HEARTBREAK,
            HELLO,
            NAILBITER,
            NICEPLAY,
            OHWELL,
            REMATCH,
            SHOWBOATING,
            WAGER,
            WAITING,
            DISCONNECTED,
            PUSHED_CHAT,
            STRATEGIC,
            HAPPY_EMOJI,
            THUMBS_UP,
            THUMBS_DOWN,
            SAD_EMOJI,
            WELL_PLAYED,
            KISS,
            NICE_TRIES,
            SEE_YOU
        }

        /// <summary>
        /// Numbered implicitly from NONE = 0, so appending is the only change that keeps existing
        /// values stable.
        /// </summary>
        public enum VIEWABLE_ACTION
        {
            NONE,                           // No Actions
            SUBS,                           // The subscreen is opened
            PITCH,                          // The player is in the Pitch
            CHAT,                           // CHAT screen is up.
            STATS,                          // Game stats are up. 
            FORMATION,                      // Formation / Subscreen upto Tactics
            FILTER,                         // Search Filter Screen is up.
            /// <summary>
            /// TACTICS_0 to TACTICS_8 are a consecutive run of values.
            /// </summary>
            TACTICS_0,                      // Various Tactics Options:
            TACTICS_1,
            TACTICS_2,
            TACTICS_3,
            TACTICS_4,
            TACTICS_5,
            TACTICS_6,
            TACTICS_7,
            TACTICS_8
        }

        /// <summary>
        /// Each side reads only its own pending state: the challenger reads WAGER_RESPONSE_REQUIRED
        /// and the host reads WAGER_AWAITING_RESPONSE.
        /// </summary>
        public enum WAGER_STATUS
        {
            WAGER_NONE,                 // No wager proposed
            WAGER_RESPONSE_REQUIRED,    // Wager has been proposed and response is required (Only read by Challenger)
            WAGER_AWAITING_RESPONSE,    // Wager has been proposed and you are awaiting a response (Only read by Host)
            WAGER_ACCEPTED,             // The wager proposal has been accepted.
            WAGER_REJECTED,              // The wager proposal has been rejected.
            APPROVED
        }
    }
}
