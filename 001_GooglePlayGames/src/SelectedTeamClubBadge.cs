/*
 * Start subscribes to user-team updates from SelectedGlobals, refreshing at once if user teams are
 * already available. A click opens the selected-team dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedTeamClubBadge : MonoBehaviour
{
	private void Start()
	{
		if (((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).UserTeamsAvailable)
		{
			Refresh();
		}
		
		((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).OnUserTeamsUpdated += new System.Action(Refresh);
	}

	private void Refresh()
	{
	}

	public void OnClick()
	{
		((SelectedTeamDialog)ManualSingleton<SelectedTeamDialog>.Instance).Show();
	}

}
