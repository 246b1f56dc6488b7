/*
 * Tints the required Graphic with the active user team's second colour at Start and on every
 * user-teams update from SelectedGlobals. It leaves the colour unchanged while no active user team
 * is available.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
[DisallowMultipleComponent]
public class SelectedTeamSecondaryColor : MonoBehaviour
{
	private Graphic graphic;

	private void Start()
	{
		graphic = GetComponent<Graphic>();


		((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).OnUserTeamsUpdated += new System.Action(Refresh);

		Refresh();
	}

	private void Refresh()
	{
        if (((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).ActiveUserTeamAvailable)
        {
            graphic.color = ManualSingleton<SelectedGlobals>.Instance.Team.ActiveUserTeam.secondColour.ToUnityColor();
        }
	}
}
