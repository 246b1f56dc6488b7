using UnityEngine;

/// <summary>
/// The manager profile of a team's user. The profile views inside show the selected team, so they
/// fill in as the team loads.
/// </summary>
public class SelectedUserDialog : Dialog<SelectedUserDialog>
{
	public TeamUserProfile UserProfile;
	public TeamProfile TeamProfile;
	public GameObject ShowTeamButton;

	Team team;
	bool showTeamButton = true;

	protected override DialogDisplayStyles DisplayStyle { get { return DialogDisplayStyles.ShowHeader; } }

	/// <summary>
	/// showTeamButton offers the team's own dialog; it is off when coming from that dialog.
	/// </summary>
	public void Show(Team team, bool showTeamButton = true)
	{
		this.team = team;
		this.showTeamButton = showTeamButton;
		Show();
	}

	/// <summary>
	/// Show() alone opens the profile of the selected team's manager, or the local one.
	/// </summary>
	protected override bool BeforeShow()
	{
		if (team != null)
		{
			ManualSingleton<SelectedGlobals>.Instance.SelectTeam(team);
			// The team history inside compares the local team with the remote one.
			ManualSingleton<RemoteTeamLoader>.Instance.SelectTeam(team);
			team = null;
		}
		else if (ManualSingleton<SelectedGlobals>.Instance.Team == null)
		{
			ManualSingleton<SelectedGlobals>.Instance.SelectTeam(Team.Get(Team.Types.Local));
		}
		ShowTeamButton.SetActive(showTeamButton);
		return false;
	}

	public void ShowTeam()
	{
		// Hide goes back to the screen below, which selects the local team again.
		Team shown = ManualSingleton<SelectedGlobals>.Instance.Team;
		Hide();
		ManualSingleton<SelectedGlobals>.Instance.SelectTeam(shown);
		ManualSingleton<SelectedTeamDialog>.Instance.Show();
	}
}
