using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Selected player name cell.
/// </summary>
public class SelectedPlayerLastNameCell : SelectedPlayerTextCell
{
	/// <summary>
	/// テキストを取得します。
	/// </summary>
	/// <returns>テキスト</returns>
	public override string GetText()
	{
		// Upper-cased to match the long name; has no null check on the selected player.
		return ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.BasePlayer.lastName.ToUpper();
	}
}
