/*
 * Draggable row for one penalty taker. Set reads the player ID at a position in the team's
 * penalty-taker order, and dropping one row on another swaps those two IDs in that list. Pointer
 * enter and exit make this row the drag's drop target and tint its background. Drop validates the
 * pair, calls SwapOrder, and then notifies either the match side or the lobby side, depending on
 * whether MatchGlobals exists. The row also listens to shootout events and updates its goal
 * indicator when its own player takes a kick.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using privivan.MatchSupport;

public class MatchPenaltyTakerDragCell : SquadPlayerStatCell, IPointerEnterHandler, IDropTarget, IPointerExitHandler, IPointerClickHandler, IEventSystemHandler
{
    public UIText UIPlayerNameText;
    public UIText UIPlayerNumberText;
    public TeamStrip Strip;
    public PlayerFilterIcon PlayerPositionIcon;
    public PlayerFilterIcon PlayerStatusIcon;
    public PlayerFilterIcon PlayerFinishingStatIcon;
    public Image FitnessBar;
    public Graphic RaycastTarget;
    public Image Background;
    public PenaltyShootoutGoalIndicator GoalIndicator;

    private Team team;
    private int index;
    /// <summary>
    /// Set resets this to -1 before each lookup, so a row whose team has no match data keeps no ID
    /// from an earlier Set.
    /// </summary>
    private int playerID = -1;

    private void Start()
    {
        Draggable draggable = GetComponent<Draggable>();
        if (draggable != null)
        {
            draggable.OnDragStart += OnDragStart;
            draggable.OnDragEnd += OnDragEnd;
        }

        // Shootout events are subscribed only when the match event hub exists, so outside a match
        // the goal indicator is not driven by kicks.
        if (ManualSingleton<MatchEvents>.Exists)
        {
            ManualSingleton<MatchEvents>.Instance.OnPenaltyShootOutActionStarted += OnPenaltyShootOutActionStarted;
            ManualSingleton<MatchEvents>.Instance.OnPenaltyShootOutActionEnded += OnPenaltyShootOutActionEnded;
        }
    }

    /// <summary>
    /// When the kick being started belongs to this row's player, marks the indicator as not taken
    /// yet and asks the animation controller to highlight this team and slot.
    /// </summary>
    private void OnPenaltyShootOutActionStarted(ActionEventShootout aes, PenaltyShootoutAction psa, ActionEvent ae)
    {
        if (psa.playerTaking == playerID)
        {
            GoalIndicator.SetState(PenaltyShootoutGoalIndicator.States.NotTaken);
            ManualSingleton<PenaltyShootoutAnimationController>.Instance.Highlight(team, index);
        }
    }

    private void OnPenaltyShootOutActionEnded(ActionEventShootout aes, PenaltyShootoutAction psa)
    {
        if (psa.playerTaking == playerID)
        {
            // A goal outcome shows Hit, and every other outcome shows Miss.
            GoalIndicator.SetState(psa.outcome == MatchPlayer.ChallengeResult.goal ? PenaltyShootoutGoalIndicator.States.Hit : PenaltyShootoutGoalIndicator.States.Miss);
        }
    }

    /// <summary>
    /// The goal indicator receives the index even when the team has no match data, because that
    /// early return comes after it.
    /// </summary>
    public void Set(Team team, int index)
    {
        this.team = team;
        this.index = index;
        playerID = -1;

        if (GoalIndicator != null)
        {
            GoalIndicator.SetIndex(index);
        }

        if (!team.MatchTeamAvailable)
        {
            return;
        }

        // The index must lie within penaltyTakers. The player is then found by ID in team.Players,
        // and if none matches, Find yields null and the error is logged.
        playerID = team.MatchTeam.teamTactics.penaltyTakers[index];
        SetPlayer(team.Players.Find((p) => p.GetID() == playerID));
        if (Player == null)
        {
            Debug.LogError("Unable to find playerID: " + playerID);
            return;
        }
    }

    /// <summary>
    /// Fills the row from Player, so it needs a prior successful Set. The icons use match filters
    /// when MatchGlobals exists and lobby filters otherwise.
    /// </summary>
    public override void Refresh()
    {
        if (UIPlayerNameText != null) UIPlayerNameText.text = Player.BasePlayer.lastName;
        if (UIPlayerNumberText != null) UIPlayerNumberText.text = Player.UserPlayer.squadNumber.ToString();

        if (Strip != null)
        {
            Strip.Show(team.ActiveUserTeam, team.UseHomeColors());
            Strip.SetColors(team.ActiveUserTeam, team.UseHomeColors(), null, 0f);
        }

        if (ManualSingleton<MatchGlobals>.Exists)
        {
            PlayerPositionIcon.ShowMatchFilterValue(MatchFilter.FilterTypes.BestPosition, Player);
            PlayerStatusIcon.ShowMatchFilterValue(MatchFilter.FilterTypes.Status, Player);
            PlayerFinishingStatIcon.ShowMatchFilterValue(MatchFilter.FilterTypes.PenaltyTaking, Player);
        }
        else
        {
            PlayerPositionIcon.ShowLobbyFilterValue(LobbyFilter.FilterTypes.BestPosition, Player);
            PlayerStatusIcon.ShowLobbyFilterValue(LobbyFilter.FilterTypes.Status, Player);
            PlayerFinishingStatIcon.ShowLobbyFilterValue(LobbyFilter.FilterTypes.PenaltyTaking, Player);
        }

        SetFitnessBar(Player.GetCurrentFitness());
    }

    private void SetFitnessBar(float fill)
    {
        if (FitnessBar != null)
        {
            // Fitness is treated as a 0 to 100 value, so 80 becomes a fill amount of 0.8.
            FitnessBar.fillAmount = fill * 0.01f;
            FitnessBar.color = Color.white;
        }
    }

    /// <summary>
    /// Selects the player's team first, when user-player data exists, then selects the player and
    /// plays the button sound.
    /// </summary>
    public void SelectPlayer()
    {
        if (Player.UserPlayerAvailable)
        {
            ManualSingleton<SelectedGlobals>.Instance.SelectTeam(Team.GetByID(Player.UserPlayer.teamID));
        }
        ManualSingleton<SelectedGlobals>.Instance.SelectPlayer(Player, true);
        AutoSingleton<AudioManager>.Instance.PlayEffect(ManualSingleton<UIAudioClips>.Instance.ButtonPress);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SelectPlayer();
    }

    /// <summary>
    /// Turning off raycasts on this row while it is dragged lets pointer events reach the rows
    /// beneath it, so those rows can become the drop target. OnDragEnd turns raycasts back on.
    /// </summary>
    private void OnDragStart()
    {
        if (RaycastTarget != null)
        {
            RaycastTarget.raycastTarget = false;
        }

        ManualSingleton<SelectedGlobals>.Instance.PlayerDragStart(Player);
    }

    private void OnDragEnd()
    {
        if (RaycastTarget != null)
        {
            RaycastTarget.raycastTarget = true;
        }

        ManualSingleton<SelectedGlobals>.Instance.PlayerDragEnd(Player);
    }

    /// <summary>
    /// Runs on the row under the pointer, treating eventData.selectedObject as the row being
    /// dragged. If that row is a valid other penalty taker, this row registers itself as the drag's
    /// drop target and turns green.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.selectedObject == null)
        {
            return;
        }

        MatchPenaltyTakerDragCell target = TryGetValidPenaltyTaker(eventData.selectedObject);
        if (target == null)
        {
            return;
        }

        Draggable draggable = eventData.selectedObject.GetComponent<Draggable>();
        if (draggable != null)
        {
            draggable.DropTarget = this;
        }

        if (Background != null)
        {
            Background.color = Color.green;
        }
    }

    /// <summary>
    /// IsDropTarget returns true, so only the selectedObject check can stop this from clearing the
    /// drop target and restoring the white background.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.selectedObject == null)
        {
            return;
        }

        if (!IsDropTarget())
        {
            return;
        }

        Draggable draggable = eventData.selectedObject.GetComponent<Draggable>();
        if (draggable != null)
        {
            draggable.DropTarget = null;
        }

        if (Background != null)
        {
            Background.color = Color.white;
        }
    }

    /// <summary>
    /// Called with the dragged row's object. The swap is refused when either player is sent off or
    /// has a red card, but these checks run only when both players have match-player data.
    /// </summary>
    public void Drop(GameObject otherGameObject)
    {
        MatchPenaltyTakerDragCell other = TryGetValidPenaltyTaker(otherGameObject);
        if (other == null)
        {
            return;
        }

        if (this.Player.MatchPlayerAvailable && other.Player.MatchPlayerAvailable)
        {
            if (this.Player.GetPlayerStatus() == MatchPlayer.PlayerStatus.SentOff ||
                other.Player.GetPlayerStatus() == MatchPlayer.PlayerStatus.SentOff)
            {
                return;
            }

            if (this.Player.MatchPlayer.playerStats.redCards > 0 || other.Player.MatchPlayer.playerStats.redCards > 0)
            {
                return;
            }
        }

        // SwapOrder changes only the team's penaltyTakers list, not either row's index or
        // playerID.
        SwapOrder(this, other);

        // In a match, the change is pushed as a match-player update and counted as a tactics
        // change. In the lobby, both players are marked dirty, a user-player update is pushed, and
        // a tactics save is requested.
        if (ManualSingleton<MatchGlobals>.Exists)
        {
            ManualSingleton<LocalTeamLoader>.Instance.Team.PushOnMatchPlayersUpdated();
            MatchTacticsChangeCountdown.SubstitutionChangeMade();
        }
        else
        {
            Player.SetDirty();
            other.Player.SetDirty();
            ManualSingleton<LocalTeamLoader>.Instance.Team.PushOnUserPlayersUpdated();
            ManualSingleton<LocalTeamLoader>.Instance.Team.RequestSaveTactics();
        }
    }

    /// <summary>
    /// Swaps the list entries at the two rows' indices. For example, with takers [7, 9, 4], rows at
    /// indices 0 and 2 leave [4, 9, 7]. Rows from different teams, or a team without match-player
    /// data, leave the list unchanged.
    /// </summary>
    public static void SwapOrder(MatchPenaltyTakerDragCell a, MatchPenaltyTakerDragCell b)
    {
        if (a.team != b.team)
        {
            return;
        }

        Team team = a.team;

        if (!team.MatchPlayersAvailable)
        {
            return;
        }

        List<int> penaltyTakers = team.MatchTeam.teamTactics.penaltyTakers;

        int i = a.index;
        int j = b.index;
        int temp = penaltyTakers[i];
        penaltyTakers[i] = penaltyTakers[j];
        penaltyTakers[j] = temp;
    }

    #region Validation
    /// <summary>
    /// Returns the dragged row's component only when dropping is allowed. This row's player, if
    /// bound, must belong to the active local team, the other object must carry this component, and
    /// the two rows must hold different players.
    /// </summary>
    private MatchPenaltyTakerDragCell TryGetValidPenaltyTaker(GameObject otherGameObject)
    {
        if (!IsDropTarget())
        {
            return null;
        }

        if (otherGameObject == null)
        {
            return null;
        }

        if (Player != null && Player.UserPlayer.teamID != ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam.id)
        {
            return null;
        }
        
        MatchPenaltyTakerDragCell other = otherGameObject.GetComponent<MatchPenaltyTakerDragCell>();
        if (other == null)
        {
            return null;
        }

        // This reference comparison rejects a row dropped on itself and any row showing the same
        // player.
        if (other.Player == Player) // can't be dropping on ourself
        {
            return null;
        }

        return other;
    }

    private bool IsDropTarget()
    {
        return true;
    }
    #endregion
}
