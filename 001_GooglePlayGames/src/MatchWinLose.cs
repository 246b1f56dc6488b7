/*
 * Picks win, lose or draw once the post-match outcome is ready, plays the matching sound and
 * writes the localized title into this object's text.
 */
using UnityEngine;

public class MatchWinLose : MonoBehaviour {
  void Start() {
    UIText.SetText(this, string.Empty);
    PostMatchNavigation.OnOutcomeReady(OnOutcomeReady);
  }

  void OnDestroy() {
    // Unsubscribes from onOutcomeSafe on destroy so the outcome callback does not run for a
    // destroyed label.
    PostMatchNavigation.onOutcomeSafe -= OnOutcomeReady;
  }

  private void OnOutcomeReady() {
    // The label stays empty unless both teams have match data.
    if(ManualSingleton<LocalTeamLoader>.Instance.MatchTeamAvailable == false)
      return;

    if(ManualSingleton<RemoteTeamLoader>.Instance.MatchTeamAvailable == false)
      return;

    string outcome;
    int localGoals  = ManualSingleton<LocalTeamLoader>.Instance.Team.MatchTeam.teamStats.goals;
    int remoteGoals = ManualSingleton<RemoteTeamLoader>.Instance.Team.MatchTeam.teamStats.goals;

    // A shootout result replaces the scoreline, so 2-2 with a 4-3 shootout yields a win. If both
    // shootout counts are 0, the match goals decide.
    if(ManualSingleton<LocalTeamLoader>.Instance.Team.penaltyShootoutGoals > 0 || ManualSingleton<RemoteTeamLoader>.Instance.Team.penaltyShootoutGoals > 0) {
      localGoals  = ManualSingleton<LocalTeamLoader>.Instance.Team.penaltyShootoutGoals;
      remoteGoals = ManualSingleton<RemoteTeamLoader>.Instance.Team.penaltyShootoutGoals;
    }

    int compare = 0;

    // Against a disconnected opponent, MatchEvents decides the result instead of the score.
    if(ManualSingleton<MatchServerConnection>.Instance != null && ManualSingleton<MatchServerConnection>.Instance.OpponentDisconnected)
      compare = ManualSingleton<MatchEvents>.Instance.LocalWinStatus();
    else if(localGoals > remoteGoals)
      compare = 1;
    else if(remoteGoals > localGoals)
      compare = -1;

    // Any compare value other than 1 or -1 is treated as a draw.
    if(compare == 1) {
      AutoSingleton<AudioManager>.Instance.PlayEffect(ManualSingleton<MatchAudioClips>.Instance.GameWon);
      outcome = Language.Get("TITLE_WIN");

    } else if(compare == -1) {
      AutoSingleton<AudioManager>.Instance.PlayEffect(ManualSingleton<MatchAudioClips>.Instance.GameLost);
      outcome = Language.Get("TITLE_LOSE");
    } else {
      AutoSingleton<AudioManager>.Instance.PlayEffect(ManualSingleton<MatchAudioClips>.Instance.Crowd);
      outcome = Language.Get("TITLE_DRAW");
    }

    UIText.SetText(this, outcome);
  }
}
