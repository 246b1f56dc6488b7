/*
 * Shows the name of the team chosen by TeamType in the required UIText, refreshing on user or
 * match team updates and once at start if a team is already loaded.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UIText))]
public class TeamName : MonoBehaviour
{
    public Team.Types TeamType;
    private UIText uiText;

    void Start ()
    {
        uiText = GetComponent<UIText>();

        ITeamLoader teamLoader = Team.GetLoader(TeamType);
        teamLoader.OnUserTeamsUpdated += Refresh;
        teamLoader.OnMatchTeamUpdated += Refresh;
        if (teamLoader.Team != null)
        {
            Refresh();
        }
    }

    private void Refresh ()
    {
        uiText.text = Team.Get(TeamType).GetTeamName();
    }
}
