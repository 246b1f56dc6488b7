/*
 * Shows a team's name, badge, quality and rank for the active user team or, when UserTeamIndex is
 * set, for one team slot; an index past the last team becomes an add-team slot. It refreshes
 * whenever the team loader reports user, team or player changes, and it subscribes again after
 * scene loads. A click on an empty slot opens the beta dialog; otherwise it selects the team and
 * opens its dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using privivan.gameLobbyLib;

public class TeamProfile : MonoBehaviour
{
	public UIText UITeamName;
	public TeamBadge TeamBadge;
	public TeamQuality TeamQuality;
	public TeamRank TeamRank;

	public Team.Types TeamType = Team.Types.Selected;
	public int UserTeamIndex = -1;

	public bool allowRefresh = true;

	void Awake()
	{
		// Components disabled in the scene neither subscribe nor draw.
		if (enabled)
		{
			ApplicationEvents.Instance.LevelWasLoaded += LevelWasLoaded;

			RegisterEvents();
			Refresh();
		}
	}

	void Start()
	{
	}

	private void LevelWasLoaded(int level)
	{
		// Waiting scenes are skipped; any other loaded scene subscribes to the loader again.
		if (Scenes.IsWaiting(level)) return;

		RegisterEvents();
	}

	private void RegisterEvents()
	{
		ITeamLoader loader = Team.GetLoader(TeamType);

		if (loader == null)
		{
			return;
		}

		loader.OnUserUpdated += Refresh;
		loader.OnUserTeamsUpdated += Refresh;
		loader.OnBasePlayersUpdated += Refresh;
		loader.OnUserPlayersUpdated += Refresh;
		loader.OnMatchTeamUpdated += Refresh;
	}

	public void Refresh()
	{
		if (!allowRefresh) return;

		Team team = Team.Get(TeamType);

		if (team == null) return;
		if (ManualSingleton<MatchGlobals>.Exists && !team.MatchTeamAvailable) return;
		if (!team.UserTeamsAvailable) return;

		// With index -1 this never holds; an index of 3 with three teams shows the add-team
		// placeholder.
		if (UserTeamIndex >= team.UserTeams.Count)
		{
			if (UITeamName != null) UITeamName.text = Language.Get("LOBBY_ADDTEAM");
			if (TeamBadge != null) TeamBadge.ShowAddTeam();
			if (TeamQuality != null) TeamQuality.Show(privivan.MatchSupport.MatchPlayer.PlayerStarLevel.Bronze, 0);
			if (TeamRank != null) TeamRank.Show(team.User);
			return;
		}

		if (!team.ActiveUserTeamAvailable) return;

		UserTeam userTeam = team.ActiveUserTeam;
		// An index of -1 keeps the active team; any other index picks that slot.
		if (UserTeamIndex >= 0)
		{
			userTeam = team.UserTeams[UserTeamIndex];
		}

		if (UITeamName != null) UITeamName.text = userTeam.teamName;
		if (TeamBadge != null) TeamBadge.Show(userTeam);

		// Quality and rank wait for player and user data; until then only the name and badge
		// change.
		if (team.BasePlayersAvailable && team.UserAvailable)
		{
			if (TeamQuality != null) TeamQuality.Show(team);
			if (TeamRank != null) TeamRank.Show(team.User);
		}
	}

	public void OnClick()
	{
		if (!enabled) return;

		var team = Team.Get(TeamType);

		if (team == null) return;

		if (UserTeamIndex >= team.UserTeams.Count)
		{
			BetaDialog.Show();
		}
		else
		{
			ManualSingleton<SelectedGlobals>.Instance.SelectTeam(Team.Get(TeamType));
			ManualSingleton<SelectedTeamDialog>.Instance.Show();
		}
	}

	public void SelectTeam()
	{
		if (!enabled) return;
		ManualSingleton<SelectedGlobals>.Instance.SelectTeam(Team.Get(TeamType));
	}
}
