/*
 * Shows the goal count for the team chosen by TeamType. It refreshes once setup arrives and on
 * every stats change, and skips while the team or its stats are missing.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class MatchTeamScore : MonoBehaviour 
{
	/// <summary>
	/// Keeps inspector values that were saved under the field name Team.
	/// </summary>
	[FormerlySerializedAs("Team")]
	public Team.Types TeamType;

	void Start()
	{
		if(MatchGlobals.Instance.TeamsAvailable)
			Refresh();
		else
			MatchGlobals.Instance.OnSetupReceived += Refresh;

		MatchGlobals.Instance.OnStatsChanged += Refresh;
	}

	void Refresh()
	{
		Team team = Team.Get(TeamType);
		if(team == null)
			return;

		if(team.MatchTeam.teamStats == null)
			return;

		UIText.SetText(this, team.MatchTeam.teamStats.goals.ToString());
	}
}
