/*
 * Feeds a table view of penalty-taker cells for one team and animates those cells into place. The
 * table only builds once the team's base and user players are present, plus, inside a match, its
 * match players and penalty-taker list; during a match it also waits for the penalties state. Each
 * of the three private helper classes captures a cell's start and end placement when it is built,
 * and a Motion's sample callback then drives it. One moves cells onto another table, one slides
 * them in from the right, and one drops them in vertically. Every animation loop skips the first
 * and last child of the table's transform.
 */
using System.Collections.Generic;
using UnityEngine;


public class PenaltyTakersTable : TableViewDataSource<MatchPenaltyTakerCell> {

    /// <summary>
    /// Moves one cell from this table onto a slot of another table in world space, while fading out
    /// that slot's Hidden group.
    /// </summary>
    private class LocalTransferData {
      public RectTransform Rect;
      public CanvasGroup ToGroup;

      public Vector3 FromPosition;
      public Vector3 ToPosition;

      public Vector3 FromSize;
      public Vector3 ToSize;

      public LocalTransferData(Transform from, Transform to) {
        Rect = from.GetComponent<RectTransform>();
        FromPosition = Rect.position;
        FromSize = Rect.sizeDelta;

        RectTransform toRect = to.GetComponent<RectTransform>();
        ToPosition = toRect.position;
        ToSize = toRect.sizeDelta;

        MatchPenaltyTakerCell cell = to.GetComponent<MatchPenaltyTakerCell>();
        // When the target has no cell, logs its name, its parent's name and its sibling index,
        // then pauses play via Debug.Break.
        if (!cell) {
          Debug.LogError(to.name + "," + to.transform.parent.name + "," + to.transform.GetSiblingIndex());
          Debug.Break();
        }
        else {
          ToGroup = cell.Hidden;
        }

        // Any drag in progress on the source cell is cancelled and dragging is disabled, so input
        // cannot move the cell during the tween.
        Draggable d = from.GetComponent<MatchPenaltyTakerCell>().Draggable.GetComponent<Draggable>();
        d.CancelDrag();
        d.Enabled = false;

        // Reparenting to the root canvas with world position kept lets the cell fly over both
        // tables without jumping. It also removes the cell from this table's children.
        Rect.SetParent(MonoBehaviourExtensions.GetRootCanvasTransform(Rect), true);
      }


      public void Sample(float offset) {
        // Quadratic ease in-out: an offset of 0.5 gives a delta of 0.5, and motion is slower near
        // 0 and 1. Position and size follow delta, while the target slot's Hidden alpha falls from
        // 1 to 0.
        float delta = Easing.EaseInOut(offset, Easing.Types.Quadratic);

        Rect.position = Tween.Lerp(FromPosition, ToPosition, delta);
        Rect.sizeDelta = (Vector2)Tween.Lerp(FromSize, ToSize, delta);
        ToGroup.alpha = Tween.Lerp(1f, 0f, delta);
      }


      /// <summary>
      /// Passing false places the cell's Draggable in the destination slot's local space rather
      /// than keeping its world placement.
      /// </summary>
      public void SetParent(Transform transform) {
        Rect.GetComponent<MatchPenaltyTakerCell>().Draggable.transform.SetParent(transform, false);
      }
    }



  /// <summary>
  /// Slides a cell's Draggable in from the right, starting one rect width away and ending where it
  /// was laid out.
  /// </summary>
  private class LocalSlideInData {
    public RectTransform Rect;
    
    public Vector3 FromPosition;
    public Vector3 ToPosition;

    public MatchPenaltyTakerCell Cell;

    public LocalSlideInData(Transform item) {
      Cell = item.GetComponent<MatchPenaltyTakerCell>();
      
      item = Cell.Draggable.transform;

      Rect = item.GetComponent<RectTransform>();
      ToPosition = Rect.localPosition;
      // Example: a Draggable at local x 0 with a rect width of 200 starts at x 200 and ends at 0.
      FromPosition = Rect.localPosition + new Vector3(Rect.rect.width, 0f, 0f);

      Cell.DraggableCanvasGroup.alpha = 1f;

      // Moved to the start at once, so the cell does not appear at its final spot before the first
      // sample.
      Rect.localPosition = FromPosition;
    }


    public void Sample(float offset) {
      float delta = Easing.EaseInOut(offset, Easing.Types.Quadratic);

      Rect.localPosition = Tween.Lerp(FromPosition, ToPosition, delta);
      // Hidden fades linearly with the raw offset, while position uses the eased value.
      Cell.Hidden.alpha = 1f - offset;
    }    
  }


  /// <summary>
  /// Same as the slide-in, except the start is shifted by heightDelta along local y instead of by
  /// the rect width along x.
  /// </summary>
  private class LocalSlideDownData
  {
    public RectTransform Rect;

    public Vector3 FromPosition;
    public Vector3 ToPosition;

    public MatchPenaltyTakerCell Cell;

