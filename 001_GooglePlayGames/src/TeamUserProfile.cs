/*
 * Shows a team user's name, avatar and rank. When refreshOnUserChange is set, it refreshes on user
 * and user-team updates while enabled. Refresh waits until the team, its user and its active user
 * team are all available, and skips any display part that is not assigned. Clicking opens the
 * selected-user dialog for that team.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamUserProfile : MonoBehaviour
{
    public UIText UIUsername;
    public Avatar Avatar;
    public TeamRank Rank;
    public Team.Types TeamType = Team.Types.Selected;
    public int MaxUserNameLength = 22;

    public bool refreshOnUserChange = true;

    private void OnEnable()
    {
        if (refreshOnUserChange)
        {
            ITeamLoader team = Team.GetLoader(TeamType);
            team.OnUserUpdated += Refresh;
            team.OnUserTeamsUpdated += Refresh;
        }
        this.Refresh();
    }

    private void OnDisable()
    {
        if (refreshOnUserChange)
        {
            ITeamLoader team = Team.GetLoader(TeamType);
            // The loader may be null at disable time, so unsubscribing is guarded.
            if(team != null)
            {
                team.OnUserUpdated -= Refresh;
                team.OnUserTeamsUpdated -= Refresh;
            }
        }
    }

    void Refresh()
    {
        var team = Team.Get(TeamType);
        if (team == null)
            return;

        if (!team.UserAvailable)
            return;

        if (!team.ActiveUserTeamAvailable)
            return;

        if (UIUsername != null)
        {
            UIUsername.text = team.User.userName;
        }

        if (this.Avatar != null)
            this.Avatar.Show(team.User);

        if(Rank != null)
        {
            Rank.Show(team.User);
        }
    }

    public void OnClick()
    {
        ManualSingleton<SelectedUserDialog>.Instance.Show(Team.Get(TeamType));
    }
}
