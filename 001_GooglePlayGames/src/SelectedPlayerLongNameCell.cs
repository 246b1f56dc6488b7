using UnityEngine;

/// <summary>
/// Selected player long name cell.
/// </summary>
public class SelectedPlayerLongNameCell : SelectedPlayerTextCell
{
	/// <summary>
	/// テキストを取得します。
	/// </summary>
	/// <returns>テキスト</returns>
	public override string GetText()
	{
		// With nothing selected the cell shows empty text rather than failing.
		if ( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer == null )
		{
			return string.Empty;
		}
		return SquadPlayerLongNameCell.GetText( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer ).ToUpper();
	}
}
