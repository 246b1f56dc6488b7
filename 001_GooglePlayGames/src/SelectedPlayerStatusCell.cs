/*
 * Keeps the inherited status cell bound to the selected player. While enabled it follows selection
 * changes, and it shows an already selected player at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedPlayerStatusCell : SquadPlayerStatusCell
{
    protected virtual void OnEnable()
    {
        ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected += SetPlayer;
        if (ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer != null)
            SetPlayer();
    }

    protected virtual void OnDisable()
    {
        if (ManualSingleton<SelectedGlobals>.Exists)
        {
            ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected -= SetPlayer;
        }
    }

	private void SetPlayer()
	{

        SetPlayer(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer);
	}
}
