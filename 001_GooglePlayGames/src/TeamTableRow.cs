/*
 * Shows one label/value pair of the team table. For the manager row only, a click opens that
 * manager's user dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using Generic = System.Collections.Generic;

using privivan;
using privivan.gameLobbyLib;


public class TeamTableRow : Tacticsoft.TableViewCell {

  public UIText UIName;

  [SerializeField]
  private new Text Name;

  public UIText UIValue;

  [SerializeField]
  private new Text Value;

  public Image Background;

  private TeamTable.Rows rowType;
  private Team selectedTeam;

  public void SetData(Team team, TeamTable.Rows row) {
    selectedTeam = team;
    rowType = row;

    UIName.text = GetItemName(row).ToUpper();
    UIValue.text = GetItemValue(team, row);


    // Rows are shaded in pairs: rows 0 and 1 give idx 0 (background on), rows 2 and 3 give idx 1
    // (off), and rows 4 and 5 give idx 2 (on).
    int idx = (int)row / 2; // two columns, so group rows in two
    bool isEven = (idx % 2 == 0);

    Background.enabled = isEven;
  }

  private string GetItemName(TeamTable.Rows row) {
    return Language.GetEnum(row);
  }

  private string GetItemValue(Team team, TeamTable.Rows row) {
    switch (row) {
      case TeamTable.Rows.Manager:
        return team.User.userName;
      case TeamTable.Rows.Location:
        return team.User.soomla_Location;
      case TeamTable.Rows.CompetitionsWon:
        // Competitions, awards, star player and formation have no data source here and show a
        // dash.
        return "-";
      case TeamTable.Rows.AwardsWon:
        return "-";
      case TeamTable.Rows.StarPlayer:
        return "-";
      case TeamTable.Rows.FavouriteFormation:
        return "-";
    }

    // Reached only for values outside the six listed rows, such as COUNT.
    return Language.Get("NOT_APPLICABLE");
  }

  public void OnClick() {
    // Manager button pressed
    if (rowType != TeamTable.Rows.Manager) return;
    // The team stored by SetData is handed to the user dialog, so OnClick relies on SetData having
    // run first.
    ManualSingleton<SelectedTeamDialog>.Instance.Hide();
    ManualSingleton<SelectedUserDialog>.Instance.Show(selectedTeam, false);
  }
}
