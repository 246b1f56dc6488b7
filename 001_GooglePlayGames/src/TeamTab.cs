/*
 * Shows this tab's unselected overlay whenever the selected team is not this tab's team. The check
 * runs again each time the selected team's loader reports updated user teams.
 */
using UnityEngine;
using UnityEngine.UI;

using privivan;
using privivan.gameLobbyLib;

public class TeamTab : MonoBehaviour {

  public Image unselected;

  public Team.Types ThisTeam = Team.Types.Selected;
  public Team.Types SwitchTo = Team.Types.Selected;

  // ------------------------- Private Methods ------------------------

  void Start() {
    ITeamLoader loader = Team.GetLoader(Team.Types.Selected);
    loader.OnUserTeamsUpdated += Refresh;
    Refresh();
  }

  void Refresh() {
    bool selected = (Team.Get(Team.Types.Selected) == Team.Get(ThisTeam));
    unselected.gameObject.SetActive(!selected);
  }
}
