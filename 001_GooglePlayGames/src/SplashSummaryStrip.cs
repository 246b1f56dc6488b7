using UnityEngine;

public class SplashSummaryStrip : MonoBehaviour
{
	public TeamStrip teamStrip;

	// Use this for initialization
	void Start ()
	{
		// Subscribing before the first manual call means a team that arrives later still refreshes
		// the strip.
		ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated += OnTeamUpdated;
		OnTeamUpdated();
	}

	// called when the user can potentially have new teams
	void OnTeamUpdated()
	{
		// only when we have data do we show it
		if(!ManualSingleton<LocalTeamLoader>.Instance.ActiveUserTeamAvailable)
			return;

		// Show and SetColors both use the same active team.
		teamStrip.Show(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam, true);
		teamStrip.SetColors(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam, true, null, 1f);
	}
}
