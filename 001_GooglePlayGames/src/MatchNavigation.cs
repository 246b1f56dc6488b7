/*
 * Runs the in-match scene's screens: the normal match view and, during penalties, the setup and
 * shootout views. Start selects the local team, listens for the end of the countdown pause and
 * opens the match view. When a pause ends while MatchEvents is in the penalties state, the
 * shootout view replaces the match view. Each view re-enables dragging, hides the menu bar and
 * shows the header and chat alongside its own panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchNavigation : SceneNavigation
{
    public RectTransform Header;
    public RectTransform Footer;
    public RectTransform MatchOverview;
    public RectTransform MatchTactics;
    public RectTransform MatchChat;
    public RectTransform MatchPenaltyTakers;
    public RectTransform MatchPenaltyKickOrder;
    public RectTransform MatchPenaltyShootout;

    public MatchStadium MatchStadium;

    public override IEnumerable<Component> GetItems()
    {
        yield return Footer;
        yield return MatchOverview;
        yield return MatchTactics;
        yield return MatchChat;
        yield return MatchPenaltyTakers;
        yield return MatchPenaltyKickOrder;
        yield return MatchPenaltyShootout;
    }

    void Start()
    {
        SelectedGlobals.Instance.SelectTeam(LocalTeamLoader.Instance.Team);
        MatchCountdownCircle.Instance.OnPauseTimeEventEnded += OnPauseTimeEventEnded;
        ShowMatch();
    }

    /// <summary>
    /// Only the penalties state leads anywhere; a pause ending in any other state leaves the
    /// current view in place.
    /// </summary>
    void OnPauseTimeEventEnded()
    {
        if (MatchEvents.Instance.State == MatchEvents.States.Penalities)
            ShowPenalties();
    }

    public void ShowMatch()
    {
        this.PushCurrentView(ShowMatch);

        HideAll();
        Draggable.DisableAll = false;
        NavigationMenuBar.Instance.HideAll();
        Show(Header);
        Show(MatchOverview);
        Show(MatchTactics);
        Show(MatchChat);

        Checkpoint.Screen("Match - Match Overview");
    }

    public void ShowPenaltiesSetup()
    {
        // Unlike ShowMatch, both penalty views clear the back queue before registering themselves
        // and call LockFocus on the stadium.
        ClearBackQueue();
        this.PushCurrentView(ShowPenaltiesSetup);

        HideAll();
        Draggable.DisableAll = false;
        NavigationMenuBar.Instance.HideAll();
        Show(Header);
        Show(MatchPenaltyTakers);
        Show(MatchPenaltyKickOrder);
        Show(MatchChat);
        this.MatchStadium.LockFocus();

        Checkpoint.Screen("Match - Match Penalties Setup");
    }

    public void ShowPenalties()
    {
        ClearBackQueue();
        this.PushCurrentView(ShowPenalties);

        HideAll();
        Draggable.DisableAll = false;
        NavigationMenuBar.Instance.HideAll();
        Show(Header);
        Show(MatchPenaltyTakers);
        Show(MatchPenaltyShootout);
        Show(MatchChat);
        this.MatchStadium.LockFocus();

        Checkpoint.Screen("Match - Match Penalties");
    }

    protected override void ShowHeader()
    {
        Show(Header);
        Show(Footer);
    }
}
