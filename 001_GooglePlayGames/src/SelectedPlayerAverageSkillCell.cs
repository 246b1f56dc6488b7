using UnityEngine;

/// <summary>
/// Selected player average skill cell.
/// </summary>
public class SelectedPlayerAverageSkillCell : SelectedPlayerTextCell
{
	/// <summary>
	/// テキストを取得します。
	/// </summary>
	/// <returns>テキスト</returns>
	public override string GetText()
	{
		// The rating is floored before display, so 72.6 shows as 72.
		return Mathf.FloorToInt( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.BasePlayer.calcSkillDisplayRating( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.UserPlayer ) ).ToString();
	}
}
