/*
 * Drives one squad slot card in a Unity team screen: it shows a player's name, squad number, kit
 * strip, fitness bar, grey-out state and one stat icon picked by the current lobby or match
 * filter, and it handles clicks and drag-and-drop between cards. Refresh is the main entry point:
 * it fills the text and drag state, then calls RefreshStats, which uses ShowingMatchFilter to
 * choose between ShowMatchFilter and ShowLobbyFilter. Start subscribes to the global filter and
 * stats events and to the Draggable's events, and OnDestroy removes the global subscriptions. A
 * drop passes through TryGetValidPlayerCard and AllowDrop before the change is queued; Swap
 * exchanges positions and statuses through SwapPosition and SwapStatus. The overrideColor field,
 * set by HighlightForSuitability and cleared by ClearHighlight, replaces the graded background
 * colour while its alpha is nonzero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using privivan.MatchSupport;
using static privivan.MatchSupport.Tactics;
using System.Collections.Generic;
using System;

public class PlayerCard : PlayerPosition, IPointerEnterHandler, IDropTarget, IPointerExitHandler, IPointerClickHandler {

    /// <summary>
    /// IsDropTarget reads this flag while MatchGlobals exists and IsDropTargetInLobby otherwise;
    /// either flag only counts while isDraggable is true.
    /// </summary>
    public bool IsDropTargetInMatch;
    public bool IsDropTargetInLobby;
    /// <summary>
    /// Read in Refresh, where it turns dragging off while the server battle status is still before
    /// PRE_BATTLE.
    /// </summary>
    public bool DisableDragInPrematch;
    /// <summary>
    /// When set, HideAllFilterItems does nothing, so icons shown for an earlier filter stay visible
    /// after the filter changes.
    /// </summary>
    public bool DontHideFilters;

    public UIText UIPlayerNameText;
    public UIText UIPlayerNumberText;
    /// <summary>
    /// Hidden at the start of every filter redraw; only ShowLobbyFilter turns it back on, and only
    /// when the player has training upgrade points left.
    /// </summary>
    public GameObject canUpgrade;

    public TeamStrip Strip;

    public SquadPlayerQualityCell PlayerQuality;

    public PlayerFilterIcon PlayerPositionIcon;
    public PlayerFilterIcon PlayerNumericalStatIcon;
    public PlayerFilterIcon PlayerImageStatIcon;
    public PlayerFilterIcon PlayerRatingIcon;
    public PlayerFilterIcon PlayerStatusIcon;

    public PlayerPositionsTable PositionsTable;

    public Graphic FilterColor;
    public Graphic Highlight;
    public Image GreyOutOverlay;
    public Image FitnessBar;

    /// <summary>
    /// Its raycastTarget is turned off in OnDragStart and back on in OnDragEnd.
    /// </summary>
    public Graphic RaycastTarget;

    public CanvasGroup TacticsBackgroundGroup;
    public CanvasGroup TacticsForegroundGroup;

    /// <summary>
    /// Static and shared by every card; RefreshStats calls it last with the refreshed card.
    /// </summary>
    public static System.Action<PlayerCard> AfterRefresh = null;
    /// <summary>
    /// Refresh sets this. It also gates IsDropTarget, so a card that cannot be dragged also refuses
    /// drops. It stays true until the first Refresh that finds the player's team.
    /// </summary>
    private bool isDraggable = true;

    private const float HighlightShade = 0.5f;
    /// <summary>
    /// When true, the filter selected in MatchGlobals or SelectedGlobals replaces
    /// DefaultMatchFilter or DefaultLobbyFilter.
    /// </summary>
    public bool ApplyGlobalFilter = true; 
    public LobbyFilter.FilterTypes DefaultLobbyFilter = LobbyFilter.FilterTypes.BestPosition;
    public MatchFilter.FilterTypes DefaultMatchFilter = MatchFilter.FilterTypes.BestPosition;

    /// <summary>
    /// Refresh cuts the last name to this many characters, so a nine-letter name shows only its
    /// first six letters.
    /// </summary>
    public int maxPlayerNameLength = 6;
    /// <summary>
    /// An alpha of 0 means no override. HighlightForSuitability sets a full colour, and
    /// ClearHighlight zeroes only the alpha.
    /// </summary>
    private Color overrideColor = new Color(0f, 0f, 0f, 0f);

    /// <summary>
    /// When set, SelectPlayer passes the player here instead of selecting the player and team in
    /// SelectedGlobals.
    /// </summary>
    public System.Action<Player> OnSelect;

    /// <summary>
    /// Passed to Strip.SetColors in place of the team colours when the player cannot play.
    /// </summary>
    private static Color[] greys = new Color[] { Color.grey, Color.grey };

    /// <summary>
    /// Only these items are hidden by HideAllFilterItems. The position and status icons are not in
    /// the list, so the values RefreshStats writes to them survive a redraw.
    /// </summary>
    public IEnumerable<UnityEngine.Component> GetFitlerItems() {
        yield return PlayerNumericalStatIcon;
        yield return PlayerImageStatIcon;
        yield return PlayerRatingIcon;
        yield return PlayerQuality;
    }

    /// <summary>
    /// MatchGlobals may be absent outside a match, so its events are wired only when it exists.
    /// SelectedGlobals is used without a check. Drag events are wired only when a Draggable sits on
    /// the same object.
    /// </summary>
    void Start() {
        if (MatchGlobals.Instance != null) {
            MatchGlobals.Instance.OnFilterSelected += RefreshStats;
            MatchGlobals.Instance.OnStatsChanged += Refresh;
        }
        SelectedGlobals.Instance.OnFilterSelected += RefreshStats;

        Draggable draggable = GetComponent<Draggable>();
        if (draggable != null) {
            draggable.OnDragStart += OnDragStart;
            draggable.OnDragEnd += OnDragEnd;
            draggable.OnDropTargetChange += OnDropTargetChange;
        }
    }

    /// <summary>
    /// Removes the global handlers added in Start, so the singletons stop calling back into a
    /// destroyed card.
    /// </summary>
    void OnDestroy() {
        if (MatchGlobals.Instance != null) {
            MatchGlobals.Instance.OnFilterSelected -= RefreshStats;
            MatchGlobals.Instance.OnStatsChanged -= Refresh;
        }
        if (SelectedGlobals.Instance != null)
            SelectedGlobals.Instance.OnFilterSelected -= RefreshStats;
    }

    /// <summary>
    /// Flashes the highlight when this card's player id matches any of the six participant ids in
    /// the action event, for as long as the commentary line is displayed.
    /// </summary>
    void OnCommentary(ActionEvent ae, CommentaryText ct) {
        if (ae == null || Player == null || Highlight == null)
            return;

        int match_id = Player.GetID();
        bool is_involved = ae.playerInPossession == match_id
            || ae.playerOne == match_id
            || ae.playerOppossing == match_id
            || ae.playerOppossingReciever == match_id
            || ae.playerRecieving == match_id
            || ae.playerTwo == match_id;

        // Unity cannot start a coroutine on an inactive GameObject, so hidden cards skip the
        // flash.
        if (is_involved && this.gameObject.activeInHierarchy)
            Pulse(ct.displayTime);
    }

    void Pulse(float time = 1f, int repeats = 1) {
        if (Highlight == null) {
            return;
        }

        // An active highlight means a flash is already running, because HighlightFlash deactivates
        // it when done and Refresh hides it; skipping here keeps flashes from overlapping.
        if (!Highlight.gameObject.activeInHierarchy && this.gameObject.activeInHierarchy)
            StartCoroutine(HighlightFlash(Color.white, time, repeats));
    }

    /// <summary>
    /// Each repeat fades the alpha from 0 to 1 and back, at a rate of 2/duration per second. With a
    /// duration of 1, the fade in takes 0.5 s and the fade out takes 0.5 s. Pulse(.7f, 2) gives two
    /// 0.7 s flashes.
    /// </summary>
    IEnumerator HighlightFlash(Color color, float duration, int repeats = 1) {
        Highlight.gameObject.SetActive(true);

        while (repeats-- > 0) {
            float time = duration;
            // Turns the duration into alpha change per second, with half the duration for each
            // direction.
            time = 1f / (time / 2);

            // Starts each repeat fully transparent and waits one frame before fading in.
            Highlight.color = new Color(1f, 1f, 1f, 0);
            yield return null;

            {
                float offset = 0f;
                while (offset < 1f) {
                    offset += Time.deltaTime * time;
                    Highlight.color = new Color(color.r, color.g, color.b, offset);
                    yield return null;
                }
                while (offset > 0f) {
                    offset -= Time.deltaTime * time;
                    Highlight.color = new Color(color.r, color.g, color.b, offset);
                    yield return null;
                }
            }
        }

        // Deactivating the highlight at the end is what lets Pulse start another flash.
        Highlight.gameObject.SetActive(false);
    }

    /// <summary>
    /// True only when a match exists and the server battle status has reached PRE_BATTLE or a later
    /// stage; before that, match scenes still use the lobby filters.
    /// </summary>
    bool ShowingMatchFilter() {
        return MatchGlobals.Exists && MatchServerConnection.Instance.BattleStatus >= privivan.gameLobbyLib.BattleSyncNotice.BATTLE_STATUS.PRE_BATTLE;
    }

    /// <summary>
    /// The position and status icons are set first. RefreshMatchFilter(false) then rebuilds the
    /// filter icons and background, the penalty override is applied over that, and the fitness bar
    /// and the AfterRefresh hook come last.
    /// </summary>
    void RefreshStats() {
        if (Player == null) return;

        if (ShowingMatchFilter()) {
            if (PlayerPositionIcon != null) {
                // Shows suitability when the selected match filter is SuitabilityForPosition or
                // TeamPositioning; for any other filter it shows the best position.
                PlayerPositionIcon.ShowMatchFilterValue(
                    (MatchGlobals.Instance.SelectedFilter != MatchFilter.FilterTypes.SuitabilityForPosition
                    && MatchGlobals.Instance.SelectedFilter != MatchFilter.FilterTypes.TeamPositioning)
                    ? MatchFilter.FilterTypes.BestPosition
                    : MatchFilter.FilterTypes.SuitabilityForPosition, Player);
            }
            if (PlayerStatusIcon != null) {
                PlayerStatusIcon.ShowMatchFilterValue(MatchFilter.FilterTypes.Status, Player);
            }
        }
        else {
            if (PlayerPositionIcon != null) {
                PlayerPositionIcon.ShowLobbyFilterValue(LobbyFilter.FilterTypes.CurrentPosition, Player);
            }
            if (PlayerStatusIcon != null) {
                PlayerStatusIcon.ShowLobbyFilterValue(LobbyFilter.FilterTypes.Status, Player);
            }
        }

        // False means the whole filter display is redrawn, not just the background colour.
        RefreshMatchFilter(false);

        // The penalty-taking stat overrides the numerical icon only during the penalties
        // state, so it is shown after the filter switch.
        if (PlayerNumericalStatIcon != null && ShowingMatchFilter() && MatchEvents.Instance.State == MatchEvents.States.Penalities) {
            PlayerNumericalStatIcon.ShowMatchFilterValue(MatchFilter.FilterTypes.PenaltyTaking, Player);
        }

        SetFitnessBar(Player.GetCurrentFitness());

        if (AfterRefresh != null) {
            AfterRefresh(this);
        }
    }

    /// <summary>
    /// Despite its name, it chooses the lobby or match display by ShowingMatchFilter. With
    /// filterColorOnly true, only the background colour is recomputed, which is how the suitability
    /// highlight methods recolour the card without touching its icons.
    /// </summary>
    void RefreshMatchFilter(bool filterColorOnly = false) {
        if (ShowingMatchFilter())
            ShowMatchFilter(filterColorOnly);
        else
            ShowLobbyFilter(filterColorOnly);
    }

    void ShowMatchFilter(bool filterColorOnly = false) {
        if (canUpgrade) {
            canUpgrade.SetActive(false);
        }

        // The filter is chosen before the null check, but an empty slot returns before anything
        // else is drawn, leaving only canUpgrade hidden.
        MatchFilter.FilterTypes filter = DefaultMatchFilter;
        if (ApplyGlobalFilter)
            filter = MatchGlobals.Instance.SelectedFilter;

        if (Player == null)
            return;

        // Players who are not OnPitch always show suitability, whatever filter is selected.
        if (Player.GetPlayerStatus() != MatchPlayer.PlayerStatus.OnPitch)
            filter = MatchFilter.FilterTypes.SuitabilityForPosition;

        // Every icon in GetFitlerItems is hidden first, so only the icons for the chosen filter
        // remain visible.
        if (!filterColorOnly) {
            HideAllFilterItems();
            switch (filter) {
                case MatchFilter.FilterTypes.BestPosition:
                case MatchFilter.FilterTypes.CurrentPosition:
                case MatchFilter.FilterTypes.TeamPositioning:
                    if (PlayerQuality != null)
                        PlayerQuality.gameObject.SetActive(true);
                    if (PlayerPositionIcon != null) {
                        PlayerPositionIcon.ShowMatchFilterValue(filter, Player);
                    }
                    break;
                case MatchFilter.FilterTypes.SuitabilityForPosition:
                case MatchFilter.FilterTypes.TeamQuality:
                    if (PlayerQuality != null)
                        PlayerQuality.gameObject.SetActive(true);
                    break;
                case MatchFilter.FilterTypes.Status:
                    if (PlayerStatusIcon != null) {
                        PlayerStatusIcon.ShowMatchFilterValue(filter, Player);
                    }
                    break;
                // Any other filter is a numerical stat. When ShowMatchFilterValue returns true,
                // the card flashes twice for 0.7 s each.
                default:
                    if (PlayerNumericalStatIcon != null) {
                        if (PlayerNumericalStatIcon.ShowMatchFilterValue(filter, Player)) {
                            Pulse(.7f, 2);
                        }
                    }
                    break;
            }
        }

        if (FilterColor != null) {
            FilterColor.gameObject.SetActive(true);
            // The colour comes from PlayerGrade for the effective filter, which is suitability for
            // anyone not on the pitch, unless an override colour is set.
            FilterColor.color = overrideColor.a == 0f ? PlayerGrade.GetBackgroundColor(filter, Player) : overrideColor;
        }

    }

    public bool IsPlayerDraggable() {
        // Outside a match, or when no match player exists, a card is always draggable. In a match,
        // only OnPitch players can be dragged, and UnusedSub players only while the countdown allows
        // sub changes.
        if (this.Player.MatchPlayerAvailable) {
            switch (this.Player.MatchPlayer.playerStatus) {
                case MatchPlayer.PlayerStatus.OnPitch:
                    return true;
                case MatchPlayer.PlayerStatus.UnusedSub:
                    // When no countdown singleton exists, substitutes can always be dragged.
                    return ManualSingleton<MatchTacticsChangeCountdown>.Exists
                           ? ManualSingleton<MatchTacticsChangeCountdown>.Instance.AllowSubChanges()
                           : true;
                default:
                    return false;
            }
        }
        else {
            return true;
        }
    }

    /// <summary>
    /// Follows the same steps as ShowMatchFilter, with these differences: there is no status-based
    /// filter override, suitability and nationality use the image icon, the background is shown
    /// only for some filters, and the upgrade marker can reappear.
    /// </summary>
    void ShowLobbyFilter(bool filterColorOnly = false) {
        if (canUpgrade) {
            canUpgrade.SetActive(false);
        }

        LobbyFilter.FilterTypes filter = DefaultLobbyFilter;
        if (ApplyGlobalFilter)
            filter = SelectedGlobals.Instance.SelectedFilter;

        if (Player == null)
            return;

        if (!filterColorOnly) {
            HideAllFilterItems();
            switch (filter) {
                case LobbyFilter.FilterTypes.BestPosition:
                case LobbyFilter.FilterTypes.CurrentPosition:
                    if (PlayerQuality != null)
                        PlayerQuality.gameObject.SetActive(true);
                    if (PlayerPositionIcon != null) {
                        PlayerPositionIcon.ShowLobbyFilterValue(filter, Player);
                    }
                    break;
                case LobbyFilter.FilterTypes.SuitabilityForPosition:
                case LobbyFilter.FilterTypes.Nationality:
                    if (PlayerImageStatIcon != null) {
                        PlayerImageStatIcon.ShowLobbyFilterValue(filter, Player);
                    }
                    break;
                case LobbyFilter.FilterTypes.Status:
                    if (PlayerStatusIcon != null) {
                        PlayerStatusIcon.ShowLobbyFilterValue(filter, Player);
                    }
                    break;
                case LobbyFilter.FilterTypes.Quality:
                    if (PlayerQuality != null)
                        PlayerQuality.gameObject.SetActive(true);
                    break;
                default:
                    if (PlayerNumericalStatIcon != null) {
                        PlayerNumericalStatIcon.ShowLobbyFilterValue(filter, Player);
                    }
                    break;
            }
        }

        if (FilterColor != null) {
            // The background shows only when an override is set or the filter is None,
            // BestPosition or CurrentPosition. With the Quality filter and no override, it is
            // hidden.
            FilterColor.gameObject.SetActive(overrideColor.a != 0f || filter == LobbyFilter.FilterTypes.None || filter == LobbyFilter.FilterTypes.BestPosition || filter == LobbyFilter.FilterTypes.CurrentPosition);
            FilterColor.color = overrideColor.a == 0f ? PlayerGrade.GetBackgroundColor(filter, Player) : overrideColor;
        }

        // This runs last because the method hid the marker at its start; it comes back only for a
        // user player with at least one training upgrade point.
        if (canUpgrade && Player.UserPlayerAvailable && Player.UserPlayer.calcTrainingUpgradePointAvailable(Player.BasePlayer) > 0) {
            canUpgrade.SetActive(true);
        }
    }

    /// <summary>
    /// Hides each non-null item from GetFitlerItems unless DontHideFilters is set.
    /// </summary>
    void HideAllFilterItems() {
        if (DontHideFilters)
            return;

        foreach (var g in GetFitlerItems()) {
            if (g == null)
                continue;
            g.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// An empty slot hides its text, shows the local team's strip, clears the filters and fitness
    /// bar, disables dragging and returns without calling RefreshStats.
    /// </summary>
    public override void Refresh() {

        if (Highlight != null)
            Highlight.gameObject.SetActive(false);

        if (PositionsTable != null)
            PositionsTable.SetPlayer(Player);

        if (Player == null) {
            if (UIPlayerNameText != null) {
                UIPlayerNameText.gameObject.SetActive(false);
            }
            if (UIPlayerNumberText != null) {
                UIPlayerNumberText.gameObject.SetActive(false);
            }
            if (Strip != null) {
                Strip.Show(LocalTeamLoader.Instance.Team.ActiveUserTeam, LocalTeamLoader.Instance.Team.UseHomeColors());
            }
            HideAllFilterItems();
            SetFitnessBar(0);
            Draggable draggable = GetComponent<Draggable>();
            if (draggable != null) {
                draggable.Enabled = false;
            }
            return;
        }

        if (UIPlayerNameText != null) {
            UIPlayerNameText.gameObject.SetActive(true);
        }
        if (UIPlayerNumberText != null) {
            UIPlayerNumberText.gameObject.SetActive(true);
        }

        // Without base player data, the name and number objects are shown but keep their old
        // values, and the rest of the refresh is skipped.
        if (!Player.BasePlayerAvailable)
            return;

        // In a match, a player without match data is logged as an error and the refresh stops
        // here.
        if (MatchGlobals.Exists && !Player.MatchPlayerAvailable) {
            Debug.LogError("No Match Player for " + Player.BasePlayer.GetLongName() + ", teamPlayerID:" + Player.UserPlayer.teamPlayerID + ", Team:" + Team.GetByID(Player.UserPlayer.teamID).GetTeamName());
            return;
        }

        if (UIPlayerNameText != null) {
            string text = Player.BasePlayer.lastName;
            if (text.Length > maxPlayerNameLength) {
                text = text.Substring(0, maxPlayerNameLength);
            }
            UIPlayerNameText.text = text;
        }

        // Decides both the grey strip colours and the grey-out overlay further down.
        bool canPlay = Player.CanPlay();

        if (Player.UserPlayerAvailable) {
            if (UIPlayerNumberText != null) {
                UIPlayerNumberText.text = Player.UserPlayer.squadNumber.ToString();
            }
            Team team = Team.GetByID(Player.UserPlayer.teamID);
            if (team != null) {
                // Starts from the status rules in IsPlayerDraggable; the checks below can only
                // turn dragging off. When the player has no user data or the team is not found,
                // isDraggable and the Draggable keep their previous state.
                isDraggable = IsPlayerDraggable();

                // A positive ban or injury status hides the squad number.
                if ((Player.UserPlayer.banStatus > 0) || (Player.UserPlayer.injuredStatus > 0)) {
                    if (UIPlayerNumberText != null) {
                        UIPlayerNumberText.gameObject.SetActive(false);
                    }
                }

                if (Strip != null) {
                    Strip.Show(team.ActiveUserTeam, team.UseHomeColors());
                    Strip.SetColors(team.ActiveUserTeam, team.UseHomeColors(), canPlay ? null : greys);
                }

                // Cards for a team other than the local active team can never be dragged.
                if (team.ActiveUserTeam.id != LocalTeamLoader.Instance.Team.ActiveUserTeam.id) {
                    isDraggable = false;
                }

                if (DisableDragInPrematch
                    && ManualSingleton<MatchServerConnection>.Instance != null
                    && MatchServerConnection.Instance.BattleStatus < privivan.gameLobbyLib.BattleSyncNotice.BATTLE_STATUS.PRE_BATTLE) {
                    isDraggable = false;
                }

                Draggable draggable = GetComponent<Draggable>();
                if (draggable != null) {
                    draggable.Enabled = isDraggable;
                }
            }
        }

        SetFitnessBar(Player.GetCurrentFitness());

        if (PlayerQuality != null) {
            PlayerQuality.SetPlayer(Player);
        }

        // When the base class holds a valid slot, the card's slot index and position are written
        // onto the player and the player is marked dirty, so the slot decides the player's current
        // position.
        if (IsPositionDataValid) {
            Player.SetCurrentPosition(PositionIndex, Position);
            Player.SetDirty();
        }

        if (GreyOutOverlay != null) {
            GreyOutOverlay.gameObject.SetActive(!canPlay);
        }

        // The stats and filter display are redrawn last, after the player data above is in place.
        RefreshStats();
    }

    /// <summary>
    /// Takes fitness as a percentage: 75 gives a fill of 0.75. The colour is reset to white on
    /// every call.
    /// </summary>
    void SetFitnessBar(float fill) {
        if (FitnessBar != null) {
            FitnessBar.fillAmount = fill * .01f;
            FitnessBar.color = Color.white;
        }
    }

    /// <summary>
    /// Does nothing for an empty slot, or when the nearest CanvasGroup on this object or its
    /// parents is not interactable. The button sound plays after either selection path.
    /// </summary>
    public void SelectPlayer() {
        if (Player == null) return;

        CanvasGroup cGroup = GetComponentInParent<CanvasGroup>();
        if (cGroup != null && !cGroup.interactable) return;

        if (OnSelect != null) {
            OnSelect(Player);
        }
        else {
            // The player's team is selected before the player.
            if (Player.UserPlayerAvailable) {
                SelectedGlobals.Instance.SelectTeam(Team.GetByID(Player.UserPlayer.teamID));
            }
            SelectedGlobals.Instance.SelectPlayer(Player);
        }

        AutoSingleton<AudioManager>.Instance.PlayEffect(ManualSingleton<UIAudioClips>.Instance.ButtonPress);
    }

    public void SelectPlayerPosition() {
        SelectedGlobals.Instance.SelectPlayerPosition(this);
    }

    public void OnPointerClick(PointerEventData eventData) {
        SelectPlayer();
    }

    /// <summary>
    /// Turns off this card's raycast target for the drag and reports the drag start to
    /// SelectedGlobals; OnDragEnd reverses both.
    /// </summary>
    void OnDragStart() {
        if (RaycastTarget != null)
            RaycastTarget.raycastTarget = false;

        SelectedGlobals.Instance.PlayerDragStart(Player);
    }

    void OnDragEnd() {
        if (RaycastTarget != null)
            RaycastTarget.raycastTarget = true;

        SelectedGlobals.Instance.PlayerDragEnd(Player);
    }

    /// <summary>
    /// Returns the PlayerCard on the same GameObject as the drop target, or null when there is no
    /// target.
    /// </summary>
    public static PlayerCard GetPlayerCardFromIDropTarget(IDropTarget dh) {
        if (dh == null)
            return null;

        return (dh as Component).GetComponent<PlayerCard>();
    }

    /// <summary>
    /// Reports the previous and new target cards, either of which may be null, to SelectedGlobals.
    /// </summary>
    void OnDropTargetChange(IDropTarget was, IDropTarget now) {
        SelectedGlobals.Instance.PlayerDropTargetChange(Player, GetPlayerCardFromIDropTarget(was), GetPlayerCardFromIDropTarget(now));
    }

    /// <summary>
    /// Treats the pointer's selected object as the card being dragged, and registers this card as
    /// its drop target only when TryGetValidPlayerCard accepts it.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData) {
        if (eventData.selectedObject == null)
            return;

        PlayerCard other = TryGetValidPlayerCard(eventData.selectedObject);
        if (other == null)
            return;

        Draggable drag = eventData.selectedObject.GetComponent<Draggable>();
        if (drag != null) {
            drag.DropTarget = this;
        }
    }

    /// <summary>
    /// Clears the dragged card's drop target whenever this card can accept drops, without checking
    /// which target is currently set.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData) {
        if (eventData.selectedObject == null)
            return;

        if (!IsDropTarget())
            return;
        
        Draggable drag = eventData.selectedObject.GetComponent<Draggable>();
        if (drag != null) {
            drag.DropTarget = null;
        }
    }

    /// <summary>
    /// Colours this card by how suitable the other player is for this card's Position, then redraws
    /// only the background colour.
    /// </summary>
    public void HighlightForSuitability(Player other) {
        this.overrideColor = SelectedGlobals.Instance.GetSuitabilityColor(other.BasePlayer.getPlayerSuitabilityForPosition(Position));
        RefreshMatchFilter(true);
    }

    /// <summary>
    /// Zeroing the alpha makes the filter methods fall back to the graded colour.
    /// </summary>
    public void ClearHighlight() {
        this.overrideColor.a = 0f;
        RefreshMatchFilter(true);
    }

    /// <summary>
    /// Rejects a missing card and any pairing of two unused substitutes. In a match, when a
    /// substitute is involved or either player has position NONE, the drop is refused if either
    /// player is injured off or has a red card. For example, a substitute dropped onto a sent-off
    /// player gives count 1 and redCards 1, so the drop is refused. Outside a match, only the
    /// substitute count is checked.
    /// </summary>
    public bool AllowDrop(PlayerCard other) {
        if (!other) {
            return false;
        }

        // An empty slot (no player) is no substitute.
        int count = 0;
        // An empty slot does not count as a substitute.
        if (Player != null && Player.GetPlayerStatus() == MatchPlayer.PlayerStatus.UnusedSub)
            count++;
        if (other.Player.GetPlayerStatus() == MatchPlayer.PlayerStatus.UnusedSub)
            count++;
        if (count > 1)
            return false;

        if (MatchGlobals.Exists) {
            //substitutions cannot be made if the player being subbed has an injury or used a red card
            if (count == 1 || Player.GetCurrentPosition() == Tactics.PlayerPosition.NONE || other.Player.GetCurrentPosition() == Tactics.PlayerPosition.NONE) {
                if ((Player.GetPlayerStatus() == MatchPlayer.PlayerStatus.InjuredOff)
                    || (other.Player.GetPlayerStatus() == MatchPlayer.PlayerStatus.InjuredOff)) {
                    return false;
                }
                if (Player.MatchPlayer.playerStats.redCards > 0 || other.Player.MatchPlayer.playerStats.redCards > 0) {
                    return false;
                }
            }
        }

        return true;
    }

    public void Drop(GameObject otherGameObject) {
        PlayerCard other = TryGetValidPlayerCard(otherGameObject);

        if (!AllowDrop(other)) {
            return;
        }

        // A drop involving a substitute must first claim a substitution from the countdown; if the
        // countdown refuses, nothing is queued.
        if (Player != null && Player.GetPlayerStatus() == MatchPlayer.PlayerStatus.UnusedSub
            || other.Player.GetPlayerStatus() == MatchPlayer.PlayerStatus.UnusedSub) {

            if (MatchTacticsChangeCountdown.Instance != null && !MatchTacticsChangeCountdown.Instance.TryBeginSubstitution()) {
                return;
            }
        }
        // The change is queued. Outside a match it is applied at once; in a match it stays queued.
        TeamTacticQueue.AddChange(this, other);
        if (MatchGlobals.Instance == null) {
            TeamTacticQueue.ApplyChanges();
        }
    }

    /// <summary>
    /// Positions are swapped before statuses. In a match, the team pushes its match-player update,
    /// the substitution is recorded at the current minute and the countdown is told. Outside a
    /// match, both players are marked dirty, the team pushes its user-player update and a tactics
    /// save is requested. The method returns true on every path.
    /// </summary>
    public bool Swap(PlayerCard other) {
        SwapPosition(this, other);
        SwapStatus(this, other);

        if (MatchGlobals.Exists) {
            ManualSingleton<LocalTeamLoader>.Instance.Team.PushOnMatchPlayersUpdated();
            Checkpoint.MatchEngine("MatchEngine_SubstitutionMade", MatchEvents.Instance.CurrentMinute.ToString());
            MatchTacticsChangeCountdown.SubstitutionChangeMade();
        }
        else {
            Player.SetDirty();
            other.Player.SetDirty();

            ManualSingleton<LocalTeamLoader>.Instance.Team.PushOnUserPlayersUpdated();
            ManualSingleton<LocalTeamLoader>.Instance.Team.RequestSaveTactics();
        }

        return true;
    }

    /// <summary>
    /// Each card starts from its own slot index and position. When a card holds a player, those
    /// values are replaced by the player's stored match or user position, and the two are then
    /// exchanged. For example, a player at index 3 dropped on an empty slot at index 7 moves to
    /// index 7, and since the empty slot has no player, nothing else changes.
    /// </summary>
    public static void SwapPosition(PlayerCard a, PlayerCard b) {
        int tmpIndex = a.PositionIndex;
        privivan.MatchSupport.Tactics.PlayerPosition tmp = a.Position;
        int bPositionIndex = b.PositionIndex;
        privivan.MatchSupport.Tactics.PlayerPosition bPosition = b.Position;

        if (MatchGlobals.Exists) {
            if (a.Player != null) {
                tmpIndex = a.Player.MatchPlayer.positionIndex;
                tmp = a.Player.MatchPlayer.startingPosition;
            }
            if (b.Player != null) {
                bPositionIndex = b.Player.MatchPlayer.positionIndex;
                bPosition = b.Player.MatchPlayer.startingPosition;
            }
        }
        else {
            if (a.Player != null) {
                tmpIndex = a.Player.UserPlayer.positionIndex;
                tmp = a.Player.UserPlayer.startingPosition;
            }
            if (b.Player != null) {
                bPositionIndex = b.Player.UserPlayer.positionIndex;
                bPosition = b.Player.UserPlayer.startingPosition;
            }
        }

        if (a.Player != null) {
            a.Player.SetCurrentPosition(bPositionIndex, bPosition);
        }

        if (b.Player != null) {
            b.Player.SetCurrentPosition(tmpIndex, tmp);
        }
    }

    /// <summary>
    /// Outside a match, the two user statuses are swapped, and an empty slot contributes the enum's
    /// zero value. In a match, both cards are expected to hold players, since their match data is
    /// read directly.
    /// </summary>
    public static void SwapStatus(PlayerCard a, PlayerCard b) {
        MatchPlayer.PlayerStatus aStatus = 0;
        MatchPlayer.PlayerStatus bStatus = 0;

        if (MatchGlobals.Exists) {
            // In a match, the substitute becomes OnPitch and an OnPitch partner becomes SubbedOff;
            // other statuses are left alone. When neither is UnusedSub, status does not change.
            if (b.Player.MatchPlayer.playerStatus == MatchPlayer.PlayerStatus.UnusedSub) {
                if (a.Player.MatchPlayer.playerStatus == MatchPlayer.PlayerStatus.OnPitch) {
                    a.Player.MatchPlayer.playerStatus = MatchPlayer.PlayerStatus.SubbedOff;
                }
                b.Player.MatchPlayer.playerStatus = MatchPlayer.PlayerStatus.OnPitch;
            }
            else if (a.Player.MatchPlayer.playerStatus == MatchPlayer.PlayerStatus.UnusedSub) {
                if (b.Player.MatchPlayer.playerStatus == MatchPlayer.PlayerStatus.OnPitch) {
                    b.Player.MatchPlayer.playerStatus = MatchPlayer.PlayerStatus.SubbedOff;
                }
                a.Player.MatchPlayer.playerStatus = MatchPlayer.PlayerStatus.OnPitch;
            }
        }
        else {
            if (a.Player != null) {
                aStatus = a.Player.UserPlayer.status;
            }
            if (b.Player != null) {
                bStatus = b.Player.UserPlayer.status;
            }

            if (a.Player != null) {
                a.Player.UserPlayer.status = bStatus;
            }
            if (b.Player != null) {
                b.Player.UserPlayer.status = aStatus;
            }
        }
    }

    /// <summary>
    /// Returns null when this card cannot take drops, when there is no object, when this card's
    /// player belongs to another team, when the object has no PlayerCard, or when both cards hold
    /// the same player (including two empty slots).
    /// </summary>
    private PlayerCard TryGetValidPlayerCard(GameObject otherGameObject) {
        if (!IsDropTarget())
            return null;

        if (otherGameObject == null)
            return null;

        if (this.Player != null && this.Player.UserPlayer.teamID != LocalTeamLoader.Instance.Team.ActiveUserTeam.id)
            return null;

        PlayerCard other = otherGameObject.GetComponent<PlayerCard>();
        if (other == null)
            return null;

        if (other.Player == this.Player)
            return null;

        return other;
    }

    /// <summary>
    /// A card that is not draggable is never a drop target; otherwise the flag for the current
    /// context (match or lobby) decides.
    /// </summary>
    bool IsDropTarget() {
        if (!isDraggable)
            return false;

        if (MatchGlobals.Exists)
            return IsDropTargetInMatch;
        else 
            return IsDropTargetInLobby;
    }
}