    public LocalSlideDownData(Transform item, float heightDelta)
    {
      Cell = item.GetComponent<MatchPenaltyTakerCell>();

      item = Cell.Draggable.transform;

      Rect = item.GetComponent<RectTransform>();
      ToPosition = Rect.localPosition;
      FromPosition = Rect.localPosition + new Vector3(0, heightDelta, 0f);

      Cell.DraggableCanvasGroup.alpha = 1f;

      Rect.localPosition = FromPosition;
    }


    public void Sample(float offset)
    {
      float delta = Easing.EaseInOut(offset, Easing.Types.Quadratic);

      Rect.localPosition = Tween.Lerp(FromPosition, ToPosition, delta);
      Cell.Hidden.alpha = 1f - offset;
    }
  }


  /// <summary>
  /// When set, every cell handed out is hidden after it is filled.
  /// </summary>
  public bool HidePlayers = false;

  public MatchPenaltyTakerCell RowPrefab;

  /// <summary>
  /// When drag and dropping, each drop box has a highlight behind it, initially hidden. When the player
  /// starts dragging an item, we find the drop box that would re-order to the player's cursor, and show
  /// a highlight behind it.
  /// </summary>
  public RectTransform Highlight;

  public CanvasGroup CanvasGroup;


  /// <summary>
  /// Selects which team loader supplies the team and its update events.
  /// </summary>
  public Team.Types TeamType = Team.Types.Selected;


  public float RowHeight = 40;


  /// <summary>
  /// Inside a match, the first penalty-takers event triggers the first build. Outside a match, the
  /// table also listens to base and user player updates and asks for a rebuild right away.
  /// </summary>
  protected virtual void Start() {
    if (Highlight != null) {
      Highlight.gameObject.SetActive(false);
    }

    ITeamLoader loader = Team.GetLoader(TeamType);
    
    if (loader != null) {
      loader.OnMatchPlayersUpdated += OnRequestRebuild;
    }

    if (MatchEvents.Exists) {
      MatchEvents.Instance.OnPenaltyTakersReceived += OnPenaltyTakersReceived;
    }
    else {
      if (loader != null) {
        loader.OnBasePlayersUpdated += OnRequestRebuild;
        loader.OnUserPlayersUpdated += OnRequestRebuild;
      }

      RequestRebuild();
    }        
  }


  /// <summary>
  /// Handler for loader updates. It logs when the team has no penalty takers yet but still requests
  /// a rebuild; Rebuild itself returns early while that list is null.
  /// </summary>
  public void OnRequestRebuild() {
    if (Team.MatchTeam.teamTactics.penaltyTakers == null) {
      Team team = null;
      ITeamLoader loader = Team.GetLoader(TeamType);
      team = loader.Team;

      Debug.LogError("No penalty takers! " + (team.MatchTeam.teamTactics.penaltyTakers != null));
    }

    RequestRebuild();
  }


  /// <summary>
  /// The first event only requests a rebuild. Later events rebuild and reload the table at once,
  /// except for the Local team type, which ignores them.
  /// </summary>
  private bool firstPenaltyTakersReceived = false;
  private void OnPenaltyTakersReceived(List<int> arg1, List<int> arg2) {
    if (firstPenaltyTakersReceived) {
      if (TeamType == Team.Types.Local) return;

      Rebuild();
      
      TableView.ReloadData();
    }
    else {
      firstPenaltyTakersReceived = true;
      RequestRebuild();
    }
  }


  /// <summary>
  /// Caches the loader's team the first time it is non-null. While no loader or team exists, the
  /// lookup is retried on every access.
  /// </summary>
  private Team _team;
  private Team Team {
    get {
      if (_team == null) {
        ITeamLoader loader = Team.GetLoader(TeamType);

        if (loader == null) return null;

        _team = loader.Team;
      }

      return _team;
    }
  }


  protected override MatchPenaltyTakerCell GetPrefab() {
    return RowPrefab;
  }


  protected override void Rebuild() {
    // During a match, building waits for the penalties state, and every data set the cells read
    // must also be available.
    if (MatchEvents.Exists && MatchEvents.Instance.State != MatchEvents.States.Penalities) return;

    if (Team == null) return;
    if (!Team.BasePlayersAvailable) return;
    if (!Team.UserPlayersAvailable) return;
    // Match players are only required when MatchGlobals exists.
    if (MatchGlobals.Exists && !Team.MatchPlayersAvailable) return;
    if (Team.MatchTeam.teamTactics.penaltyTakers == null) return;
    
    base.Rebuild();
  }


