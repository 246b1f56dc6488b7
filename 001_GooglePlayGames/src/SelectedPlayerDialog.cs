/*
 * Drives the selected-player dialog. It subscribes to the SelectedGlobals selection event, picks
 * an opening tab, shows itself and fills the training-upgrade widgets from the selected player's
 * user record, scored against its base record. The sell/buy button's caption and action depend on
 * whether the selected team is the local team or the search container and the player is owned.
 * Selling goes through a confirmation dialog and then the local team's SellPlayer, whose error
 * string or null decides how that dialog ends. The next and previous buttons re-sort the selected
 * team by its filter and step through its player list with wrap-around.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SelectedPlayerDialog : Dialog<SelectedPlayerDialog>
{
    // buttons
    public Button SellOrBuyButton;
    public Button UpgradesButton;

    // upgrades dialog
    public Image upgradeFiller;
    public UIText upgradeLevel;
    public UIText upgradeProgress;

    public UIText skillLevel;
    public UIText physcialLevel;
    public UIText trainingPoints;

    /// <summary>
    /// The toggle chosen on first show; it and upgradeToggle are only switched on if they also
    /// appear in toggles, since only that array is updated.
    /// </summary>
    public Toggle defaultToggle;
    public Toggle upgradeToggle;
    public Toggle[] toggles;

    /// <summary>
    /// Objects that are active only when the selected player has a user player; set on each
    /// RefreshLevels.
    /// </summary>
    public GameObject[] teamPlayerVisibility;

    protected override DialogDisplayStyles DisplayStyle => DialogDisplayStyles.ShowHeader;

    /// <summary>
    /// Refreshes the sell/buy caption first, even with no selection. With no selection it returns
    /// true without touching the level widgets; otherwise it returns true exactly when the base
    /// player is missing.
    /// </summary>
    protected override bool BeforeShow()
    {
        RefreshBuySellButton();

        if (ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer == null)
            return true;
        
        RefreshLevels();

        // hide if we don't have a base player
        return !ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.BasePlayerAvailable;
    }

    /// <summary>
    /// Runs after Show in OnPlayerSelected, from OnEnable and after a failed sale.
    /// </summary>
    private void RefreshLevels()
    {
        if (ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer == null)
        {
            return;
        }

        for (int i= 0; i < teamPlayerVisibility.Length; i++)
        {
            teamPlayerVisibility[i].SetActive(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayerAvailable);
        }

        // hide unless we have a user player
        if (!ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayerAvailable)
            return;

        
        privivan.gameLobbyLib.PlayerUpgradeLevel progress = ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayer.calcTrainingLevelData(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.BasePlayer);

        // update the total progress
        upgradeFiller.fillAmount = progress.percentToNextLevel;
        // Shows the raw points, e.g. 120 of 200 needed as "120/200"; both the text and the fill
        // are overwritten below when upgrade points are waiting.
        upgradeProgress.text = progress.totalPoints + "/" + progress.nextLevelPoints;

        // update the physical and skill
        int level = ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayer.physicalTrainingLevel + ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayer.skillTrainingLevel;
        upgradeLevel.text = String.Format(Language.Get("UPGRADE_LEVEL"), level);
        upgradeLevel.AllCaps = true;
        physcialLevel.text = ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayer.physicalTrainingLevel.ToString();
        skillLevel.text = ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayer.skillTrainingLevel.ToString();

        // update remianing training points
        int upgrades = ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayer.calcTrainingUpgradePointAvailable(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.BasePlayer);
        trainingPoints.text = String.Format(Language.Get("UPGRADE_POINTS"), upgrades);

        // With points left to spend, the bar is shown full and the text repeats the milestone
        // total from CalcFullPoints on both sides, e.g. "300/300".
        if (upgrades > 0)
        {
            int total = CalcFullPoints(progress.currentLevel,ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.BasePlayer, ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayer);
            upgradeProgress.text = total.ToString() + "/" + total;
            upgradeFiller.fillAmount = 1F;

        }
    }

    /// <summary>
    /// Returns the milestone points for the next training level. The star level from the base
    /// player picks the milestone table, and the index is physical plus skill plus one, clamped to
    /// the table's last entry. For example, levels 2 and 3 give index 6; with a five-entry table it
    /// clamps to 4.
    /// </summary>
    public static int CalcFullPoints(int curLevel, privivan.gameLobbyLib.BasePlayer basePlayer, privivan.gameLobbyLib.TeamPlayer teamPlayer)
    {
        int curTrainingLevel = teamPlayer.physicalTrainingLevel + teamPlayer.skillTrainingLevel + 1;
        privivan.MatchSupport.MatchPlayer.PlayerStarLevel starLevel = basePlayer.calcPlayerStarLevel(teamPlayer);
        int total = teamPlayer.calcTrainingPoints(basePlayer);
        int[] trainingMilestones = teamPlayer.getTrainingMilestonesForStarLevel(starLevel);
        int trainingLevel = curTrainingLevel;

        if (trainingLevel > trainingMilestones.Length - 1)
            trainingLevel = trainingMilestones.Length - 1;

        return trainingMilestones[trainingLevel];

    }

    protected override void Awake()
    {
        AutoSingleton<ApplicationEvents>.Instance.LevelWasLoaded += LevelWasLoaded;
        
        RegisterEvents();

        base.Awake();
    }

    private void LevelWasLoaded(int level)
    {
        // Waiting scenes are skipped; any other scene load subscribes again to the selection event
        // of the current SelectedGlobals instance.
        if (Scenes.IsWaiting(level))
            return;

        // re-register since singletons may have replicated
        RegisterEvents();
    }

    private void RegisterEvents()
    {
        ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected += OnPlayerSelected;    
    }
    private void OnPlayerSelected()
    {
        // this simple little check allows us to show the instance panel first befor eth dialog shows
        if (!IsVisible())
        {

            Toggle t = defaultToggle;
            bool showTrainingPointsForPostMatch = PostMatchRewardTable.isVisible;

            // if we are not in the postmatch dialog then show the upgrades when training points are available
            if (!showTrainingPointsForPostMatch && ManualSingleton<SceneNavigation>.Instance is LobbyNavigation && ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer != null && ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayerAvailable && ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayer.calcTrainingUpgradePointAvailable(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.BasePlayer) > 0)
            {
                showTrainingPointsForPostMatch = true;
            }
            // The upgrade tab opens when the post-match reward table is visible, or in the lobby
            // when the selected user player has upgrade points; otherwise defaultToggle stays.
            if (showTrainingPointsForPostMatch)
                t = upgradeToggle;

            for(int i=0;i< toggles.Length;i++)
            {
                toggles[i].isOn = toggles[i] == t;
                // The change event is raised by hand for every toggle, so listeners run even when
                // isOn already had that value and Unity would not raise it.
                toggles[i].onValueChanged.Invoke(toggles[i].isOn);
            }
        }

        // show the dialog
        Show();
        RefreshLevels();
    }

    /// <summary>
    /// Returns the owned Player when the selection belongs to the local team or the search
    /// container; null means buying. OnSellAnswer calls it again at answer time, so the selection
    /// at that moment decides what is sold.
    /// </summary>
    private Player AreSelling()
    {
        if (ManualSingleton<SelectedGlobals>.Instance.Team == ManualSingleton<LocalTeamLoader>.Instance.Team 
            || ManualSingleton<SelectedGlobals>.Instance.Team == PlayerSearchPages.playersContainer)
            return PSBPage.PlayerOwned(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer);
        return null;
    }

    private void RefreshBuySellButton()
    {
        string title;
        if (AreSelling() != null)
        {
            title = Language.Get("TITLE_SELL_PLAYER");
        }
        else
        {
            title = Language.Get("TITLE_BUY_PLAYER");
        }

        // The caption goes to a UIText child if one exists, inactive ones included, else to the
        // first active Text child.
        UIText txt = SellOrBuyButton.GetComponentInChildren<UIText>(true);
        if (txt != null)
        {
            txt.text = title;
        }
        else
        {
            SellOrBuyButton.GetComponentInChildren<Text>().text = title;
        }
    }

    private void OnEnable()
    {
        // Selling or buying is allowed only when no MatchGlobals instance exists and the scene is
        // not the splash scene. Upgrades are also allowed in post-match even when selling is not.
        SellOrBuyButton.interactable = ManualSingleton<MatchGlobals>.Instance == null && !(ManualSingleton<SceneNavigation>.Instance is SplashNavigation);
        bool upgradeInteractable = false;
        if (ManualSingleton<SceneNavigation>.Exists && ManualSingleton<SceneNavigation>.Instance is PostMatchNavigation)
            upgradeInteractable = true;

        UpgradesButton.interactable = SellOrBuyButton.interactable ? true : upgradeInteractable;
        RefreshBuySellButton();
        RefreshLevels();
    }

    /// <summary>
    /// Sorts first so the step follows the order shown under the current filter. Wraps past the
    /// end: index 4 of 5 becomes 0, and an unfound selection (-1) becomes 0 too.
    /// </summary>
    public void NextPlayer()
    {
        SortPlayers();
        int index = GetSelectedIndex();
        ++index;
        if (index == ManualSingleton<SelectedGlobals>.Instance.Team.Players.Count)
            index = 0;
        ManualSingleton<SelectedGlobals>.Instance.SelectPlayer(GetPlayer(index), true);

    }

    /// <summary>
    /// Reselects without sorting, falling back to the first player when the selection is no longer
    /// in the team list.
    /// </summary>
    private void RefreshPlayer()
    {
        int index = GetSelectedIndex();
        if (index < 0)
            index = 0;
        ManualSingleton<SelectedGlobals>.Instance.SelectPlayer(GetPlayer(index), true);
    }

    /// <summary>
    /// Wraps before the start: index 0 of 5 becomes 4, and an unfound selection (-1) becomes -2, so
    /// it also wraps to the last player.
    /// </summary>
    public void PreviousPlayer()
    {
        SortPlayers();
        int index = GetSelectedIndex();
        --index;
        if (index < 0)
            index = ManualSingleton<SelectedGlobals>.Instance.Team.Players.Count - 1;
        ManualSingleton<SelectedGlobals>.Instance.SelectPlayer(GetPlayer(index), true);
    }

    public void SellOrBuy()
    {
        Player player = AreSelling();
        if (player != null)
        {
            // deal with cannot sell message
            String cantMsg = ManualSingleton<LocalTeamLoader>.Instance.Team.CanSellPlayer(player);
            // CanSellPlayer returns null when the sale is allowed; any other string is shown as
            // the reason in a dismissable error dialog.
            if (cantMsg != null)
            {
                ManualSingleton<DismissableDialog>.Instance.Show(Language.Get("ERROR_CANNOTSELLPLAYER_TITLE"),cantMsg,DialogDisplayStyles.Default);
            }
            else
            {
                // The confirmation names the player and its formatted value with a cash sprite
                // tag; its answer goes to OnSellAnswer.
                ManualSingleton<QuestionDialog>.Instance.Show(string.Format(
                    Language.Get("CONFIRM_SELL_PLAYER"), player.BasePlayer.GetLongName(), "<sprite name=\"Cash\">" + player.GetFormatedValue()),
                    Language.Get("BUTTON_CANCEL"),
                    Language.Get("BUTTON_SELL_PLAYER"),
                    OnSellAnswer,
                    Language.Get("TITLE_SELL_PLAYER"),
                    null,
                    DialogDisplayStyles.ShowPrevious);
            }
        }
        else
        {
            BuyPlayer.Show(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer, null);

        }
    }

    /// <summary>
    /// Only answer 1 starts the sale; any other answer just hides the question dialog. On a sale,
    /// the dialog stays open so FinishSell can change or hide it.
    /// </summary>
    public void OnSellAnswer(int answer)
    {
        if (answer != 1)
        {
            ManualSingleton<QuestionDialog>.Instance.Hide();
            return;
        }

        ManualSingleton<LocalTeamLoader>.Instance.Team.SellPlayer(AreSelling(),FinishSell);
    }

    /// <summary>
    /// Null hides the question dialog. An error string reselects and refreshes the player, then
    /// turns the open question dialog into an error whose OK button hides it.
    /// </summary>
    private void FinishSell(string err)
    {
        if (err != null)
        {
            RefreshPlayer();
            RefreshLevels();
            ManualSingleton<QuestionDialog>.Instance.Change(err, Language.Get("BUTTON_OK"), null,
                ManualSingleton<QuestionDialog>.Instance.Hide, Language.Get("TITLE_ERROR"), null);
        }
        else
        {
            ManualSingleton<QuestionDialog>.Instance.Hide();
        }

    }


    private int GetSelectedIndex()
    {
        Player findPlayer = ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer;
        return ManualSingleton<SelectedGlobals>.Instance.Team.Players.FindIndex(p => p == findPlayer);

    }

    private void SortPlayers()
    {

        // ensure the team is sorted based on the current stats
        ManualSingleton<SelectedGlobals>.Instance.Team.SortBySelectedFilter();
    }

    private Player GetPlayer(int index)
    {
        return ManualSingleton<SelectedGlobals>.Instance.Team.Players[index];
    }

    public void OnShowUpgrades()
    {
        ManualSingleton<UpgradePlayerDialog>.Instance.Show(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer);
    }

}
