/*
 * One card page in the player search pages, filled in SetupPage from the player that the parent
 * pages return for this page index. A page with no base player data shows a "more" view and asks
 * the parent for the next page. Otherwise it shows the name, price, nationality, quality and stats
 * colored by rating, and whether the local team already owns the player. Ownership is found by
 * matching player IDs in the local team. Buying goes through BuyPlayer, whose callback swaps the
 * buy and bought views.
 */
using System.Collections.Generic;
using Renrivan;
using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.UI;

public class PSBPage : Renrivan.UIPage
{
		public UIText initialLastName;
		public UIText lastName;
		public UIText number;
		public UIText cost;
		public UnityEngine.UI.Image cardBack;
		public GameObject moreVisible, playerVisible;

		public SquadPlayerPercentageCell quality;
		public SquadPlayerNationalityCell nationality;
		public Player player;
		public GameObject buyVisibility, boughtVisibility;
		public GameObject buyingSpinner;
		public TeamStrip strip;
		public PlayerPositionsTable playerPositionsTable;
		public UIText Skill, Physical, Attack, Defence;
		public UIGradientPro SkillColor, PhysicalColor, AttackColor, DefenceColor;

    PlayerSearchPages psbPages;

    public override void SetupPage(UIPages.SetupPage setup)
    {
        base.SetupPage(setup);
        psbPages = setup.pages.GetComponent<PlayerSearchPages>();
        player = psbPages.GetPlayer(setup.page);

        // Find is called before the visibility check, so it can receive a null player.
        LegendPlayer legend = ManualSingleton<LegendPlayersService>.Instance.Find(player);
        bool visible = player != null && player.BasePlayer != null;
        moreVisible.SetActive(!visible);
        playerVisible.SetActive(visible);
        quality.gameObject.SetActive(visible);
        if (strip)
            strip.gameObject.SetActive(visible);
        // An empty page requests more results from the parent instead of showing a card.
        if (!visible)
        {
            psbPages.NextPage();
            return;
        }
        BasePlayer p = player.BasePlayer;
        if (lastName)
            lastName.text = p.lastName;

        if (initialLastName)
            initialLastName.text = p.GetShortName();

        // Copies the owned player's user data in before the price and card back below read it.
        Player owned = PlayerOwned(player);
        if (owned != null)
            player.SetUserPlayer(owned.UserPlayer);
        cost.text = UnitsManager.GetPriceCurrency(player, legend);

        if (nationality != null)
            nationality.SetPlayer(player);
        quality.SetPlayer(player);

        if (cardBack)
            cardBack.sprite = psbPages.GetCardBack(p.calcPlayerStarLevel(player.UserPlayer));

        bool bought = owned != null;
        buyVisibility.SetActive(!bought);
        boughtVisibility.SetActive(bought);
        buyingSpinner.SetActive(false);
        if (strip)
        {
            strip.Show(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam, true);
            strip.SetPlayer(player);
        }
        if (playerPositionsTable)
            playerPositionsTable.SetPlayer(player);

        if (Skill)
            Skill.text = Mathf.FloorToInt(p.calcSkillDisplayRating(null)).ToString();
        if (Physical)
            Physical.text = Mathf.FloorToInt(p.calcPhysicalDisplayRating(null)).ToString();
        if (Attack)
            Attack.text = Mathf.FloorToInt(p.calcAttackingDisplayRating(null)).ToString();
        if (Defence)
            Defence.text = Mathf.FloorToInt(p.calcDefendingDisplayRating()).ToString();

        if (SkillColor)
            SetColor(SkillColor, GetRatingColor(p.calcSkillDisplayRating(null)));
        if (PhysicalColor)
            SetColor(PhysicalColor, GetRatingColor(p.calcPhysicalDisplayRating(null)));
        if (AttackColor)
            SetColor(AttackColor, GetRatingColor(p.calcAttackingDisplayRating(null)));
        if (DefenceColor)
            SetColor(DefenceColor, GetRatingColor(p.calcDefendingDisplayRating()));

    }

    Color GetRatingColor(float value)
    {
        return psbPages.GetRatingColor(value);
    }

    void SetColor(UIGradientPro gradient, Color color)
    {
        // Replaces all color keys with a single key, which makes the gradient one solid color
        // while keeping its alpha keys.
        gradient.grad.SetKeys(new GradientColorKey[] { new GradientColorKey(color, 0) }, gradient.grad.alphaKeys);
        gradient.SetDirty();
    }

    public static Player PlayerOwned(Player p)
    {
        // Compares BasePlayer.playerID, so both the team's players and p need BasePlayer set.
        List<Player> list = ManualSingleton<LocalTeamLoader>.Instance.Team.Players;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].BasePlayer.playerID == p.BasePlayer.playerID)
                return list[i];
        }
        return null;
    }

    public void Select()
    {
        if (player == null)
            return;
        ManualSingleton<SelectedGlobals>.Instance.SelectPlayer(player, true);
    }

    public void Buy()
    {
        // Hides the buy button while the purchase is pending; FinishBuy shows it again on failure.
        buyVisibility.SetActive(false);
        BuyPlayer.Show(player, FinishBuy);
    }

    void OnShowWait(string message)
    {
    }

    void FinishBuy(bool success)
    {
        if (success)
        {
            buyVisibility.SetActive(false);
            boughtVisibility.SetActive(true);
            // Looks up the owned copy again so the page picks up the newly bought player's user
            // data.
            Player owned = PlayerOwned(player);
            if (owned != null)
                player.SetUserPlayer(owned.UserPlayer);
        }
        else
            buyVisibility.SetActive(true);
    }
}
