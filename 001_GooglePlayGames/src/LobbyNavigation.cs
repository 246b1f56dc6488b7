/*
 * Drives the lobby scene's screens. Each Show method passes itself to PushCurrentView, calls
 * HideAll, then turns on the header and footer, a menu-bar preset and its own panel, and logs a
 * Checkpoint screen name. Start hides everything and then waits for the needed data through
 * LocalTeamLoader events, the ChallengeService event and a coroutine that polls for news. Once
 * everything is present, TryShowFirstScreen picks the opening screen from the selected match type.
 * Some panels are placed in the scene, while others are created from prefabs on first visit and
 * then reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using privivan.MatchSupport;

public class LobbyNavigation : SceneNavigation
{
    public RectTransform Header;
    public RectTransform Footer;
    public RectTransform NewsTicker;
    public RectTransform Home;
    public RectTransform MatchTypes;
    public RectTransform ChallengeMatch;
    public RectTransform ChallengeMatchProgress;
    public RectTransform FindFriend;
    public RectTransform Leaderboards;
    public RectTransform Squad;

    public Canvas Canvas;

    public RectTransform LeaguePrefab;
    public RectTransform TransfersPrefab;
    public RectTransform PlayerSearchBasicPrefab;
    public RectTransform SettingsPrefab;
    public RectTransform AboutPrefab;

    public RectTransform Friends;
    public RectTransform Notifications;

    public RectTransform TeamDetailsEditorPrefab;

    public RectTransform DailyChallenge;

    /// <summary>
    /// Instances created from the matching prefabs on first visit. Each stays null until its Show
    /// method runs, so GetItems can yield null for them.
    /// </summary>
    RectTransform League;
    RectTransform Transfers;
    RectTransform PlayerSearchBasic;
    RectTransform Settings;
    RectTransform About;
    RectTransform TeamDetailsEditor;

    /// <summary>
    /// Overrides the base panel list with every lobby panel, both scene-placed and prefab-created.
    /// </summary>
    public override IEnumerable<Component> GetItems()
    {
        yield return Header;
        yield return Footer;
        yield return this.NewsTicker;
        yield return Home;
        yield return MatchTypes;
        yield return ChallengeMatch;
        yield return ChallengeMatchProgress;
        yield return FindFriend;
        yield return Squad;
        yield return League;
        yield return Transfers;
        yield return Settings;
        yield return About;
        yield return Friends;
        yield return Notifications;
        yield return PlayerSearchBasic;
        yield return this.Leaderboards;
        yield return this.TeamDetailsEditor;
        yield return DailyChallenge;
    }

    /// <summary>
    /// Set once the opening screen has been chosen. WaitForNews checks it so it does not retry
    /// after an event-driven call has already succeeded.
    /// </summary>
    bool firstScreenShown;

    void Start()
    {
        HideAll();

        // Each of these events re-runs the readiness check, so the first screen appears as soon as
        // the last of the four data sets arrives, in whatever order they come.
        LocalTeamLoader.Instance.OnUserPlayersUpdated += TryShowFirstScreen;
        LocalTeamLoader.Instance.OnUserTeamsUpdated += TryShowFirstScreen;
        LocalTeamLoader.Instance.OnBasePlayersUpdated += TryShowFirstScreen;
        LocalTeamLoader.Instance.OnUserUpdated += TryShowFirstScreen;

        // The challenge list is refreshed and awaited only in monthly challenge mode, where its
        // update event joins the readiness triggers.
        if (MatchMaking.Instance.SelectedMatchType == MatchRules.MatchType.SoloMonthlyChallengeMode)
        {
            ChallengeService.Instance.RefreshChallenges();
            ChallengeService.Instance.OnChallengesUpdated += TryShowFirstScreen;
        }

        // Covers the case where all data was already loaded before Start subscribed.
        TryShowFirstScreen();

        // News has no update event subscribed here, so a coroutine polls for it instead.
        StartCoroutine(WaitForNews());
    }

    /// <summary>
    /// Polls once per frame with yield return null until NewsService reports articles, then retries
    /// the first screen unless an event already showed it.
    /// </summary>
    IEnumerator WaitForNews()
    {
        while (!NewsService.Instance.NewsArticlesAvailable)
            yield return null;

        if (!firstScreenShown)
            TryShowFirstScreen();
    }

    /// <summary>
    /// Returns without effect until news, the challenges (monthly challenge mode only) and all four
    /// LocalTeamLoader data sets are available. On success it unsubscribes from the LocalTeamLoader
    /// events, so later data updates do not reset the lobby, then refreshes prize packs and opens
    /// the screen for the match type.
    /// </summary>
    void TryShowFirstScreen()
    {
        if (!NewsService.Instance.NewsArticlesAvailable)
            return;

        if (MatchMaking.Instance.SelectedMatchType == MatchRules.MatchType.SoloMonthlyChallengeMode)
        {
            if (!ChallengeService.Instance.ChallengesAvailable)
                return;
        }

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
            firstScreenShown = true;

            LocalTeamLoader.Instance.OnUserPlayersUpdated -= TryShowFirstScreen;
            LocalTeamLoader.Instance.OnUserTeamsUpdated -= TryShowFirstScreen;
            LocalTeamLoader.Instance.OnBasePlayersUpdated -= TryShowFirstScreen;
            LocalTeamLoader.Instance.OnUserUpdated -= TryShowFirstScreen;

            PrizePacksService.Instance.Refresh();

            bool isFromChallenge = false;
            switch (MatchMaking.Instance.SelectedMatchType)
            {
                case MatchRules.MatchType.SoloMonthlyChallengeMode:
                    // The challenge event is removed only here because it was only subscribed in
                    // this mode. Home, MatchTypes and ChallengeMatch are registered in that order
                    // without being drawn, and then the progress screen is shown.
                    ChallengeService.Instance.OnChallengesUpdated -= TryShowFirstScreen;
                    PushCurrentView(ShowHome);
                    PushCurrentView(ShowMatchTypes);
                    PushCurrentView(this.ShowChallengeMatch);
                    ShowChallengeMatchProgress();
                    break;

                // Ladder mode goes straight to the challenge match screen.
                case MatchRules.MatchType.SoloLadderMode:
                    ShowChallengeMatch();
                    break;

                default:
                    // matchTrigger is reset before use, so the automatic ranked-queue entry
                    // happens only once. The Home checkpoint is logged even though no panel is
                    // shown.
                    if (GameNavigation.Instance.matchTrigger)
                    {
                        GameNavigation.Instance.matchTrigger = false;
                        isFromChallenge = true;
                        Checkpoint.Screen("Lobby - Home");
                        StartRankedMatch();
                    }
                    else
                    {
                        ShowHome();    
                    }
                    break;
            }

            // MatchMaking is cleared on every path except the automatic ranked start, so the queue
            // entry StartRankedMatch has just made is not cleared right after.
            if (!isFromChallenge)
                MatchMaking.Instance.Clear();
        }
    }

    /// <summary>
    /// Every Show method below keeps the same order: it registers with PushCurrentView first, then
    /// calls HideAll, and only after that enables its own panels.
    /// </summary>
    public void ShowHome()
    {
        this.PushCurrentView(ShowHome);

        HideAll();
        ShowHeader();

        TrySelectLocalTeam();

        NavigationMenuBar.Instance.ShowLobby();
        Show(this.NewsTicker);
        Show(Home);

        Checkpoint.Screen("Lobby - Home");

        // The rate-us check runs every time Home is shown.
        CheckAndAskRateUs.Check();
    }

    public void ShowMatchTypes()
    {
        this.PushCurrentView(ShowMatchTypes);

        HideAll();
        ShowHeader();

        TrySelectLocalTeam();

        NavigationMenuBar.Instance.ShowLobby();
        Show(this.NewsTicker);
        Show(MatchTypes);

        Checkpoint.Screen("Lobby - Match Menu");

    }

    public void ShowChallengeMatch()
    {
        this.PushCurrentView(this.ShowChallengeMatch);

        HideAll();
        ShowHeader();

        TrySelectLocalTeam();

        NavigationMenuBar.Instance.ShowLobby();
        Show(this.ChallengeMatch);

        Checkpoint.Screen("Lobby - Challenge Match");
    }

    public void ShowChallengeMatchProgress()
    {
        this.PushCurrentView(ShowChallengeMatchProgress);

        HideAll();
        ShowHeader();

        TrySelectLocalTeam();

        // Sub-screens such as this one switch the menu bar to the back, prizes and home buttons
        // instead of the full lobby set.
        NavigationMenuBar.Instance.ShowBackAndHome();
        Show(this.ChallengeMatchProgress);

        Checkpoint.Screen("Lobby - Challenge Match Progress");
    }

    public void ShowFindFriend()
    {
        this.PushCurrentView(ShowFindFriend);

        HideAll();
        ShowHeader();

        TrySelectLocalTeam();

        NavigationMenuBar.Instance.ShowBackAndHome();
        Show(FindFriend);

        Checkpoint.Screen("Lobby - Find Friend");
    }

    public void ShowLeaderboards()
    {
        this.PushCurrentView(ShowLeaderboards);

        HideAll();
        ShowHeader();

        TrySelectLocalTeam();

        NavigationMenuBar.Instance.ShowBackAndHome();
        Show(this.Leaderboards);

        Checkpoint.Screen("Lobby - Leaderboards");
    }

    public void ShowSquad()
    {
        // CleanUpMatch(true) runs before the squad screen is registered and drawn.
        GameNavigation.Instance.CleanUpMatch(true);
        this.PushCurrentView(ShowSquad);

        HideAll();
        ShowHeader();

        TrySelectLocalTeam();

        NavigationMenuBar.Instance.ShowLobby();
        Show(this.Squad);

        Checkpoint.Screen("Lobby - Squad Overview");
    }

    /// <summary>
    /// Clones a prefab and parents it to the lobby Canvas with worldPositionStays set to false, so
    /// the clone keeps its prefab-local anchors and offsets instead of being shifted to hold its
    /// world position.
    /// </summary>
    T InstantiateToCanvas<T>(T prefab) where T : Component
    {
        var item = Instantiate(prefab);
        item.transform.SetParent(this.Canvas.transform, false);
        return item;
    }

    public void ShowLeague()
    {
        this.PushCurrentView(this.ShowLeague);

        HideAll();
        ShowHeader();

        TrySelectLocalTeam();

        // Created on the first visit only; later visits reuse the same instance.
        if (this.League == null)
            this.League = InstantiateToCanvas(this.LeaguePrefab);

        NavigationMenuBar.Instance.ShowLobby();
        Show(this.NewsTicker);
        Show(this.League);

        Checkpoint.Screen("Lobby - League");
    }

    public void ShowPlayerSearchAdvanced()
    {
        this.PushCurrentView(ShowPlayerSearchAdvanced);

        HideAll();
        ShowHeader();

        // The advanced search screen is built from TransfersPrefab and stored in Transfers. Unlike
        // most screens, it does not select the local team.
        if (this.Transfers == null)
            this.Transfers = InstantiateToCanvas(this.TransfersPrefab);
        
        NavigationMenuBar.Instance.ShowBackAndHome();
        Show(Transfers);

        Checkpoint.Screen("Lobby - PlayerSearchAdvanced");
    }

    public void ShowPlayerSearchBasic()
    {
        this.PushCurrentView(ShowPlayerSearchBasic);

        HideAll();
        ShowHeader();

        if (this.PlayerSearchBasic == null)
            this.PlayerSearchBasic = InstantiateToCanvas(this.PlayerSearchBasicPrefab);
        
        NavigationMenuBar.Instance.ShowLobby();
        Show(PlayerSearchBasic);

        Checkpoint.Screen("Lobby - PlayerSearchBasic");
    }

    /// <summary>
    /// The shop is a dialog, so it is not registered with PushCurrentView and no panels are hidden.
    /// </summary>
    public void ShowShop(ShopDialog.Areas area)
    {
        ShopDialog.Instance.Show(area);
    }

    public void ShowShop()
    {
        // The parameterless overload opens the Coins area.
        ShowShop(ShopDialog.Areas.Coins);
    }

    public void ShowAccount()
    {
        this.PushCurrentView(ShowAccount);

        HideAll();
        ShowHeader();

        if (this.Settings == null)
            this.Settings = InstantiateToCanvas(this.SettingsPrefab);
        NavigationMenuBar.Instance.ShowLobby();
        Show(this.NewsTicker);
        Show(this.Settings);

        Checkpoint.Screen("Lobby - Account");
    }

    public void ShowAbout()
    {
        this.PushCurrentView(ShowAbout);

        HideAll();
        ShowHeader();

        if (this.About == null)
            this.About = InstantiateToCanvas(this.AboutPrefab);
        NavigationMenuBar.Instance.ShowLobby();
        Show(this.NewsTicker);
        Show(this.About);

        Checkpoint.Screen("Lobby - About");
    }

    public void ShowDailyChallenges()
    {
        this.PushCurrentView(ShowDailyChallenges);

        HideAll();
        ShowHeader();

        NavigationMenuBar.Instance.ShowLobby();
        Show(this.DailyChallenge);

        Checkpoint.Screen("Lobby - DailyChallenge");
    }

    public void ShowUserPictureEditor()
    {
        this.PushCurrentView(ShowUserPictureEditor);

        HideAll();
        ShowHeader();

        // The user picture and team logo editors share one TeamDetailsEditor instance. global:: is
        // needed because the field TeamDetailsEditor hides the type name inside this class.
        if (this.TeamDetailsEditor == null)
            this.TeamDetailsEditor = InstantiateToCanvas(this.TeamDetailsEditorPrefab);
        
        NavigationMenuBar.Instance.HideAll();
        // Enters the Manager stage, while ShowTeamLogoEditor uses Badge on the same instance. The
        // menu bar is fully hidden while editing.
        global::TeamDetailsEditor.Instance.EnterStage(global::TeamDetailsEditor.Stages.Manager, false);
        Show(this.TeamDetailsEditor);        

        Checkpoint.Screen("Lobby - User Picture Editor");
    }

    public void ShowTeamLogoEditor()
    {
        this.PushCurrentView(ShowTeamLogoEditor);

        HideAll();
        ShowHeader();

        if (this.TeamDetailsEditor == null)
            this.TeamDetailsEditor = InstantiateToCanvas(this.TeamDetailsEditorPrefab);
        
        NavigationMenuBar.Instance.HideAll();
        global::TeamDetailsEditor.Instance.EnterStage(global::TeamDetailsEditor.Stages.Badge, false);
        Show(this.TeamDetailsEditor);        

        Checkpoint.Screen("Lobby - Team Logo Editor");
    }

    protected override void ShowHeader()
    {
        Show(Header);
        Show(Footer);
    }

    /// <summary>
    /// Ranked play queues BattleMode, while quick play queues UnrankedMode.
    /// </summary>
    public void StartRankedMatch()
    {
        MatchMaking.Instance.TryEnterQueue(MatchRules.MatchType.BattleMode);
    }

    public void StartQuickMatch()
    {
        MatchMaking.Instance.TryEnterQueue(MatchRules.MatchType.UnrankedMode);
    }

    /// <summary>
    /// If the local team is not loaded yet, selection is deferred to OnTeamSelected.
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

    /// <summary>
    /// Unsubscribes itself before selecting, so a deferred call runs once per subscription.
    /// </summary>
    void SelectLocalTeam()
    {
        LocalTeamLoader.Instance.OnTeamSelected -= SelectLocalTeam;
        SelectedGlobals.Instance.SelectTeam(LocalTeamLoader.Instance.Team);
    }
}
