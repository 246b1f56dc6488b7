/*
 * Clicking selects the loaded remote team globally and shows the selected-team dialog; Refresh
 * runs at start when user teams are loaded and on each update.
 */
using UnityEngine;

public class RemoteTeamClubBadge : MonoBehaviour {

    void Start()
    {
        if (ManualSingleton<RemoteTeamLoader>.Instance.UserTeamsAvailable)
        {
            Refresh();
        }
        ManualSingleton<RemoteTeamLoader>.Instance.OnUserTeamsUpdated += Refresh;
    }

    void Refresh()
    {

    }

    public void OnClick()
    {
        ManualSingleton<SelectedGlobals>.Instance.SelectTeam(ManualSingleton<RemoteTeamLoader>.Instance.Team);
        ManualSingleton<SelectedTeamDialog>.Instance.Show();
    }
}
