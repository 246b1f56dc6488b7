/*
 * Shows the selected player's role text from SquadPlayerRoleCell.GetText.
 */
using UnityEngine;

public class SelectedPlayerRoleCell : SelectedPlayerTextCell
{
	public override string GetText()
	{
		return SquadPlayerRoleCell.GetText(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer);
	}
}
