/*
 * For the team chosen by TeamType, reads the star level and display rating of its match team. It
 * does so at Start when the match team is ready, and again on every OnMatchTeamUpdated.
 */
using privivan.MatchSupport;
using UnityEngine;
using UnityEngine.UI;

public class MatchTeamQuality : MonoBehaviour 
{
	public Team.Types TeamType;
	public Image[] Images;

	void Start()
	{
		var teamLoader = Team.GetLoader(TeamType);
		if(teamLoader.MatchTeamAvailable)
			Refresh();

		teamLoader.OnMatchTeamUpdated += Refresh;
	}

	void Refresh()
	{
		var team = Team.Get(TeamType);
		MatchPlayer.PlayerStarLevel starLevel = team.MatchTeam.calcTeamStarLevel();
		float teamRating = team.MatchTeam.calcDisplayRating();
	}
}
