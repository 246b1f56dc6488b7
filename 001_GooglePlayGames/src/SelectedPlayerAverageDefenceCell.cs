using UnityEngine;

/// <summary>
/// Selected player average defence cell.
/// </summary>
public class SelectedPlayerAverageDefenceCell : SelectedPlayerTextCell
{
	/// <summary>
	/// テキストを取得します。
	/// </summary>
	/// <returns>テキスト</returns>
	public override string GetText()
	{
		// Floored for display; unlike the attack, physical and skill ratings, this one takes no
		// user player.
		return Mathf.FloorToInt( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.BasePlayer.calcDefendingDisplayRating() ).ToString();
	}
}
