/*
 * Supplies this answer's reward cards to the draft grid. Before the first hand-off, any card whose
 * number is above one is expanded into that many separate entries.
 */
using privivan.gameLobbyLib;
using static privivan.MatchSupport.Tactics;
using System.Collections.Generic;
using UnityEngine;

public class SplashDraftAnswer : SplashAnswer
{
    /// <summary>
    /// A reward card: the depth row it belongs to, its quality and player type, and how many copies
    /// it stands for.
    /// </summary>
    [System.Serializable]
    public class Card
    {
        public PlayerDepth pos;
        public SplashDraftPlayer.QualityDesc quality;
        public DraftedBasePlayer.DraftPlayerType playerType;
        public int number = 1;

        /// <summary>
        /// number is not copied, so each copy keeps the default of 1 and is never expanded again.
        /// </summary>
        public Card(Card copy)
        {
            pos = copy.pos;
            quality = copy.quality;
            playerType = copy.playerType;
        }
    }
    public List<Card> rewardsCards;
    bool duplicateDone;

    /// <summary>
    /// Runs once per instance and grows rewardsCards itself. For example, a card with number 3
    /// becomes itself with number 1, plus two copies appended at the end.
    /// </summary>
    void Duplicate()
    {
        if (duplicateDone)
            return;
        // Duplicate
        for (int i = 0; i < rewardsCards.Count; i++)
        {
            var card = rewardsCards[i];
            while (card.number > 1)
            {
                rewardsCards.Add(new Card(card));
                card.number--;
            }
        }
        duplicateDone = true;
    }

    /// <summary>
    /// Adds references rather than copies, so changes made through a grid card reach this list.
    /// </summary>
    public void AddCardsTo(List<Card> cards)
    {
        Duplicate();
        for (int i = 0; i < rewardsCards.Count; i++)
        {
            cards.Add(rewardsCards[i]);
        }
    }
}
