/*
 * Writes the team user's name into the attached UIText. It does this at start if the user is
 * already available, and again on each user-teams update.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UIText))]
public class TeamUsername : MonoBehaviour
{
    private UIText uiText;

    public Team.Types TeamType = Team.Types.Selected;
    public int MaxUserNameLength = 22;

    private void Start()
    {
        uiText = GetComponent<UIText>();

        var team = Team.GetLoader(TeamType);
        team.OnUserTeamsUpdated += Refresh;
        if (team.UserAvailable)
            Refresh();
    }

    private void Refresh()
    {
        uiText.text = Team.Get(TeamType).User.userName;
    }
}
