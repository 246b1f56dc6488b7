/*
 * Feeds the base percentage cell's quality, star count, star level and legend values from the
 * currently selected player. Each value is delegated to SquadPlayerQualityCell's static helpers.
 * While enabled, the cell refreshes on every player-selected event, and if a player is already
 * selected it refreshes immediately.
 */
using UnityEngine;
using privivan.MatchSupport;

/// <summary>
/// Selected player quality cell.
/// </summary>
public class SelectedPlayerQualityCell : SquadPlayerPercentageCell
{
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
		if ( ManualSingleton<SelectedGlobals>.Exists )
		{
			ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected -= Refresh;
		}
	}

	/// <summary>
	/// Each getter reads SelectedPlayer at call time, so a value asked for after a selection change
	/// reflects the new player.
	/// </summary>
	protected override float GetPercentage()
	{
		return SquadPlayerQualityCell.GetPercentage( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer );
	}

	protected override float GetStarCount()
	{
		return SquadPlayerQualityCell.GetStarCount( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer );
	}

	protected override MatchPlayer.PlayerStarLevel GetStarLevel()
	{
		return SquadPlayerQualityCell.GetStarLevel( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer );
	}

	protected override bool IsLegend()
	{
		return SquadPlayerQualityCell.IsLegend( ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer );
	}
}
