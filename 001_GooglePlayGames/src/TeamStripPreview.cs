/*
 * Draws a strip preview in the chosen team's active kit, falling back to the local team's kit, and
 * places the selected player on it. It redraws on loader updates and, while enabled, whenever a
 * player is selected.
 */
using UnityEngine;

public class TeamStripPreview : MonoBehaviour {

    public TeamStrip TeamStrip;

    public Team.Types TeamType = Team.Types.Selected;

    void Start() {
        var loader = Team.GetLoader( TeamType);

        // With no loader, only player selection triggers a redraw.
        if (loader == null)
            return;

        loader.OnUserUpdated += Refresh;
        loader.OnUserTeamsUpdated += Refresh;
        loader.OnBasePlayersUpdated += Refresh;
        loader.OnMatchTeamUpdated += Refresh;
    }

    protected virtual void OnEnable() {
        SelectedGlobals.Instance.OnPlayerSelected += Refresh;

        if (SelectedGlobals.Instance.SelectedPlayer != null)
            Refresh();
    }

    protected virtual void OnDisable() {
        // The null check covers OnDisable running after the SelectedGlobals instance is gone.
        if (SelectedGlobals.Instance != null)
            SelectedGlobals.Instance.OnPlayerSelected -= Refresh;
    }

    void Refresh() {
        var team = Team.Get(TeamType);

        if (team == null)
            return;

        var userTeam = team.ActiveUserTeam;

        // If neither the chosen team nor the local team has an active kit, nothing is drawn.
        if(!team.ActiveUserTeamAvailable) {
            if (!LocalTeamLoader.Instance.Team.ActiveUserTeamAvailable)
                return;

            userTeam = LocalTeamLoader.Instance.Team.ActiveUserTeam;
        }

        TeamStrip.Show(userTeam, true);
        TeamStrip.SetColors(userTeam, true);

        TeamStrip.SetPlayer(SelectedGlobals.Instance.SelectedPlayer);

    }
}
