/*
 * Runs the matchmaking scene, which shows only a footer and the matchmaking panel. Start hides
 * everything, sets the title and waits through LocalTeamLoader events until user players, teams,
 * base players and the user are all loaded. It then joins the BattleMode queue if MatchMaking is
 * not already matching; otherwise it shows the matchmaking panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using privivan.MatchSupport;

public class MatchmakingNavigation : SceneNavigation
{
    public RectTransform Footer;
    public RectTransform Matchmaking;

    public override IEnumerable<Component> GetItems()
    {
        yield return Footer;
        yield return Matchmaking;
    }

    void Start()
    {
        HideAll();
        RefreshTitle();

        LocalTeamLoader.Instance.OnUserPlayersUpdated += TryShowFirstScreen;
        LocalTeamLoader.Instance.OnUserTeamsUpdated += TryShowFirstScreen;
        LocalTeamLoader.Instance.OnBasePlayersUpdated += TryShowFirstScreen;
        LocalTeamLoader.Instance.OnUserUpdated += TryShowFirstScreen;

        TryShowFirstScreen();
    }

    /// <summary>
    /// Unsubscribes on success so it acts only once. When the queue has not yet been joined, it
    /// joins BattleMode and does not show the panel here.
    /// </summary>
    void TryShowFirstScreen()
    {
        if (
            LocalTeamLoader.Instance.UserPlayersAvailable
            &&
            LocalTeamLoader.Instance.UserTeamsAvailable
            &&
            LocalTeamLoader.Instance.BasePlayersAvailable
            &&
            LocalTeamLoader.Instance.UserAvailable
        )
        {
            LocalTeamLoader.Instance.OnUserPlayersUpdated -= TryShowFirstScreen;
            LocalTeamLoader.Instance.OnUserTeamsUpdated -= TryShowFirstScreen;
            LocalTeamLoader.Instance.OnBasePlayersUpdated -= TryShowFirstScreen;
            LocalTeamLoader.Instance.OnUserUpdated -= TryShowFirstScreen;

            if (!MatchMaking.Instance.IsMatching)
            {
                MatchMaking.Instance.TryEnterQueue(MatchRules.MatchType.BattleMode);
            }
            else
            {
                ShowMatchmaking();
            }
        }        
    }

    protected override void ShowHeader()
    {
        Show(Footer);
    }

    /// <summary>
    /// Pairs the localized matchmaking text with a mode name. The mode stays UNKNOWN when
    /// MatchMaking has no instance or the type is neither BattleMode nor UnrankedMode.
    /// </summary>
    void RefreshTitle()
    {
        string modeName = "UNKNOWN";
        string text = Language.Get("TITLE_MATCHMAKING");
        if (MatchMaking.Exists)
        {
            switch (MatchMaking.Instance.SelectedMatchType)
            {
                case MatchRules.MatchType.BattleMode:
                    modeName = Language.Get("TITLE_BATTLE_MODE");
                    break;
                case MatchRules.MatchType.UnrankedMode:
                    modeName = Language.Get("TITLE_UNRANKED_MODE");
                    break;
            }
        }

        ScreenTitle.SetMessage(modeName, text);
    }

    /// <summary>
    /// Not registered with PushCurrentView, and the menu bar shows only Home. The checkpoint name
    /// appends the enum's name, for example Matchmaking - BattleMode.
    /// </summary>
    public void ShowMatchmaking()
    {
        HideAll();
        ShowHeader();

        TrySelectLocalTeam();

        Show(Matchmaking);

        RefreshTitle();        

        NavigationMenuBar.Instance.ShowHome();

        Checkpoint.Screen("Matchmaking - " + MatchMaking.Instance.SelectedMatchType);
    }

    /// <summary>
    /// Selects the team now, or once OnTeamSelected fires; SelectLocalTeam unsubscribes itself
    /// before selecting.
    /// </summary>
    void TrySelectLocalTeam()
    {
        if (LocalTeamLoader.Instance.Team != null)
        {
            SelectLocalTeam();
        }
        else
        {
            LocalTeamLoader.Instance.OnTeamSelected += SelectLocalTeam;
        }
    }

    void SelectLocalTeam()
    {
        LocalTeamLoader.Instance.OnTeamSelected -= SelectLocalTeam;
        SelectedGlobals.Instance.SelectTeam(LocalTeamLoader.Instance.Team);
    }
}
