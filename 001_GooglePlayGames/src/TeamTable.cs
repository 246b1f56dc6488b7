/*
 * Fills a pooled list with one row per team fact for the team of TeamType, rebuilding whenever
 * that team's loader reports new user or team data. Rows sets both the row order and the row
 * count.
 */
using UnityEngine;
using Generic = System.Collections.Generic;

using privivan;
using privivan.gameLobbyLib;

public class TeamTable : PooledList<TeamTableRow> {

  public enum Rows {
    Manager,
    Location,
    CompetitionsWon,
    AwardsWon,
    StarPlayer,
    FavouriteFormation,

    COUNT
  }

  public TeamTableRow RowPrefab;

  public Team.Types TeamType = Team.Types.Selected;

  protected override TeamTableRow GetPrefab() {
    return RowPrefab;
  }

  void Awake() {
    AutoSingleton<ApplicationEvents>.Instance.LevelWasLoaded += LevelWasLoaded;
    RegisterEvents();
    RequestRebuild();
  }

  /// <summary>
  /// Event hooks are registered again after each loaded scene except waiting scenes.
  /// </summary>
  private void LevelWasLoaded(int level) {
    if (Scenes.IsWaiting(level)) return;
    RegisterEvents();
  }

  private void RegisterEvents() {
    ITeamLoader loader = Team.GetLoader(TeamType);
    if (loader != null) {
      loader.OnUserTeamsUpdated += RequestRebuild;
      loader.OnUserUpdated += RequestRebuild;
    }
  }

  protected override void Rebuild() {
    Team team = Team.Get(TeamType);
    // Until both team and user data are loaded, the old rows stay in place because DiscardAll is
    // not reached.
    if (!team.UserTeamsAvailable) return;
    if (!team.UserAvailable) return;

    DiscardAll();
    for (int i = 0; i < (int)Rows.COUNT; i++) {
      TeamTableRow row = NextPooledItem();
      row.SetData(team, (Rows)i);
    }
  }
}
