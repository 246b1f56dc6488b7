/*
 * Puts the remote team's name into a text field at start when an active user team exists, and
 * again on every user-team update.
 */
using UnityEngine;

public class RemoteTeamName : MonoBehaviour {

    public UIText UIText;

    void Start()
    {
        if (ManualSingleton<RemoteTeamLoader>.Instance.ActiveUserTeamAvailable)
        {
            Refresh();
        }
        ManualSingleton<RemoteTeamLoader>.Instance.OnUserTeamsUpdated += Refresh;
    }

    void Refresh()
    {
        this.UIText.text = ManualSingleton<RemoteTeamLoader>.Instance.Team.GetTeamName();
    }
}
