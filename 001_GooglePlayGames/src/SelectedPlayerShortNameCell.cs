/*
 * Shows the selected player's short name from SquadPlayerShortNameCell.GetText.
 */
using UnityEngine;

public class SelectedPlayerShortNameCell : SelectedPlayerTextCell
{
	public override string GetText()
	{
		return SquadPlayerShortNameCell.GetText(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer);
    }
}
