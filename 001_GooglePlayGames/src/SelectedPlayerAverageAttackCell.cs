using UnityEngine;

/// <summary>
/// Selected player average attack cell.
/// </summary>
public class SelectedPlayerAverageAttackCell : SelectedPlayerTextCell
{
	/// <summary>
	/// テキストを取得します。
	/// </summary>
	/// <returns>テキスト</returns>
	public override string GetText()
	{
		// The rating is floored for display, so 67.9 shows as 67.
		return Mathf.FloorToInt( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.BasePlayer.calcAttackingDisplayRating( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayer ) ).ToString();
	}
}
