/*
 * Shows the selected player's flag sprite. It subscribes to the player-selected event while
 * enabled and refreshes on each selection, and if a player is already selected it refreshes at
 * once. When no sprite loads, the player's ISO code is shown as text instead.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Selected player nationality cell.
/// </summary>
public class SelectedPlayerNationalityCell : SquadPlayerStatCell
{
	public Image Image;
	public UIText UIText;

	[SerializeField]
	private Text	Text;
	protected virtual void OnEnable()
	{
		ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected += Refresh;
		if ( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer != null )
		{
			Refresh();
		}
	}

	protected virtual void OnDisable()
	{
		// Checks Exists first, so unsubscribing is skipped when the singleton is no longer there.
		if ( ManualSingleton<SelectedGlobals>.Exists )
		{
			ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected -= Refresh;
		}
	}

	public override void Refresh()
	{
		SquadPlayerNationalityCell.LoadSprite( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer , Image );
		if ( this.UIText != null )
		{
			// The text is emptied when a sprite was found and otherwise shows the iso2 code, so
			// exactly one of flag or code is visible.
			this.UIText.text = Image.sprite != null ? string.Empty : ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer.BasePlayer.iso2;
		}
	}
}
