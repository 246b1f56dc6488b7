/*
 * Reads the match team held by RemoteTeamLoader, computing its star level and display rating at
 * start if a team is already available and again on each OnMatchTeamUpdated event.
 */
using UnityEngine;
using privivan.MatchSupport;
using UnityEngine.UI;

public class ChallengerSquadQuality : MonoBehaviour {

	public Image[] Images;

	void Start () 
	{
			if ( ManualSingleton<RemoteTeamLoader>.Instance.MatchTeamAvailable )
                Refresh();	

			ManualSingleton<RemoteTeamLoader>.Instance.OnMatchTeamUpdated += Refresh;
	}

	void Refresh() 
	{
			MatchPlayer.PlayerStarLevel quality = ManualSingleton<RemoteTeamLoader>.Instance.Team.MatchTeam.calcTeamStarLevel();
			float rating = ManualSingleton<RemoteTeamLoader>.Instance.Team.MatchTeam.calcDisplayRating();
	}

}
