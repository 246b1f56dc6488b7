/*
 * Chooses which MESSAGE_CHAT values to offer from the server connection's battle status. With no
 * connection, only PUSHED_CHAT is offered. Statuses ordered below MATCH_PAUSED give the in-play
 * set, MATCH_POST_GAME gives the post-game set, and every other status gives the remaining set.
 * Picking an emoji does not record a selection; Select turns the Toggle off and sends the emoji.
 */
using privivan.gameLobbyLib;
using System;
using System.Collections;
using UnityEngine.UI;

public class MatchEmojiCollection : EnumPrefabCollection<MatchEmoji>
{
    // Variables
    public Toggle Toggle;

    // Methods
    protected override Type GetEnumType()
    {
        return typeof(BattleSyncNotice.MESSAGE_CHAT);
    }

    protected override IEnumerable GetValues()
    {
        // The less-than test relies on the numeric order of the BATTLE_STATUS values.
        if (ManualSingleton<MatchServerConnection>.Instance == null)
        {
            yield return BattleSyncNotice.MESSAGE_CHAT.PUSHED_CHAT;
        }
        else if (ManualSingleton<MatchServerConnection>.Instance.BattleStatus < BattleSyncNotice.BATTLE_STATUS.MATCH_PAUSED)
        {
            //Normal
            yield return BattleSyncNotice.MESSAGE_CHAT.STRATEGIC;
            yield return BattleSyncNotice.MESSAGE_CHAT.HAPPY_EMOJI;
            yield return BattleSyncNotice.MESSAGE_CHAT.THUMBS_UP;

            yield return BattleSyncNotice.MESSAGE_CHAT.NICEPLAY;
            yield return BattleSyncNotice.MESSAGE_CHAT.GOODLUCK;
        }
        else if (ManualSingleton<MatchServerConnection>.Instance.BattleStatus == BattleSyncNotice.BATTLE_STATUS.MATCH_POST_GAME)
        {
            yield return BattleSyncNotice.MESSAGE_CHAT.PUSHED_CHAT;
            yield return BattleSyncNotice.MESSAGE_CHAT.SAD_EMOJI;
            yield return BattleSyncNotice.MESSAGE_CHAT.WELL_PLAYED;
            yield return BattleSyncNotice.MESSAGE_CHAT.GOODGAME;
            yield return BattleSyncNotice.MESSAGE_CHAT.REMATCH;
            yield return BattleSyncNotice.MESSAGE_CHAT.BADLUCK;
        }
        else
        {
            yield return BattleSyncNotice.MESSAGE_CHAT.SHOWBOATING;
            yield return BattleSyncNotice.MESSAGE_CHAT.GOODGAME;
            yield return BattleSyncNotice.MESSAGE_CHAT.KISS;

            yield return BattleSyncNotice.MESSAGE_CHAT.WELL_PLAYED;
            yield return BattleSyncNotice.MESSAGE_CHAT.SAD_EMOJI;
            yield return BattleSyncNotice.MESSAGE_CHAT.NICE_TRIES;
            yield return BattleSyncNotice.MESSAGE_CHAT.THUMBS_DOWN;
            yield return BattleSyncNotice.MESSAGE_CHAT.SEE_YOU;
        }
    }

    /// <summary>
    /// Replaces the base Select without calling it. With no server connection, the pick is dropped
    /// once the Toggle has been turned off.
    /// </summary>
    public override void Select(object value)
    {
        Toggle.isOn = false;
        if (ManualSingleton<MatchServerConnection>.Instance != null)
            ManualSingleton<MatchServerConnection>.Instance.SendEmoji((BattleSyncNotice.MESSAGE_CHAT)value);
    }
}
