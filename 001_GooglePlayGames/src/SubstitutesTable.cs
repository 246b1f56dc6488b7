/*
 * Lists bench players and runs the drag UI for substitutions. OnEnable subscribes to the shared
 * drag events. When a drag from this table's team starts and substitutions are allowed, the header
 * opens and the scroll is shifted so the rows stay in place. The dragged card's highlight stays
 * shown for the whole drag. Each change of drop target recomputes the tactical impact of the swap
 * into the header's delta. When the drag ends, the header hides and the scroll and highlight are
 * put back.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using static privivan.MatchSupport.Tactics;

public class SubstitutesTable : PlayersStatsTable
{
    TableView tableView;
    public SubstitutesDeltaHeader Header;
    PlayersTableRow row;
    /// <summary>
    /// Scroll offset saved when the drag starts. A value of -1 means unknown: OnAutoScroll sets it
    /// after the header's auto-scroll moves the view, so drag end then subtracts headerHeight
    /// instead.
    /// </summary>
    float storedScrollY = -1;

    PlayerCard draggingPlayerCard = null;
    GameObject canUpgrade = null;
    float headerHeight = 0;
    bool headerShown = false;

    protected override void Start()
    {
        base.Start();
        tableView = GetComponentInParent<TableView>();
    }

    /// <summary>
    /// Hides players who are on the pitch or already subbed off; every other status is listed.
    /// </summary>
    protected override bool ShouldShowPlayer(Player p)
    {
        if (p.GetPlayerStatus() != MatchPlayer.PlayerStatus.SubbedOff
                && p.GetPlayerStatus() != MatchPlayer.PlayerStatus.OnPitch)
        {
            // valid, show player
        }
        else
        {
            return false;
        }

        return true;
    }

    public override float GetHeightForRowInTableView(TableView tableView, int rowIndex)
    {
        return 60;
    }

    /// <summary>
    /// Subscribes to the shared drag events; each handler then checks the team or Header itself.
    /// </summary>
    public void OnEnable()
    {
        SelectedGlobals.Instance.OnPlayerDragStart += OnPlayerDragStart;
        SelectedGlobals.Instance.OnPlayerDragEnd += OnPlayerDragEnd;
        SelectedGlobals.Instance.OnPlayerDropTargetChange += OnPlayerDropTargetChange;
    }

    void OnAutoScroll()
    {
        storedScrollY = -1;
    }

    void OnPlayerDragStart(Team team, Player player)
    {
        // Acts only for drags from this table's team and only while substitutions are allowed.
        // headerShown records that the header opened, so drag end undoes only what was done here.
        if (team != Team.Get(TeamType))
            return;

        if (Header && MatchTacticsChangeCountdown.Instance.AllowSubChanges())
        {
            Header.Show(true, OnAutoScroll);
            headerShown = true;

            var vlg = Header.GetComponentInParent<VerticalLayoutGroup>();
            var layout = Header.GetComponentInChildren<LayoutElement>();
            headerHeight = layout != null ? layout.preferredHeight : (Header.transform as RectTransform).rect.height;

            storedScrollY = tableView.scrollY;
            // The canvases are rebuilt before scrolling so the layout includes the header. Adding
            // headerHeight keeps the rows in place: scrollY 120 with an 80-high header becomes
            // 200.
            Canvas.ForceUpdateCanvases();
            tableView.scrollY = storedScrollY + headerHeight;

            draggingPlayerCard = Draggable.ActiveDrag.GetComponentInChildren<PlayerCard>();
            if (draggingPlayerCard)
            {
                // The dragged card's canUpgrade object is held here, detached from the card and
                // shown for the whole drag. OnPlayerDragEnd hands it back to the card and hides
                // it.
                canUpgrade = draggingPlayerCard.canUpgrade;
                draggingPlayerCard.canUpgrade = null;
                canUpgrade.gameObject.SetActive(true);
            }

            int row = GetRow(player);
            if (row >= 0)
                tableView.EnsureRowVisible(row);
        }
    }

    void OnPlayerDragEnd(Team team, Player player)
    {
        if (team != Team.Get(TeamType))
            return;

        if (Header && headerShown)
        {
            headerShown = false;
            Header.Show(false);
            Canvas.ForceUpdateCanvases();

            // While the saved value is still set, the scroll returns to it (200 back to 120). If
            // an auto-scroll moved the view, say to 300, the header height is subtracted instead,
            // giving 220.
            if (storedScrollY >= 0)
                tableView.scrollY = storedScrollY;
            else
                tableView.scrollY = tableView.scrollY - headerHeight;

            if (draggingPlayerCard)
            {
                draggingPlayerCard.canUpgrade = canUpgrade;
                draggingPlayerCard.canUpgrade.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Maps status to 1 for unused subs and on-pitch players, 2 for used subs, and 0 for every
    /// other status.
    /// </summary>
    int CanBeSubbed(Player player)
    {
        switch (player.GetPlayerStatus())
        {
            case MatchPlayer.PlayerStatus.UnusedSub:
            case MatchPlayer.PlayerStatus.OnPitch:
                return 1;
            case MatchPlayer.PlayerStatus.UsedSub:
                return 2;
        }

        return 0;
    }

    /// <summary>
    /// Runs each time the drop target changes. impact stays null unless the active drag card
    /// accepts now and exactly one of the two players is on the pitch or an unused sub.
    /// </summary>
    void OnPlayerDropTargetChange(Player player, PlayerCard was, PlayerCard now)
    {
        if (!Header)
            return;

        var team = Team.GetByID(player.UserPlayer.teamID);
        TacticsChangeValues impact = null;

        var dragging = Draggable.ActiveDrag ? Draggable.ActiveDrag.GetComponent<PlayerCard>() : null;
        if (dragging && dragging.AllowDrop(now))
        {
            bool startSubNow = player.MatchPlayer.playerStatus == MatchPlayer.PlayerStatus.OnPitch || player.MatchPlayer.playerStatus == MatchPlayer.PlayerStatus.UnusedSub;
            bool startSubWas = now.Player.MatchPlayer.playerStatus == MatchPlayer.PlayerStatus.OnPitch || now.Player.MatchPlayer.playerStatus == MatchPlayer.PlayerStatus.UnusedSub;

            if (startSubNow != startSubWas)
            {
                // Whichever player is on the pitch or an unused sub goes first in
                // calcSubTacticsImpact, whether it is the dragged one or the target.
                if (startSubNow)
                    impact = team.MatchTeam.calcSubTacticsImpact(player.MatchPlayer.teamPlayerID, now.Player.MatchPlayer.teamPlayerID, MatchGlobals.Instance.MatchEngineData);
                else
                    impact = team.MatchTeam.calcSubTacticsImpact(now.Player.MatchPlayer.teamPlayerID, player.MatchPlayer.teamPlayerID, MatchGlobals.Instance.MatchEngineData);
            }
            now.canUpgrade.gameObject.SetActive(true);
        }

        Header.Delta.Set(impact);

        // The previous target's highlight is hidden after the new target's highlight has been
        // shown.
        if (was)
            was.canUpgrade.gameObject.SetActive(false);
    }

    protected override PlayersTableRow GetPrefab()
    {
        // Builds the base prefab once and caches it. With a Header present, the card's canUpgrade
        // points at the row highlight, which the drag handlers show and hide.
        if (row == null)
        {
            row = base.GetPrefab();
            var card = row.GetComponentInChildren<PlayerCard>();
            if (Header)
                card.canUpgrade = row.highlight.gameObject;
        }
        return row;
    }
}
