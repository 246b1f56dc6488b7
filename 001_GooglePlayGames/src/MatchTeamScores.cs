/*
 * Writes the score as local goals, a colon and remote goals, for example "2:1". It refreshes once
 * setup arrives and on every stats change. Nothing is written until both loaders have a match team
 * with stats.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class MatchTeamScores : MonoBehaviour
{
	private void Start()
	{
		if(MatchGlobals.Instance.TeamsAvailable)
			Refresh();
		else
			MatchGlobals.Instance.OnSetupReceived += Refresh;

		MatchGlobals.Instance.OnStatsChanged += Refresh;
	}

	private void Refresh()
	{
		// Each check guards the chained access below, which needs both teams and both stat sets.
		if(!LocalTeamLoader.Instance.MatchTeamAvailable)
			return;

		if(!RemoteTeamLoader.Instance.MatchTeamAvailable)
			return;

		if(LocalTeamLoader.Instance.Team.MatchTeam.teamStats == null)
			return;

		if(RemoteTeamLoader.Instance.Team.MatchTeam.teamStats == null)
			return;

		UIText.SetText(this, LocalTeamLoader.Instance.Team.MatchTeam.teamStats.goals + ":" + RemoteTeamLoader.Instance.Team.MatchTeam.teamStats.goals);
	}
}
