/*
 * Holds one row's fixed card slots. Reward cards fill the slots in order, then players are placed
 * onto matching slots.
 */
using UnityEngine;
using Opencoding.Console;
using static privivan.MatchSupport.Tactics;
using privivan.gameLobbyLib;

public class SplashDraftRow : MonoBehaviour
{
    public UIText heading;
    public SplashDraftCard[] cards;
    [HideInInspector]
    public PlayerDepth depth;
    /// <summary>
    /// Next slot for AddCard; only ClearCards resets it.
    /// </summary>
    int insertPos;

    public void AddCard(SplashDraftAnswer.Card card)
    {
        // Cards arrive showing their backs (side 0); any card past the slot count is logged and
        // dropped.
        if (insertPos < cards.Length)
        {
            cards[insertPos++].ApplyCard(card, 0f);
        }
        else
            Debug.LogError("Tried adding an extra card to " + heading.text);
    }

    /// <summary>
    /// A slot already holding this player's base ID is reused without flipping. Otherwise the first
    /// empty slot takes the player, or the first slot with card data of the same type and no
    /// player. With no slot left, the error is logged and the debug console is opened.
    /// </summary>
    public void AddPlayer(Player p, bool flipped = false, DraftedBasePlayer.DraftPlayerType playerType = DraftedBasePlayer.DraftPlayerType.None)
    {
        for (int i = 0; i < cards.Length; i++)
        {
            if (cards[i].BaseBasePlayerId == p.BasePlayer.playerID)
            {
                cards[i].ApplyPlayer(p, false);
                return;
            }
        }

        for (int i = 0; i < cards.Length; i++)
        {
            if (!cards[i].HasData || (cards[i].Player == null && cards[i].PlayerType == playerType))
            {
                cards[i].ApplyPlayer(p, flipped);
                return;
            }
        }

        Debug.LogError("Failed to add " + p.BasePlayer.lastName + ", " + playerType + " to " + heading.text + " row");
        DebugConsole.IsVisible = true;
    }

    public void ClearCards()
    {
        for (int i = 0; i < cards.Length; i++)
            cards[i].Clear();
        insertPos = 0;
    }


    public void RemovePlayers()
    {
        for (int i = 0; i < cards.Length; i++)
            cards[i].ApplyPlayer(null, false);
    }
}
