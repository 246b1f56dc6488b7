/*
 * Shows the selected player's physical display rating rounded down to a whole number, so 73.9
 * becomes "73".
 */
using UnityEngine;

/// <summary>
/// Average physical cell.
/// </summary>
public class SelectedPlayerAveragePhysicalCell : SelectedPlayerTextCell
{
	public override string GetText()
	{
		return Mathf.FloorToInt( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.BasePlayer.calcPhysicalDisplayRating( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayer ) ).ToString();
	}
}
