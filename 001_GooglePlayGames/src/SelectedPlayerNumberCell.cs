using UnityEngine;

/// <summary>
/// Selected player number cell.
/// </summary>
public class SelectedPlayerNumberCell : SelectedPlayerTextCell
{
	/// <summary>
	/// ユーザープレイヤーを要するかどうかです。
	/// </summary>
	/// <value><c>true</c> if require user player; otherwise, <c>false</c>.</value>
	protected override bool RequireUserPlayer { get { return true; } }

	/// <summary>
	/// テキストを取得します。
	/// </summary>
	/// <returns>テキスト</returns>
	public override string GetText()
	{
		return SquadPlayerNumberCell.GetText( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer );
	}
}
