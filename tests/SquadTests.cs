/*
 * Drives the lobby's squad, tactics, training, transfer and player-search screens through Harness
 * commands. Each test then checks the server stores (Teams.Players, Teams.UserTeams,
 * GameServer.Users) and the rendered screen text. Squad and ServerTeam read the server's records
 * for the user's active team. Cards and Local read the client's side. PathOf builds an exact path,
 * because a plain name can match the wrong object. Several steps follow an action with "wait 2"
 * before reading server records, and some tests skip the UI and call the server directly through
 * Get.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using privivan.gameLobbyLib;
using UnityEngine;
using Xunit;
using static privivan.MatchSupport.MatchPlayer;
using Teams = GameServer.Teams;

/// <summary>Squad and transfer jobs, through the lobby's squad screens.</summary>
public class SquadTests
{
	/// <summary>
	/// Builds a new list from the server store on each call, so it reflects the squad at that
	/// moment.
	/// </summary>
	static List<TeamPlayer> Squad(User user) { return Teams.Players.Values.Where(p => p.teamID == user.activeUserTeamID).ToList(); }
	static UserTeam ServerTeam(User user) { return Teams.UserTeams[user.activeUserTeamID]; }
	/// <summary>
	/// Without includeInactive, GetComponentsInChildren returns only active cards, in hierarchy
	/// order, which is the order the tests index with Cards()[i].
	/// </summary>
	static PlayerCard[] Cards() { return GameObject.Find("/Squad/Formation/Pitch").GetComponentsInChildren<PlayerCard>(); }
	static Team Local { get { return LocalTeamLoader.Instance.Team; } }
	/// <summary>The object's own path ("Name#n" = n-th active child so named): drafted squads and search pages
	/// can hold two players of one name, so a name alone may find another player's card or row.</summary>
	static string PathOf(Component c)
	{
		string path = "";
		// Walks from the object up to the root, prepending "/name#n" at each level, where n is the
		// 1-based place among active siblings of that name. The root has no parent and gets no
		// suffix. For example, the second active "Row" under "Table" under root "Canvas" gives
		// "/Canvas/Table#1/Row#2". For an inactive object, IndexOf gives -1 and the suffix is
		// "#0".
		for (Transform t = c.transform; t != null; t = t.parent)
			path = "/" + t.name + (t.parent == null ? "" : "#" + (t.parent.Cast<Transform>().Where(x => x.name == t.name && x.gameObject.activeInHierarchy).ToList().IndexOf(t) + 1)) + path;
		return path;
	}

	static User InSquad()
	{
		// Logs a user into the lobby and opens the squad screen; the user is returned for server
		// lookups.
		User user = Harness.StartInLobby();
		Harness.Do("click /Home/ShowSquad");
		return user;
	}

	[Fact]
	public void SquadLoadsWithBasePlayersCachedOnDisk()
	{
		User user = InSquad();
		Assert.Equal(18, Local.Players.Count);
		// position labels are coloured by group, the keeper's amber
		Assert.Contains("<color=#FFCC00FF>GK</color>", Harness.Screen);
		foreach (TeamPlayer tp in Squad(user).Where(p => p.status == PlayerStatus.OnPitch))
			Assert.Contains("\"" + Teams.Catalogue.First(b => b.playerID == tp.basePlayerID).lastName.Substring(0, 4), Harness.Screen);
		// Each base player must have a cache file named by its id under
		// persistentDataPath/Players.
		Assert.All(Squad(user), tp => Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Players", tp.basePlayerID.ToString()))));
	}

	[Fact]
	public void SquadListSortsByTheTappedColumnAndTheStatFilterShowsOnCards()
	{
		InSquad();
		Harness.Do("click /Squad/Menu/ShowOverview");
		Harness.Do("click /Squad/Overview/PlayersTable/SortAge");
		// Ages are read from the text of the visible age cells, in table order.
		Func<int[]> ages = () => GameObject.Find("/Squad/Overview/PlayersTable").GetComponentsInChildren<SquadPlayerAgeCell>().Select(c => int.Parse(c.UIText.text)).ToArray();
		int[] first = ages();
		Assert.Equal(18, first.Length);
		Harness.Do("click /Squad/Overview/PlayersTable/SortAge");
		int[] second = ages();
		Assert.True(first.SequenceEqual(first.OrderBy(a => a)) && second.SequenceEqual(second.OrderByDescending(a => a)) || first.SequenceEqual(first.OrderByDescending(a => a)) && second.SequenceEqual(second.OrderBy(a => a)));
		Assert.NotEqual(first, second);
		// Clicks the filter whose Value, cast to FilterTypes, is Age; the first card's stat icon
		// must then show that player's age.
		Harness.Do("click " + PathOf(GameObject.Find("/Squad/Overview/LobbyFilters").GetComponentsInChildren<LobbyFilter>().First(f => (LobbyFilter.FilterTypes)f.Value == LobbyFilter.FilterTypes.Age)));
		Harness.Do("click /Squad/Menu/ShowFormation");
		Player p = Cards()[0].Player;
		Assert.Equal(p.BasePlayer.age.ToString(), Cards()[0].PlayerNumericalStatIcon.UIValueText.text);
	}

	[Fact]
	public void FormationChosenInTheDropdownIsSavedAndRelaid()
	{
		User user = InSquad();
		Harness.Do("click /Squad/Formation/FormationDropdown");
		// The unchecked list entry text, which must read "[x]" once the formation is chosen.
		Assert.Contains("f433 [ ]", Harness.Screen);
		Harness.Do("click /Squad/Formation/Formations/FormationsTable/f433");
		Harness.Do("wait 2");
		Assert.Equal(privivan.MatchSupport.Tactics.Formation.f433, ServerTeam(user).teamTactics.formation);
		// After f433 is applied, 11 cards carry a player.
		Assert.Equal(11, Cards().Count(c => c.Player != null));
		// Dragging one card's name onto another's relays the players.
		Harness.Do("drag " + PathOf(Cards()[2].UIPlayerNameText) + " " + PathOf(Cards()[10].UIPlayerNameText));
		Harness.Do("wait 2");
		// Every card's PositionIndex must match the server's positionIndex for the player it
		// shows.
		Assert.All(Cards(), c => Assert.Equal(c.PositionIndex, Teams.Players[c.Player.UserPlayer.teamPlayerID].positionIndex));
		Harness.Do("click /Squad/Formation/FormationDropdown");
		Assert.Contains("f433 [x]", Harness.Screen);
		// by the tab: open it, pick the group and its formation, close it to apply
		Harness.Do("click /Squad/Formation/FormationDropdown");
		Harness.Do("click /Squad/Formation/FormationTab");
		GameObject tab = GameObject.Find("/Squad/Formation/FormationTab");
		Harness.Do("click " + PathOf(tab.GetComponentsInChildren<TeamFormation>().First(f => f.Value.Equals(TeamFormationCollection.TacticsGroups.Defensive))));
		Harness.Do("click " + PathOf(tab.GetComponentsInChildren<TeamFormationSub>().First(f => f.Value.Equals(privivan.MatchSupport.Tactics.Formation.f451))));
		Harness.Do("click /Squad/Formation/FormationTab");
		Harness.Do("wait 2");
		Assert.Equal(privivan.MatchSupport.Tactics.Formation.f451, ServerTeam(user).teamTactics.formation);
		// The formation's localised name is shown.
		Assert.Contains("UINameText \"" + Language.GetEnum(privivan.MatchSupport.Tactics.Formation.f451) + "\"", Harness.Screen);
	}

	[Fact]
	public void TacticsChangedInTheFormAreSaved()
	{
		User user = InSquad();
		Harness.Do("click /Squad/Menu/ShowTactics");
		var before = ServerTeam(user).teamTactics.aggression;
		Harness.Do("click /Squad/Tactics/TacticsForm/AGGRESSION/NextButton");
		// One Next on counterattack is expected to reach playCounterAttack from the team's
		// starting value.
		Harness.Do("click /Squad/Tactics/TacticsForm/COUNTERATTACK/NextButton");
		Harness.Do("wait 2");
		Assert.NotEqual(before, ServerTeam(user).teamTactics.aggression);
		// The shown value is the localised text of the saved aggression.
		Assert.Contains("UIValueText \"" + Language.Get(ServerTeam(user).teamTactics.aggression.ToString()) + "\"", Harness.Screen);
		Assert.Equal(privivan.MatchSupport.Tactics.CounterAttack.playCounterAttack, ServerTeam(user).teamTactics.counterAttack);
		// by the mentality tab: open it, pick, close it to apply
		var mentality = ServerTeam(user).teamTactics.mentality == privivan.MatchSupport.Tactics.Mentality.attacking
			? privivan.MatchSupport.Tactics.Mentality.balanced : privivan.MatchSupport.Tactics.Mentality.attacking;
		// The tab whose Value is the Mentality queue type; clicking it opens it, and clicking it
		// again applies the pick.
		TeamTacticTab tab = GameObject.Find("/Squad/Tactics/TacticTabs").GetComponentsInChildren<TeamTacticTab>().First(t => t.Value.Equals(TeamTacticQueue.Types.Mentality));
		Harness.Do("click " + PathOf(tab));
		Harness.Do("click " + PathOf(tab.GetComponentsInChildren<TeamTactic>().First(t => t.Value.Equals(mentality))));
		Harness.Do("click " + PathOf(tab));
		Harness.Do("wait 2");
		Assert.Equal(mentality, ServerTeam(user).teamTactics.mentality);
	}

	[Fact]
	public void DraggingOneCardOntoAnotherSwapsTheirPlaces()
	{
		User user = InSquad();
		PlayerCard a = Cards()[0], b = Cards()[1];
		// Ids and slots are recorded before the drag so the swap can be checked on the server.
		int ida = a.Player.UserPlayer.teamPlayerID, idb = b.Player.UserPlayer.teamPlayerID, ia = a.Player.UserPlayer.positionIndex, ib = b.Player.UserPlayer.positionIndex;
		Harness.Do("drag " + PathOf(a.UIPlayerNameText) + " " + PathOf(b.UIPlayerNameText));
		Harness.Do("wait 2");
		Assert.Equal(ib, Teams.Players[ida].positionIndex);
		Assert.Equal(ia, Teams.Players[idb].positionIndex);
		// The first card now shows the other player, because cards follow slot order.
		Assert.Equal(idb, Cards()[0].Player.UserPlayer.teamPlayerID);
	}

	[Fact]
	public void TrainingUpgradeSpendsAPointAndFunds()
	{
		User user = InSquad();
		Player p = Cards()[5].Player;
		TeamPlayer tp = Teams.Players[p.UserPlayer.teamPlayerID];
		// Sets six stat counts on the server record to 400; RefreshUserPlayers reloads the
		// client's players and Run(1) advances the host before the card is clicked.
		tp.shutOuts = tp.saves = tp.tackleSuccess = tp.assists = tp.passSuccess = tp.goals = 400;
		Local.RefreshUserPlayers();
		EngineHost.Run(1);
		Harness.Do("click " + PathOf(Cards()[5].UIPlayerNameText));
		// Funds are taken before the upgrade to show that it spends them.
		int funds = GameServer.Users.Find(user.id).clubFunds;
		// the upgrade dialog as shown (Find sees only active objects): the player's name and physical level
		Func<string> shown = () => GameObject.Find("/SquadDialogs/UpgradePlayerDialog/PlayerName").GetComponent<UIText>().text + " "
			+ GameObject.Find("/SquadDialogs/UpgradePlayerDialog/PhysicalLevel").GetComponent<UIText>().text;
		Harness.Do("click /SquadDialogs/SelectedPlayerDialog/UpgradesButton");
		Harness.Do("wait 1");
		// The dialog must start at physical level 0 for this player.
		Assert.Equal(p.BasePlayer.GetLongName() + " 0", shown());
		Harness.Do("click /SquadDialogs/UpgradePlayerDialog/PhysicalButton");
		Harness.Do("wait 1");
		Assert.Equal(1, Teams.Players[tp.teamPlayerID].physicalTrainingLevel);
		Assert.Contains("PhysicalLevel \"1\"", Harness.Screen);
		Assert.True(GameServer.Users.Find(user.id).clubFunds < funds);
		Assert.Equal(p.BasePlayer.GetLongName() + " 1", shown());
	}
	[Fact]
	public void SubstituteChosenFromTheDropdownComesOnAndIsSaved()
	{
		User user = InSquad();
		PlayerCard card = Cards()[3];
		// Clicking the card's Position child opens the substitutes list.
		Harness.Do("click " + PathOf(card) + "/Position");
		Assert.Contains("SUBSTITUTES", Harness.Screen);
		int outID = card.Player.UserPlayer.teamPlayerID, slot = card.Player.UserPlayer.positionIndex;
		TeamPlayer bench = Squad(user).First(p => p.status == PlayerStatus.UnusedSub);
		BasePlayer b = Teams.Base(bench.basePlayerID);
		// The row for the first unused substitute, matched by team-player id.
		SubstitutesTableRow row = GameObject.Find("/Squad/Formation/Substitutes/SubstitutesTable").GetComponentsInChildren<SubstitutesTableRow>().First(r => r.SelectedPlayer.UserPlayer.teamPlayerID == bench.teamPlayerID);
		Harness.Do("click " + PathOf(row.GetComponentInChildren<SquadPlayerLongNameCell>()));
		Harness.Do("wait 2");
		// The substitute takes the replaced player's slot, and the replaced player leaves the
		// match squad.
		Assert.Equal(PlayerStatus.OnPitch, Teams.Players[bench.teamPlayerID].status);
		Assert.Equal(slot, Teams.Players[bench.teamPlayerID].positionIndex);
		Assert.Equal(PlayerStatus.NotInMatchSquad, Teams.Players[outID].status);
		// Math.Min keeps the check to at most six letters, so a short last name is still matched
		// whole.
		Assert.Contains("\"" + b.lastName.Substring(0, Math.Min(6, b.lastName.Length)), Harness.Screen);
	}

	[Fact]
	public void PlayerDetailDialogShowsAttributesStatsAndTrainingLevels()
	{
		InSquad();
		Player p = Cards()[5].Player;
		Harness.Do("click " + PathOf(Cards()[5].UIPlayerNameText));
		string screen = Harness.Screen;
		// The detail dialog shows the long name upper-cased, attribute groups, the passing value,
		// height in cm and training level 0.
		Assert.Contains("\"" + p.BasePlayer.GetLongName().ToUpper() + "\"", screen);
		Assert.Contains("UIName \"Attacking\"", screen);
		Assert.Contains("UIName \"Passing\"", screen);
		Assert.Contains("UIValue \"" + p.BasePlayer.passing + "\"", screen);
		Assert.Contains("UIValue \"" + p.BasePlayer.height + " cm\"", screen);
		Assert.Contains("upgradeLevel \"LEVEL 0\"", screen);
	}

	[Fact]
	public void PlayerSearchBasicAndAdvancedWithCriteriaOrderAndPages()
	{
		User user = Harness.StartInLobby();
		Harness.Do("click /Home/ShowPlayerSearchBasic");
		Harness.Do("wait 1");
		// The basic search's first load holds at least 20 players.
		Assert.True(PlayerSearchPages.playersContainer.Players.Count >= 20);
		Assert.Contains(PlayerSearchPages.playersContainer.Players[0].BasePlayer.lastName, Harness.Screen);
		// a quality tab and the search button ask for gold players; a card opens its player, its buy button buys him
		const string basic = "/Canvas/PlayerSearchBasic(Clone)/Pages/";
		Harness.Do("click " + basic + "allTabs/Gold");
		Harness.Do("click " + basic + "searchButton");
		Harness.Do("wait 1");
		Assert.True(PlayerSearchPages.playersContainer.Players.Count > 0 && PlayerSearchPages.playersContainer.Players.All(p => p.BasePlayer.calcPlayerStarLevel(null) == PlayerStarLevel.Gold));
		PSBPage page = GameObject.Find(basic).GetComponentsInChildren<PSBPage>()[0];
		Harness.Do("click " + PathOf(page));
		Assert.Contains("\"" + page.player.BasePlayer.GetLongName().ToUpper() + "\"", Harness.Screen);
		Harness.Do("click /UI/NavigationMenuBar/BackButton");
		// The card's buyVisibility child opens the purchase question; the purchase is done once
		// boughtVisibility becomes active.
		Harness.Do("click " + PathOf(page) + "/buyVisibility");
		Harness.Do("click /UI/QuestionDialog/Button1");
		Harness.Until(() => page.boughtVisibility.activeSelf, 10);
		Assert.Contains(Squad(user), tp => tp.basePlayerID == page.player.BasePlayer.playerID);
		Harness.Do("click /UI/NavigationMenuBar/TransferButton");
		Harness.Do("click /Canvas/Transfers(Clone)/Fields/Age");
		// The age field opens with a minimum of 18.
		Assert.Contains("MinInput \"18\"", Harness.Screen);
		// Bare names such as MinInput are passed as the whole path here.
		Harness.Do("type MinInput 25");
		Harness.Do("type MaxInput 27");
		Harness.Do("click /Canvas/Transfers(Clone)/ApplyFitlerAndSearch");
		Harness.Do("click /Canvas/Transfers(Clone)/Results/SortAge");
		Harness.Do("wait 1");
		int[] ages = PlayerSearchManager.Instance.Players.Select(p => p.BasePlayer.age).ToArray();
		int all = Teams.Catalogue.Count(b => b.isLegend == 0 && b.age >= 25 && b.age <= 27);
		Assert.Equal(all, ages.Length);
		Assert.True(ages.SequenceEqual(ages.OrderBy(a => a)) || ages.SequenceEqual(ages.OrderByDescending(a => a)));
		// Rules out all results sharing one age, which would pass either order.
		Assert.NotEqual(ages.First(), ages.Last());
		Assert.Contains("\"" + PlayerSearchManager.Instance.Players[all - 1].BasePlayer.GetLongName() + "\"", Harness.Screen);
		string name = PlayerSearchManager.Instance.Players[0].BasePlayer.firstName;
		Harness.Do("click /Canvas/Transfers(Clone)/Fields/First name");
		Harness.Do("type TextInput " + name);
		Harness.Do("click /Canvas/Transfers(Clone)/ApplyFitlerAndSearch");
		Harness.Do("wait 1");
		// The age filter is still applied, so the count keeps both filters, and every result must
		// carry that first name.
		int named = Teams.Catalogue.Count(b => b.isLegend == 0 && b.age >= 25 && b.age <= 27 && b.firstName == name);
		Assert.Equal(Enumerable.Repeat(name, named), PlayerSearchManager.Instance.Players.Select(p => p.BasePlayer.firstName));

		// The position, value and quality pickers send a name to be equal to; Overall takes a number.
		const string transfers = "/Canvas/Transfers(Clone)/";
		Harness.Do("click " + transfers + "ClearFilters");
		// Each tuple names a field, its criteria component and how many Next clicks to give: 2 for
		// position, 3 for value and 1 for quality.
		foreach (var pick in new[] { ("Position", "PlayerSearchPositionCriteria", 2), ("Value", "PlayerSearchValueCriteria", 3), ("Quality", "PlayerSearchQualityCriteria", 1) })
		{
			Harness.Do("click " + transfers + "Fields/" + pick.Item1);
			for (int i = 0; i < pick.Item3; i++)
				Harness.Do("click " + transfers + "Criteria/" + pick.Item2 + "/Next");
			Harness.Do("click " + transfers + "ApplyFilter");
		}
		Harness.Do("click " + transfers + "Fields/Overall");
		Harness.Do("type MinInput 9");
		Harness.Do("type MaxInput 20");
		Harness.Do("click " + transfers + "ApplyFitlerAndSearch");
		Harness.Do("wait 1");
		// The expected set for those clicks plus Overall 9 to 20: DC players valued from 300000 up
		// to but not including 750000, of Bronze level and with an attribute average of at least
		// 9.
		long[] found = Teams.Catalogue.Where(b => b.isLegend == 0 && b.position.Contains(privivan.MatchSupport.Tactics.PlayerPosition.DC) && b.value >= 300000 && b.value < 750000
			&& b.calcPlayerStarLevel(null) == PlayerStarLevel.Bronze && b.calcAverageAllAttributes(null) >= 9).Select(b => b.id).ToArray();
		Assert.NotEmpty(found);
		// Results are ordered by id before comparing, so display order doesn't matter.
		Assert.Equal(found, PlayerSearchManager.Instance.Players.Select(p => p.BasePlayer.id).OrderBy(id => id));
		Assert.Contains("\"" + PlayerSearchManager.Instance.Players[0].BasePlayer.GetLongName() + "\"", Harness.Screen);
	}

	[Fact]
	public void BuyingFromTheSearchAndSellingFromTheSquadMoveClubFunds()
	{
		User user = Harness.StartInLobby();
		Harness.Do("click /UI/NavigationMenuBar/TransferButton");
		Harness.Do("click /Canvas/Transfers(Clone)/ApplyFitlerAndSearch");
		Harness.Do("wait 1");
		// First row under 1,000,000 whose player the squad doesn't already hold.
		PlayersTableRow row = GameObject.Find("/Canvas/Transfers(Clone)/Results").GetComponentsInChildren<PlayersTableRow>()
			.First(r => r.SelectedPlayer.BasePlayer.value < 1000000 && !Squad(user).Any(tp => tp.basePlayerID == r.SelectedPlayer.BasePlayer.playerID));
		Player buy = row.SelectedPlayer;
		int funds = GameServer.Users.Find(user.id).clubFunds;
		Harness.Do("click " + PathOf(row.GetComponentInChildren<SquadPlayerLongNameCell>()));
		Harness.Do("click /SquadDialogs/SelectedPlayerDialog/SellOrBuyButton");
		Assert.Contains("Buy " + buy.BasePlayer.GetLongName(), Harness.Screen);
		Harness.Do("click /UI/QuestionDialog/Button1");
		Harness.Do("wait 2");
		// Funds fall by exactly the base value, and the squad grows to 19.
		Assert.Equal(funds - buy.BasePlayer.value, GameServer.Users.Find(user.id).clubFunds);
		Assert.Equal(19, Squad(user).Count);
		Harness.Do("click /UI/NavigationMenuBar/HomeButton");
		Harness.Do("click /Home/ShowSquad");
		Player sell = Cards()[5].Player;
		Harness.Do("click " + PathOf(Cards()[5].UIPlayerNameText));
		Harness.Do("click /SquadDialogs/SelectedPlayerDialog/SellOrBuyButton");
		Assert.Contains("Sell " + sell.BasePlayer.GetLongName(), Harness.Screen);
		Harness.Do("click /UI/QuestionDialog/Button1");
		Harness.Do("wait 2");
		// With 19 players the sale is allowed; funds then rise by sellValue, the team player is
		// deleted and the client is back to 18.
		Assert.Equal(funds - buy.BasePlayer.value + sell.BasePlayer.sellValue, GameServer.Users.Find(user.id).clubFunds);
		Assert.False(Teams.Players.ContainsKey(sell.UserPlayer.teamPlayerID));
		Assert.Equal(18, Local.Players.Count);
	}

	[Fact]
	public void TeamIdentityEditedInTheLobbyIsSaved()
	{
		User user = Harness.StartInLobby();
		const string editor = "/Canvas/TeamDetailsEditor(Clone)/";
		Harness.Do("click /Header/Manager");
		Harness.Do("click /Dialogs/SelectedUserDialog/ShowTeamButton");
		Harness.Do("click /Dialogs/SelectedTeamDialog/EditTeamButton");
		Harness.Do("call PagesTeamBadge.set_Badge 2");
		Harness.Do("type " + editor + "UITeamNameText Renamed " + user.id);
		// the first colour's pages skip the team's second colour
		string colour = ServerTeam(user).secondColour == "5" ? "6" : "5";
		Harness.Do("click " + editor + "StageColor1");
		Harness.Do("call PagesTeamColor.SetColor " + colour);
		Harness.Do("click " + editor + "Next");
		// Next closes the editor, so it is reopened for the strips.
		Harness.Do("click /Dialogs/SelectedTeamDialog/EditTeamButton");
		Harness.Do("click " + editor + "StageAway");
		Harness.Do("call PagesTeamStrip.set_Strip 3");
		Harness.Do("click " + editor + "Next");
		Harness.Do("click /Header/EditPicture");
		// The manager editor reuses the team-name field, prefilled with the user name.
		Assert.Contains("UITeamNameText \"" + user.userName + "\"", Harness.Screen);
		Harness.Do("type " + editor + "UITeamNameText Boss" + user.id);
		Harness.Do("call PagesAvatar.set_CurAvatar 2");
		Harness.Do("click " + editor + "Next");
		Harness.Do("wait 1");
		UserTeam t = ServerTeam(user);
		// Four values are compared at once: name, badge "2", main colour, and home/away strips,
		// with home still 0 and away set to 3.
		Assert.Equal(new[] { "Renamed " + user.id, "2", colour, "0/3" }, new[] { t.teamName, t.badgeShapeID, t.mainColour, t.stripID + "/" + t.stripAwayID });
		Assert.Equal("Boss" + user.id, GameServer.Users.Find(user.id).userName);
		Assert.Equal("2", GameServer.Users.Find(user.id).avatar_id);
	}

	/// <summary>
	/// A blocking GET on Harness.Url plus the path, using a new HttpClient for each call.
	/// </summary>
	static string Get(string path) { return new System.Net.Http.HttpClient().GetStringAsync(Harness.Url + "/" + path).Result; }

	[Fact]
	public void TwoSubstitutesCannotBeSwappedByDragging()
	{
		User user = InSquad();
		PlayerCard a = Cards()[2], b = Cards()[3];
		a.Player.UserPlayer.status = b.Player.UserPlayer.status = PlayerStatus.UnusedSub;
		int ia = a.Player.UserPlayer.positionIndex;
		Harness.Do("drag " + PathOf(a.UIPlayerNameText) + " " + PathOf(b.UIPlayerNameText));
		Harness.Do("wait 2");
		// The drag between two substitutes leaves the first one's slot unchanged.
		Assert.Equal(ia, a.Player.UserPlayer.positionIndex);
		Assert.Equal(PlayerStatus.OnPitch, Teams.Players[a.Player.UserPlayer.teamPlayerID].status);
	}

	[Fact]
	public void SearchCriteriaGoOnTheUrlFromIndexZeroAndTheServerFiltersOrdersAndPagesByThem()
	{
		Harness.Start();
		var sb = new System.Text.StringBuilder();
		int n = 0;
		// An empty first value drops that criterion, so only LESS_THAN_OR_EQUAL 30 is appended, as
		// index 0.
		new PlayerSearchManager.Filter(PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.AGE, PlayerSearch.SEARCH_CRITERIA.GREATER_THAN_OR_EQUAL, "", PlayerSearch.SEARCH_CRITERIA.LESS_THAN_OR_EQUAL, "30").Append(sb, ref n);
		// A null second value drops it, and the contains criterion takes index 1 because n is
		// shared by ref: n is 1 after the first filter and 2 after the second.
		new PlayerSearchManager.Filter(PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.CLUB_NAME, PlayerSearch.SEARCH_CRITERIA.STRING_CONTAINS, "ham", PlayerSearch.SEARCH_CRITERIA.EQUAL, null).Append(sb, ref n);
		Assert.Equal("&criteria0=LESS_THAN_OR_EQUAL&value0=30&field0=AGE&criteria1=STRING_CONTAINS&value1=ham&field1=CLUB_NAME", sb.ToString());
		Assert.Equal(2, n);
		Func<int, List<BasePlayer>> page = p => JsonManager.Deserialize<List<BasePlayer>>(Get("client/basePlayer/search?pageNumber=" + p
			+ "&resultsPerPage=20&criteria0=GREATER_THAN_OR_EQUAL&value0=30&field0=AGE&criteria1=LESS_THAN&value1=33&field1=AGE&orderByDesc1=QUALITY"));
		List<BasePlayer> first = page(0), second = page(1);
		Assert.Equal(20, first.Count);
		Assert.All(first.Concat(second), b => Assert.InRange(b.age, 30, 32));
		Assert.True(first.Concat(second).Select(b => b.quality).SequenceEqual(first.Concat(second).Select(b => b.quality).OrderByDescending(q => q)));
		Assert.Empty(first.Select(b => b.id).Intersect(second.Select(b => b.id)));
	}

	[Fact]
	public void SellingAtTheSquadMinimumAndBadBuysAreRefused()
	{
		User user = InSquad();
		Harness.Do("click " + PathOf(Cards()[5].UIPlayerNameText));
		Harness.Do("click /SquadDialogs/SelectedPlayerDialog/SellOrBuyButton");
		// At 18 players, selling through the dialog is refused.
		Assert.Contains("This player cannot be sold.", Harness.Screen);
		Assert.Equal(18, Squad(user).Count);
		int team = user.activeUserTeamID;
		Func<string, TransferManager.BuyError> error = path => JsonManager.Deserialize<TransferManager.BuyError>(Get(path));
		// Direct server calls return the BuyError as JSON: selling from this 18-player team gives
		// invalidTeam, and team-player id 999999 gives invalidPlayer.
		Assert.Equal(TransferManager.BuyError.invalidTeam, error("client/transfers/sellPlayer?userTeamID=" + team + "&teamPlayerID=" + Squad(user)[0].teamPlayerID));
		Assert.Equal(TransferManager.BuyError.invalidPlayer, error("client/transfers/sellPlayer?userTeamID=" + team + "&teamPlayerID=999999"));
		Assert.Equal(TransferManager.BuyError.playerAlreadyOwned, error("client/transfers/buyPlayer?userTeamID=" + team + "&basePlayerID=" + Squad(user)[0].basePlayerID));
		// First non-legend catalogue player with a value above 0 that the squad doesn't hold.
		int free = Teams.Catalogue.First(b => b.isLegend == 0 && b.value > 0 && !Squad(user).Any(p => p.basePlayerID == b.playerID)).playerID;
		// Funds are zeroed on the server record so the buy fails with noFunds, and the squad stays
		// at 18.
		GameServer.Users.Find(user.id).clubFunds = 0;
		Assert.Equal(TransferManager.BuyError.noFunds, error("client/transfers/buyPlayer?userTeamID=" + team + "&basePlayerID=" + free));
		Assert.Equal(18, Squad(user).Count);
	}
}