  /// <summary>
  /// Outside a match, or before match players arrive, ten rows are shown. Otherwise the row count
  /// is the penalty-taker count capped at ten, so 14 takers give 10 rows and 5 give 5.
  /// </summary>
  public override int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView) {
    if ((!MatchGlobals.Exists || !Team.MatchPlayersAvailable)) {
      return 10;
    }
    else {
      if (Team.MatchTeam.teamTactics.penaltyTakers == null) {
        Debug.LogError("GetNumberOfRowsForTableView, am.MatchTeam.teamTactics.penaltyTakers == null");
        return 10;
      }

      return Mathf.Min(Team.MatchTeam.teamTactics.penaltyTakers.Count, 10);
    }
  }


  public override float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int rowIndex) {
    return RowHeight;
  }


  public override Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int rowIndex) {
      // Reuses a pooled cell by its type name and reactivates it, or creates a new one with
      // NewItem.
      MatchPenaltyTakerCell item = tableView.GetReusableCell(typeof(MatchPenaltyTakerCell).Name) as MatchPenaltyTakerCell;
      if (item == null) {
        item = NewItem();
      }
      else {
        item.gameObject.SetActive(true);        
      }

      item.Set(Team, rowIndex);

      if (HidePlayers) {
        item.Hide();
      }

      return item;
  }



  public void HighlightItem(int index) {
    //child 1 is from the highlight
    RectTransform target = transform.GetChild(index + 1).GetComponent<RectTransform>();

    // Places the Highlight over the slot for index in world space and copies the slot's size.
    Highlight.position = target.position;
    Highlight.sizeDelta = target.sizeDelta;
    Highlight.gameObject.SetActive(true);        
  }


  /// <summary>
  /// Copy all the cells from this list to the other, then tween them to their new positions.
  /// </summary>
  public void TransferTo(PenaltyTakersTable other) {
    // One entry per cell slot, meaning every child except the first and last.
    List<LocalTransferData> transferItems = new List<LocalTransferData>(transform.childCount - 2);
    // Alpha is read at the call, so the other table's group fades up to 1 from the value it had
    // then.
    var fromAlpha = other.CanvasGroup.alpha;

    Motion motion = new Motion();
    motion.Name = "PenaltyShootoutAnimationController TransferMotion";
    // Entries are built when the motion starts. Each constructor reparents its source cell to the
    // root canvas, so the next cell shifts into child 1. That is why GetChild(1) is read on every
    // pass while the target index advances as i + 1.
    motion.First(() => {
      for (int i = 0, n = transform.childCount - 2; i < n; i++) {
        transferItems.Add(new LocalTransferData(transform.GetChild(1), other.transform.GetChild(i + 1)));
      }
    })
    .InNormalizedTime<object>(0.5f)
    .Sample(time => {
      other.CanvasGroup.alpha = Tween.Lerp(fromAlpha, 1f, time);
      for (int i = 0; i < transferItems.Count; i++) {
        transferItems[i].Sample(time);
      }
      return time;
    })
    .Then(() => {
      for (int i = 0; i < transferItems.Count; i++) {
        transferItems[i].SetParent(other.transform.GetChild(i + 1));
      }
    })
    .Run(AutoSingleton<ApplicationEvents>.Instance, 0f);
  }


  public void SlideIn() {
    List<LocalSlideInData> transferItems = new List<LocalSlideInData>(transform.childCount - 2);
    var fromAlpha = CanvasGroup.alpha;

    Motion motion = new Motion();
    motion.Name = "PenaltyShootoutAnimationController SlideInMotion";
    motion.First(() =>
    {
      // Indices run from 1 to childCount - 2, the same slots TransferTo uses; with four children,
      // children 1 and 2 slide in.
      for (int i = transform.childCount - 1, index = 1; index < i; index++)
      {
        transferItems.Add(new LocalSlideInData(transform.GetChild(index)));
      }
    })
    .InNormalizedTime<object>(1f)
    .Sample(time =>
    {
      CanvasGroup.alpha = Tween.Lerp(fromAlpha, 1f, time);
      for (int i = 0; i < transferItems.Count; i++)
      {
        transferItems[i].Sample(time);
      }
      return time;
    })
    .Run(AutoSingleton<ApplicationEvents>.Instance, 0f);
  }


  /// <summary>
  /// Like SlideIn, but each cell starts shifted by heightDelta along local y, while this table's
  /// group fades up to 1.
  /// </summary>
  public void SlideDown(float heightDelta) {
    List<LocalSlideDownData> transferItems = new List<LocalSlideDownData>(transform.childCount - 2);
    var fromAlpha = CanvasGroup.alpha;

    Motion motion = new Motion();
    motion.Name = "PenaltyShootoutAnimationController SlideInMotion";
    motion.First(() => {
      for (int i = transform.childCount - 1, index = 1; index < i; index++) {
        transferItems.Add(new LocalSlideDownData(transform.GetChild(index), heightDelta));
      }
    })
    .InNormalizedTime<object>(1f)
    .Sample(time => {
      CanvasGroup.alpha = Tween.Lerp(fromAlpha, 1f, time);
      for (int i = 0; i < transferItems.Count; i++) {
        transferItems[i].Sample(time);
      }
      return time;
    })
    .Run(AutoSingleton<ApplicationEvents>.Instance, 0f);
  }
}
