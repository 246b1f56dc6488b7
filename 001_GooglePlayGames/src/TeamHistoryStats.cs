/*
 * Shows four rating rows (attack, defence, physical and mental skill) comparing the local team
 * with the remote team. Inside a match it waits for both match teams; outside a match it waits for
 * both users' teams. Base players must be loaded for both sides in either case. The rows are
 * created once, on the first complete refresh, and each value is floored to an integer.
 */
using UnityEngine;

public class TeamHistoryStats : MonoBehaviour {

  public StatsItem StatPrefab;

  private StatsItem attack;
  private StatsItem defence;
  private StatsItem physical;
  private StatsItem skill;

  private const string AttackName = "TEAM_HISTORY_ATTACK";
  private const string DefenceName = "TEAM_HISTORY_DEFENCE";
  private const string PhysicalName = "TEAM_HISTORY_PHYSICAL";
  private const string SkillName = "TEAM_HISTORY_SKILL";

  private void Start() {
    if (MatchGlobals.Instance != null) {
      // Which events are hooked depends on whether a match exists at Start. That choice is not
      // revisited later.
      LocalTeamLoader.Instance.OnMatchTeamUpdated += Refresh;
      RemoteTeamLoader.Instance.OnMatchTeamUpdated += Refresh;
    } else {
      LocalTeamLoader.Instance.OnUserTeamsUpdated += Refresh;
      RemoteTeamLoader.Instance.OnUserTeamsUpdated += Refresh;
    }
    LocalTeamLoader.Instance.OnBasePlayersUpdated += Refresh;
    RemoteTeamLoader.Instance.OnBasePlayersUpdated += Refresh;
    Refresh();
  }

  /// <summary>
  /// Creates all four rows on the first call, using attack as the marker, and always returns true.
  /// </summary>
  private bool InitStatUIs() {
    if (attack == null) {
      attack = CreateStat(AttackName);
      defence = CreateStat(DefenceName);
      physical = CreateStat(PhysicalName);
      skill = CreateStat(SkillName);
    }
    return true;
  }

  private StatsItem CreateStat(string name) {
    StatsItem stat = Object.Instantiate(StatPrefab);
    // SetParent keeps the world transform by default, so the scale is reset to one right after.
    stat.transform.SetParent(transform);
    stat.transform.localScale = Vector3.one;
    stat.SetName(name);
    return stat;
  }

  /// <summary>
  /// Each guard returns silently. Because Start hooks every relevant update event, a later event
  /// retries until all data is present.
  /// </summary>
  private void Refresh() {
    if (!LocalTeamLoader.Instance.BasePlayersAvailable) {
      return;
    }
    if (!RemoteTeamLoader.Instance.BasePlayersAvailable) {
      return;
    }
    if (MatchGlobals.Instance != null) {
      if (!LocalTeamLoader.Instance.MatchTeamAvailable) {
        return;
      }
      if (!RemoteTeamLoader.Instance.MatchTeamAvailable) {
        return;
      }
    } else {
      if (!LocalTeamLoader.Instance.UserTeamsAvailable) {
        return;
      }
      if (!RemoteTeamLoader.Instance.UserTeamsAvailable) {
        return;
      }
    }

    Team teamA = LocalTeamLoader.Instance.Team;
    Team teamB = RemoteTeamLoader.Instance.Team;

    if (teamA == null) {
      return;
    }
    if (teamB == null) {
      return;
    }
    if (!InitStatUIs()) {
      return;
    }

    // Ratings are floored, so a rating of 72.9 shows as 72.
    attack.SetValues(Mathf.FloorToInt(teamA.calcAttackingDisplayRating()), Mathf.FloorToInt(teamB.calcAttackingDisplayRating()));
    defence.SetValues(Mathf.FloorToInt(teamA.calcDefendingDisplayRating()), Mathf.FloorToInt(teamB.calcDefendingDisplayRating()));
    physical.SetValues(Mathf.FloorToInt(teamA.calcPhysicalDisplayRating()), Mathf.FloorToInt(teamB.calcPhysicalDisplayRating()));
    skill.SetValues(Mathf.FloorToInt(teamA.calcMentalDisplayRating()), Mathf.FloorToInt(teamB.calcMentalDisplayRating()));
  }

}
