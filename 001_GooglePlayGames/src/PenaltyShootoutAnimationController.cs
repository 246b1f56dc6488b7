/*
 * A singleton that animates the three penalty-taker tables during a shootout. When the shootout
 * starts, the remote table slides down. When a pause-time event ends in the penalties state, the
 * selection table transfers into the local table. When each shot ends, both highlights are hidden.
 * Two flags make the transfer and the remote reveal one-shot.
 */
using privivan.MatchSupport;
using UnityEngine;

public class PenaltyShootoutAnimationController : ManualSingleton<PenaltyShootoutAnimationController> {
  public PenaltyTakersTable SelectionTable;
  public PenaltyTakersTable LocalTable;
  public PenaltyTakersTable RemoteTable;

  public Team.Types TeamType = global::Team.Types.Local;

  private bool transferStarted;
  private bool revealStarted;

  private Team _team;
  /// <summary>
  /// Resolves and caches the team for TeamType on first use; a missing loader returns null without
  /// caching, so later reads retry.
  /// </summary>
  private Team Team {
    get {
      if(_team == null) {
        ITeamLoader loader = global::Team.GetLoader(TeamType);
        if(loader == null)
          return null;
        _team = loader.Team;
      }
      return _team;
    }
  }

  void Start() {
    // Subscribes only to the singletons that exist in the scene.
    if(ManualSingleton<MatchCountdownCircle>.Exists)
      ManualSingleton<MatchCountdownCircle>.Instance.OnPauseTimeEventEnded += OnPauseTimeEventEnded;
    if(ManualSingleton<MatchEvents>.Exists) {
      ManualSingleton<MatchEvents>.Instance.OnPenaltyShootOutActionEnded += OnPenaltyShootOutActionEnded;
      ManualSingleton<MatchEvents>.Instance.OnPenaltyShootoutStarted += OnPenaltyShootoutStarted;
    }
  }

  private void OnPenaltyShootoutStarted() {
    Debug.LogError("OnPenaltyShootoutStarted - slide down remote takers");
    SlideDownRemote();
  }

  private void OnPauseTimeEventEnded() {
    // Transfers only when the pause ends during the penalties state; after the first time,
    // TransferLocal returns at once.
    if(ManualSingleton<MatchEvents>.Instance.State == MatchEvents.States.Penalities)
      TransferLocal();
  }

  private void OnPenaltyShootOutActionEnded(ActionEventShootout aes, PenaltyShootoutAction psa) {
    LocalTable.Highlight.gameObject.SetActive(false);
    RemoteTable.Highlight.gameObject.SetActive(false);
  }

  void DEBUG() {
    if(Team == null)
      return;
    if(Team.BasePlayersAvailable == false)
      return;
    if(Team.UserPlayersAvailable == false)
      return;
    if(ManualSingleton<MatchGlobals>.Exists && Team.MatchPlayersAvailable == false)
      return;

    this.DelayedAction(1f, () => {
      SlideDownRemote();
      TransferLocal();
    });

    this.DelayedAction(3f, () => {
      Highlight(ManualSingleton<LocalTeamLoader>.Instance.Team, 0);
    });
  }

  public void TransferLocal() {
    if(transferStarted)
      return;
    transferStarted = true;

    SelectionTable.TransferTo(LocalTable);
  }

  public void SlideInRemote() {
    // revealStarted is shared with SlideDownRemote, so only the first of the two reveals ever
    // runs.
    if(revealStarted)
      return;
    revealStarted = true;

    RemoteTable.SlideIn();
  }

  public void SlideDownRemote() {
    if(revealStarted)
      return;
    revealStarted = true;

    // Slides by the table's own rect height.
    RemoteTable.SlideDown(RemoteTable.GetComponent<RectTransform>().rect.height);
  }

  public void Highlight(Team team, int index) {
    // The table is chosen by reference to the local team; any other team, null included, uses the
    // remote table.
    PenaltyTakersTable table = (team == ManualSingleton<LocalTeamLoader>.Instance.Team ? LocalTable : RemoteTable);
    table.HighlightItem(index);
  }
}
