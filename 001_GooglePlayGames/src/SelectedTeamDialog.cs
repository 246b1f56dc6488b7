/*
 * Dialog for the selected team. Before showing, it turns the showIfUserTeam objects on only when
 * the selected team belongs to the local user. It can open the team logo editor when the scene
 * navigation is a LobbyNavigation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectedTeamDialog : Dialog<SelectedTeamDialog>
{
    public GameObject[] showIfUserTeam;

	protected override DialogDisplayStyles DisplayStyle { get { return DialogDisplayStyles.ShowHeader; } }


    protected override bool BeforeShow()
	{
        if(ManualSingleton<SelectedGlobals>.Instance.Team != null)
        {
            bool showButton = ManualSingleton<SelectedGlobals>.Instance.Team.User == ManualSingleton<GameGlobals>.Instance.LocalUser;

            foreach(GameObject go in showIfUserTeam)
            {
                go.SetActive(showButton);
            }
        }

		// Returns true exactly when no team is selected; in that case the objects keep their
		// previous active state.
		return ManualSingleton<SelectedGlobals>.Instance.Team == null;
	}

	public void ShowLogoEditor()
	{
		LobbyNavigation lobbyNavigation = ManualSingleton<SceneNavigation>.Instance as LobbyNavigation;

		if(lobbyNavigation) {
			lobbyNavigation.ShowTeamLogoEditor();
		}
	}
}
