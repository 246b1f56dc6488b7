/*
 * Writes the selected team's name into UIText at Start if an active user team is available, and
 * again on every user-teams update from SelectedGlobals.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedTeamName : MonoBehaviour
{
	public UIText UIText;

	private void Start()
	{
		if (((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).ActiveUserTeamAvailable)
		{
			Refresh();
		}
		
		((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).OnUserTeamsUpdated += new System.Action(Refresh);
	}

	private void Refresh()
	{
        UIText.text = ((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).Team.GetTeamName();
	}
}
