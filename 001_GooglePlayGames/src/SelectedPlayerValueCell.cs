/*
 * Shows the selected player's value text from SquadPlayerValueCell.GetText.
 */
using UnityEngine;

public class SelectedPlayerValueCell : SelectedPlayerTextCell
{
	public override string GetText()
	{
		return SquadPlayerValueCell.GetText(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer);
	}
}
