/*
 * Lists the pending changes held in TeamTacticQueue as TeamTacticChange tiles, refreshing whenever
 * the queue reports a change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using privivan.gameLobbyLib;

using PlayerStatus = privivan.MatchSupport.MatchPlayer.PlayerStatus;

public class TeamTacticChangeCollection : EnumPrefabCollection<TeamTacticChange> {

  public Team.Types TeamType;

  protected override void Start() {
    base.Start();
    TeamTacticQueue.onQueueChanged += OnQueueChanged;
  }

  void OnDestroy() {
    // The queue event is static, so it is unhooked here to stop callbacks into a destroyed
    // collection.
    TeamTacticQueue.onQueueChanged -= OnQueueChanged;
  }

  void OnQueueChanged() {
    Refresh();
  }

  protected override System.Type GetEnumType() {
    return typeof(TeamTacticQueue.Types);
  }

  protected override void OnItemCreated(TeamTacticChange item) {
    item.OwnerCollection = this;
    item.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f); // bit of a hack, would prefer to set up prefab properly
  }

  /// <summary>
  /// Items come from the queue's Changes list rather than from the enum's own values.
  /// </summary>
  protected override IEnumerable GetValues() {
    return TeamTacticQueue.Changes;
  }
}
