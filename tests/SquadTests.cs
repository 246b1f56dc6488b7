using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using privivan.gameLobbyLib;
using UnityEngine;
using Xunit;
using static privivan.MatchSupport.MatchPlayer;
using Teams = GameServer.Teams;

/// <summary>Squad and transfer jobs 23-32, through the lobby's squad screens.</summary>
public class SquadTests
{
	static List<TeamPlayer> Squad(User user) { return Teams.Players.Values.Where(p => p.teamID == user.activeUserTeamID).ToList(); }
	static UserTeam ServerTeam(User user) { return Teams.UserTeams[user.activeUserTeamID]; }
	static PlayerCard[] Cards() { return GameObject.Find("/Squad/Formation/Pitch").GetComponentsInChildren<PlayerCard>(); }
	static Team Local { get { return LocalTeamLoader.Instance.Team; } }

	static User InSquad()
	{
		User user = Harness.StartInLobby();
		Harness.Do("call LobbyNavigation.ShowSquad");
		return user;
	}

	[Fact]
	public void SquadLoadsWithBasePlayersCachedOnDisk()
	{
		User user = InSquad();
		Assert.Equal(18, Local.Players.Count);
		foreach (TeamPlayer tp in Squad(user).Where(p => p.status == PlayerStatus.OnPitch))
			Assert.Contains("\"" + Teams.Catalogue.First(b => b.playerID == tp.basePlayerID).lastName.Substring(0, 4), Harness.Screen);
		Assert.All(Squad(user), tp => Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Players", tp.basePlayerID.ToString()))));
	}

	[Fact]
	public void SquadListSortsByTheTappedColumnAndTheStatFilterShowsOnCards()
	{
		InSquad();
		Harness.Do("call SquadNavigation.ShowOverview");
		Harness.Do("click /Squad/Overview/PlayersTable/SortAge");
		Func<int[]> ages = () => GameObject.Find("/Squad/Overview/PlayersTable").GetComponentsInChildren<SquadPlayerAgeCell>().Select(c => int.Parse(c.UIText.text)).ToArray();
		int[] first = ages();
		Assert.Equal(18, first.Length);
		Harness.Do("click /Squad/Overview/PlayersTable/SortAge");
		int[] second = ages();
		Assert.True(first.SequenceEqual(first.OrderBy(a => a)) && second.SequenceEqual(second.OrderByDescending(a => a)) || first.SequenceEqual(first.OrderByDescending(a => a)) && second.SequenceEqual(second.OrderBy(a => a)));
		Assert.NotEqual(first, second);
		Harness.Do("call SelectedGlobals.SelectFilter Age");
		Harness.Do("call SquadNavigation.ShowFormation");
		Player p = Cards()[0].Player;
		Assert.Equal(p.BasePlayer.age.ToString(), Cards()[0].PlayerNumericalStatIcon.UIValueText.text);
	}

	[Fact]
	public void FormationChosenInTheDropdownIsSavedAndRelaid()
	{
		User user = InSquad();
		Harness.Do("click /Squad/Formation/FormationDropdown");
		Assert.Contains("f433 [ ]", Harness.Screen);
		Harness.Do("click /Squad/Formation/Formations/FormationsTable/f433");
		Harness.Do("wait 2");
		Assert.Equal(privivan.MatchSupport.Tactics.Formation.f433, ServerTeam(user).teamTactics.formation);
		Assert.Equal(11, Cards().Count(c => c.Player != null));
		Harness.Do("click /Squad/Formation/FormationDropdown");
		Assert.Contains("f433 [x]", Harness.Screen);
	}

	[Fact]
	public void TacticsChangedInTheFormAreSaved()
	{
		User user = InSquad();
		Harness.Do("call SquadNavigation.ShowTactics");
		var before = ServerTeam(user).teamTactics.aggression;
		Harness.Do("click /Squad/Tactics/TacticsForm/AGGRESSION/NextButton");
		Harness.Do("click /Squad/Tactics/TacticsForm/COUNTERATTACK/NextButton");
		Harness.Do("wait 2");
		Assert.NotEqual(before, ServerTeam(user).teamTactics.aggression);
		Assert.Contains("UIValueText \"" + ServerTeam(user).teamTactics.aggression + "\"", Harness.Screen);
		Assert.Equal(privivan.MatchSupport.Tactics.CounterAttack.playCounterAttack, ServerTeam(user).teamTactics.counterAttack);
	}

	[Fact]
	public void DraggingOneCardOntoAnotherSwapsTheirPlaces()
	{
		User user = InSquad();
		PlayerCard a = Cards()[0], b = Cards()[1];
		int ida = a.Player.UserPlayer.teamPlayerID, idb = b.Player.UserPlayer.teamPlayerID, ia = a.Player.UserPlayer.positionIndex, ib = b.Player.UserPlayer.positionIndex;
		Harness.Do("drag " + a.UIPlayerNameText.name + " " + b.UIPlayerNameText.name);
		Harness.Do("wait 2");
		Assert.Equal(ib, Teams.Players[ida].positionIndex);
		Assert.Equal(ia, Teams.Players[idb].positionIndex);
		Assert.Equal(idb, Cards()[0].Player.UserPlayer.teamPlayerID);
	}

	[Fact]
	public void TrainingUpgradeSpendsAPointAndFunds()
	{
		User user = InSquad();
		Player p = Cards()[5].Player;
		TeamPlayer tp = Teams.Players[p.UserPlayer.teamPlayerID];
		tp.shutOuts = tp.saves = tp.tackleSuccess = tp.assists = tp.passSuccess = tp.goals = 400;
		Local.RefreshUserPlayers();
		EngineHost.Run(1);
		Harness.Do("click " + Cards()[5].UIPlayerNameText.name);
		int funds = GameServer.Users.Find(user.id).clubFunds;
		Harness.Do("call SelectedPlayerDialog.OnShowUpgrades");
		Harness.Do("wait 1");
		Assert.Contains("UPGRADE", Harness.Screen.ToUpper());
		Harness.Do("call UpgradePlayerDialog.UpgradePhysical");
		Harness.Do("wait 1");
		Assert.Equal(1, Teams.Players[tp.teamPlayerID].physicalTrainingLevel);
		Assert.True(GameServer.Users.Find(user.id).clubFunds < funds);
	}
}
