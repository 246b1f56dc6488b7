/*
 * Shows the local team's name, badge, manager avatar and username in a header, and redraws it
 * whenever the local team loader reports a user or team change.
 */
using UnityEngine;
using privivan.gameLobbyLib;

public class SplashTeamHeader : MonoBehaviour {

    public UIText teamName;
    public UIText managerName;

    public Avatar avatar;
    public TeamBadge badge;

    void Start() {
        LocalTeamLoader.Instance.OnUserUpdated += OnTeamUpdated;
        LocalTeamLoader.Instance.OnUserTeamsUpdated += OnTeamUpdated;

        OnTeamUpdated();
    }

    void OnTeamUpdated() {
        // Nothing is drawn until the loader holds a team, and each later user or team event tries
        // again.
        if(LocalTeamLoader.Instance.Team != null) {
            avatar.Show(GameGlobals.Instance.LocalUser);
            badge.Show(LocalTeamLoader.Instance.Team.ActiveUserTeam);
            teamName.text = LocalTeamLoader.Instance.Team.GetTeamName();
            managerName.text = GameGlobals.Instance.LocalUsername;
        }
    }
}
