/*
 * Wraps each substitute row as a clickable button and re-raises that row's substitute selection as
 * this table's OnSubstituteSelected event. Rows are filled from the players list by their row
 * index.
 */
using System;


public class DropdownSubstitutesTable : PlayersTable {

  public event Action<Player> OnSubstituteSelected;


  protected override void OnItemInstantiated(PlayersTableRow item) {
    item.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(item.OnClick);
    ((SubstitutesTableRow)item).OnSubstituteSelected += OnSubstituteSelectedPassthrough;
  }


  protected override void FillCell(PlayersTableRow row, int rowIndex) {
    row.GetComponent<SubstitutesTableRow>().SetPlayer(players[rowIndex]);
  }


  private void OnSubstituteSelectedPassthrough(Player player) {
    if (OnSubstituteSelected != null) OnSubstituteSelected(player);
  }
}
