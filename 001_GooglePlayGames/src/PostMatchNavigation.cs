/*
 * Runs the post-match scene from results, through rewards, to leaving. ShowPostMatch loads the
 * user's old rank once, selects the local team, shows the results, then marks the outcome safe and
 * fires every callback collected through OnOutcomeReady. ShowRewards either sends solo and
 * practice modes back to the lobby or shows the rewards panel, which also switches the header.
 * TryExitPostMatch goes through TapJoyHandler into TryEnterMatchMaking, which picks the lobby, a
 * friend challenge or the queue based on match type.
 */
using System.Collections;
using System.Collections.Generic;
using Opencoding.CommandHandlerSystem;
using UnityEngine;
using privivan.MatchSupport;

public class PostMatchNavigation : SceneNavigation
{
    public RectTransform Header;
    public RectTransform Footer;
    public RectTransform MatchHeader;
    public RectTransform PostMatch;
    public RectTransform Matchmaking;
    public RectTransform ChatView;
    public RectTransform Rewards;
    public RectTransform WinLoseMessage;
    public RectTransform MenuBar;
    public GameObject rankedVisible;
    public GameObject rankedNotVisible;

    /// <summary>
    /// loaded makes OnLoad run once, whether Start or ShowPostMatch reaches it first.
    /// shownFirstPart switches ShowHeader from MatchHeader to Header and Footer once rewards are
    /// shown.
    /// </summary>
    bool loaded;
    public bool shownFirstPart;

    /// <summary>
    /// Static, so callbacks added here outlive the scene instance; outcomeSafe becomes true only in
    /// ShowPostMatch.
    /// </summary>
    public static System.Action onOutcomeSafe;
    bool outcomeSafe;
    public bool OutcomeSafe
    {
        get { return this.outcomeSafe; }
    }

    public float UserOldRank { get; private set; }

    public override IEnumerable<Component> GetItems()
    {
        yield return this.Header;
        yield return this.MatchHeader;
        yield return this.Footer;
        yield return this.PostMatch;
        yield return this.Matchmaking;
        yield return this.Rewards;
        yield return this.WinLoseMessage;
        yield return this.MenuBar;
        yield return this.ChatView;
    }

    /// <summary>
    /// Command handlers are registered only while this component is enabled.
    /// </summary>
    void OnEnable()
    {
        CommandHandlers.RegisterCommandHandlers(this);
    }

    void OnDisable()
    {
        CommandHandlers.UnregisterCommandHandlers(this);
    }

    void Start()
    {
        if (!this.loaded)
        {
            this.OnLoad();
            HideAll();
        }

        // This local bool shadows the field name, so this.rankedVisible is the GameObject.
        // BattleMode shows the ranked object, and any other type shows the other one.
        bool rankedVisible = MatchMaking.Instance.SelectedMatchType == MatchRules.MatchType.BattleMode;
        this.rankedVisible.SetActive(rankedVisible);
        this.rankedNotVisible.SetActive(!rankedVisible);
    }

    /// <summary>
    /// The lookup yields null when the scene navigation singleton is missing or of another type. A
    /// callback added after ShowPostMatch has run is called at once and also stays registered, so
    /// it runs again if ShowPostMatch runs later.
    /// </summary>
    public static void OnOutcomeReady(System.Action a)
    {
        PostMatchNavigation postMatch = ManualSingleton<SceneNavigation>.Exists ? ManualSingleton<SceneNavigation>.Instance as PostMatchNavigation : null;
        onOutcomeSafe += a;
        if (postMatch != null && postMatch.OutcomeSafe) {
            a();
        }
    }

    [CommandHandler]
    public void SelectHomeTeam()
    {
        SelectedGlobals.Instance.SelectTeam(Team.Get(Team.Types.Home));
    }

    [CommandHandler]
    public void SelectAwayTeam()
    {
        SelectedGlobals.Instance.SelectTeam(Team.Get(Team.Types.Away));
    }

    /// <summary>
    /// The old rank is read before RefreshUser, so it holds the value from before the refresh. With
    /// no local team, loaded is still set and UserOldRank stays 0.
    /// </summary>
    void OnLoad()
    {
        this.loaded = true;        
        if (LocalTeamLoader.Instance.Team == null) return;
        this.UserOldRank = LocalTeamLoader.Instance.Team.User.userRank;
        LocalTeamLoader.Instance.Team.RefreshUser();
    }

    [CommandHandler]
    public void ShowPostMatch()
    {
        this.PushCurrentView(ShowPostMatch);

        HideAll();
        ShowHeader();
        Show(this.MenuBar);
        Show(this.ChatView);
        Show(this.WinLoseMessage);
        NavigationMenuBar.Instance.HideAll();

        if (!loaded)
        {
            OnLoad();
        }

        SelectedGlobals.Instance.SelectTeam(LocalTeamLoader.Instance.Team);
        NavigationMenuBar.Instance.HideAll();
        Show(this.PostMatch);

        outcomeSafe = true;
        if (onOutcomeSafe != null) {
            onOutcomeSafe();
        }

        Checkpoint.Screen("Match - Post Match Team Stats");
        DailyChallengeService.Instance.Refresh();
        UserProgressService.Refresh();
    }

    public void ShowRewards()
    {
        // Solo ladder, monthly challenge and practice skip rewards and load the lobby. Setting
        // shownFirstPart before ShowHeader makes the header switch take effect on this screen.
        switch (MatchMaking.Instance.SelectedMatchType)
        {
            case MatchRules.MatchType.SoloLadderMode:
            case MatchRules.MatchType.SoloMonthlyChallengeMode:
            case MatchRules.MatchType.PracticeMode:
                MatchFunctions.DoLoadLobby();
                break;

            default:
                this.PushCurrentView(this.ShowRewards);

                this.shownFirstPart = true;

                HideAll();
                ShowHeader();
                Show(this.MenuBar);
                NavigationMenuBar.Instance.HideAll();

                Show(this.Rewards);

                Checkpoint.Screen("Match - Post Match Rewards");
                break;
        }
    }

    public void TryExitPostMatch(bool forceExit = false)
    {
        // Does nothing while already matching unless forced; otherwise TryEnterMatchMaking is
        // handed to TapJoyHandler.TryShow as its callback.
        if (MatchMaking.Instance.IsMatching && !forceExit) return;
        TapJoyHandler.Instance.TryShow(TapJoyHandler.Instance.PostMatchPlacement, TryEnterMatchMaking);
    }

    void TryEnterMatchMaking()
    {
        switch (MatchMaking.Instance.SelectedMatchType)
        {
            case MatchRules.MatchType.SoloLadderMode:
            case MatchRules.MatchType.SoloMonthlyChallengeMode:
            case MatchRules.MatchType.PracticeMode:
                GameNavigation.Instance.LoadLobby();
                break;

            case MatchRules.MatchType.FriendMode:
                // Friend mode sends a challenge to the user of RemoteTeamLoader's LocalTeam
                // instead of queueing.
                HUDService.Instance.SendChallenge(RemoteTeamLoader.Instance.LocalTeam.User);
                break;

            // TryEnterQueue is called here without a match type.
            case MatchRules.MatchType.TournamentMode:
            default:
                MatchMaking.Instance.TryEnterQueue();
                break;
        }
    }

    [CommandHandler]
    protected override void ShowHeader()
    {
        if (this.shownFirstPart)
        {
            Show(this.Header);
            Show(this.Footer);
        }
        else
        {
            Show(this.MatchHeader);
        }
    }
}
