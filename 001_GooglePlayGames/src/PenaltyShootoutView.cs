/*
 * Shows one team's shootout shots in a fixed row of indicator slots that scrolls as rounds pass,
 * and counts that team's goals. It tracks shots taken by this team and by the opponent from the
 * shot-ended event. The window is positioned from the smaller count, one round further ahead while
 * a shot is in progress. The goal count is pushed into the team on every redraw.
 */
using privivan.MatchSupport;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PenaltyShootoutView : MonoBehaviour {
  public Team.Types TeamType;
  public UIText GoalCountText;
  public List<PenaltyShootoutGoalIndicator> PenaltyShootoutGoalIndicators;

  private Team team;
  private int shotsTaken;
  private int opponentShotsTaken;

  void Start() {
    team = Team.Get(TeamType);
    // The cast picks the List<bool> overload, since a bare null fits both. This clears every slot
    // to not taken, numbers the slots from 1 and sets the goal count to 0.
    Show((List<bool>)null, PenaltyShootoutGoalIndicators.Count);

    if(ManualSingleton<MatchEvents>.Exists) {
      ManualSingleton<MatchEvents>.Instance.OnPenaltyShootOutActionStarted += OnPenaltyShootOutActionStarted;
      ManualSingleton<MatchEvents>.Instance.OnPenaltyShootOutActionEnded += OnPenaltyShootOutActionEnded;
    }
  }

  private bool IsTeamTaking(PenaltyShootoutAction action) {
    // The home side matches HOME_TEAM actions; any other team matches AWAY_TEAM.
    if(team == ManualSingleton<MatchGlobals>.Instance.HomeTeam) {
      if(action.teamTaking == MatchSettings.HOME_TEAM)
        return true;
    } else if(action.teamTaking == MatchSettings.AWAY_TEAM) {
      return true;
    }

    return false;
  }

  private void OnPenaltyShootOutActionStarted(ActionEventShootout aes, PenaltyShootoutAction psa, ActionEvent ae) {
    // One past the completed rounds, so the round being taken has a visible slot.
    int showToIndex = Mathf.Min(opponentShotsTaken, shotsTaken) + 1;
    Show(aes, showToIndex);
  }

  private void OnPenaltyShootOutActionEnded(ActionEventShootout aes, PenaltyShootoutAction psa) {
    if(IsTeamTaking(psa))
      shotsTaken++;
    else
      opponentShotsTaken++;

    int showToIndex = Mathf.Min(opponentShotsTaken, shotsTaken);
    Show(aes, showToIndex);
  }

  private void Show(ActionEventShootout shootout, int showToIndex) {
    if(team == ManualSingleton<MatchGlobals>.Instance.HomeTeam) {
      Show(shootout.homeRecord, showToIndex);
    } else {
      Show(shootout.awayRecord, showToIndex);
    }
  }

  private void Show(List<bool> results, int showToIndex) {
    // With 5 slots and showToIndex 7, start is 2, so the slots show shots 3 to 7 and the first two
    // shots only feed the goal count.
    int start = showToIndex - PenaltyShootoutGoalIndicators.Count;
    if(start < 0)
      start = 0;

    // Shots scrolled out of the slots still count.
    int hits = results == null ? 0 : results.Take(start).Count(r => r);
    for(int i = 0; i < PenaltyShootoutGoalIndicators.Count; i++) {
      int ri = i + start;

      PenaltyShootoutGoalIndicators[i].SetIndex(ri);
      PenaltyShootoutGoalIndicator.States gs = PenaltyShootoutGoalIndicator.States.NotTaken;
      // A slot shows a result only for shots this team has taken that also appear in the record.
      // Shots past the last slot are neither shown nor counted.
      if(ri < shotsTaken && results != null && ri < results.Count) {
        if(results[ri]) {
          gs = PenaltyShootoutGoalIndicator.States.Hit;
          hits++;
        } else {
          gs = PenaltyShootoutGoalIndicator.States.Miss;
        }
      }
      PenaltyShootoutGoalIndicators[i].SetState(gs);
    }

    // The count is written back as the team's shootout goals, which MatchWinLose reads.
    GoalCountText.text = hits.ToString();
    if(team != null)
      team.penaltyShootoutGoals = hits;
  }
}
