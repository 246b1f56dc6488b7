/*
 * Drives the football lobby through Harness while it plays the other side itself, as xUnit tests.
 * Harness.Do sends UI commands (click a path, type, key, wait). Harness.Until waits for a
 * condition, with the number as its limit. Harness.Screen is a text dump of the live UI that Shows
 * and Assert.Contains search. The tests reach the in-process GameServer in two ways: they change
 * its records directly, and they call its HTTP endpoints through Get to act as the other player's
 * game. Changes made on the server reach the lobby only after RefreshUser or a HUD poll, so the
 * tests wait before checking the screen.
 */
using System;
using System.Linq;
using System.Net.Http;
using privivan.gameLobbyLib;
using UnityEngine;
using Xunit;
using static privivan.gameLobbyLib.HubService;

/// <summary>The lobby's jobs (9-22) as the Player reaches them, against the server stand-in.</summary>
public class LobbyTests
{
	/// <summary>
	/// Sends a GET to Harness.Url plus "/" plus the path and blocks on Result for the body text. A
	/// non-success status throws instead of returning. Several tests parse the body as a message
	/// id.
	/// </summary>
	static string Get(string path)
	{
		return new HttpClient().GetStringAsync(Harness.Url + "/" + path).Result;
	}

	/// <summary>
	/// Returns the server's own User record for u's id, so changing its coins or funds changes what
	/// the server answers next. It does not touch the lobby's copy until RefreshUser runs.
	/// </summary>
	static User Server(User u)
	{
		return GameServer.Users.All[u.id];
	}

	/// <summary>
	/// A plain substring test on the whole dump, so it also matches a longer name that contains the
	/// text, such as a button path.
	/// </summary>
	static bool Shows(string text)
	{
		return Harness.Screen.Contains(text);
	}

	[Fact]
	public void LobbyOpensOnHomeAndNavigatesBetweenScreens()
	{
		User u = Harness.StartInLobby();
		Assert.Contains("UIUsername \"" + u.userName + "\"", Harness.Screen);
		Assert.Contains("Welcome", Harness.Screen);
		// Opening the leaderboard replaces Home, so Home's ShowLeaderboards entry must be gone
		// from the dump.
		Harness.Do("click /Home/ShowLeaderboards");
		Assert.Contains("LeaderboardTable", Harness.Screen);
		Assert.DoesNotContain("ShowLeaderboards", Harness.Screen);
		Harness.Do("click /UI/NavigationMenuBar/BackButton");
		Assert.Contains("ShowLeaderboards", Harness.Screen);
		Harness.Do("click /Home/ShowLeaderboards");
		// Escape takes the same way back as the BackButton above: Home's entry shows again.
		Harness.Do("key Escape");
		Assert.Contains("ShowLeaderboards", Harness.Screen);
		Harness.Do("click /Home/ShowMatchTypes");
		Harness.Do("click /MatchTypes/ShowTournaments");
		Assert.Contains("Coming soon", Harness.Screen);
		// the Back key closes a dialog and no more: the screen under it stays
		Harness.Do("key Escape");
		Assert.True(Shows("ShowTournaments") && !Shows("Coming soon"));
		Harness.Do("click /UI/NavigationMenuBar/HomeButton");
		Assert.Contains("ShowLeaderboards", Harness.Screen);
	}

	[Fact]
	public void HudPollShowsInvitesAndPrizePacks()
	{
		User u = Harness.StartInLobby(), other = Harness.NewUser();
		// The other user sends the invite straight to the server. The lobby learns of it only
		// through its HUD poll, so the test waits on HUDService's list rather than on the screen.
		Get("client/friends/sendFriendsInvite?userID=" + other.id + "&friendUserID=" + u.id);
		Harness.Until(() => HUDService.Instance.ReceivedFriendRequests.Count == 1, 10);
		// Gives the counter widget a moment to redraw after the poll filled the list.
		Harness.Do("wait 1");
		// Cutting the dump at "Invites" makes the first counter after it the one checked. If
		// "Invites" were missing, IndexOf returns -1 and Substring throws.
		Assert.Contains("counter \"1\"", Harness.Screen.Substring(Harness.Screen.IndexOf("Invites")));
		// The HUD's unopened-pack count must match the server's Unopened list for this user.
		Assert.Equal(GameServer.Shop.Unopened(u.id).Count, HUDService.Instance.UnopenedPrizePackCount);
	}

	[Fact]
	public void NewsShowsHeadlineTickerPagesAndTip()
	{
		// Both articles exist before log-in, so the lobby's first news fetch includes them. The
		// first one in the server's list becomes the headline.
		GameServer.Social.AddNews("Transfer window opens", "Clubs may buy and sell.");
		GameServer.Social.AddNews("Transfer window closes", "The squads are set.");
		User u = Harness.StartInLobby();
		Assert.Equal(GameServer.Social.News.First().heading, GameObject.Find("/Home/Headline/UIHeadlineText").GetComponent<UIText>().text);
		Assert.Contains("NewsTickerItem(Clone) \"", Harness.Screen);
		// the ticker moves on: the next article comes in behind the first
		Harness.Until(() => System.Text.RegularExpressions.Regex.Matches(Harness.Screen, "NewsTickerItem\\(Clone\\) \"").Count > 1, 10);
		Assert.Contains("Article", Harness.Screen);
		Assert.Contains("Tip \"", Harness.Screen);
		Pips pips = GameObject.Find("/Home/News").GetComponent<PagesNewsArticle>().Pips;
		int shown = pips.SelectedIndex;
		// Waiting one second past NewsService's CycleTime covers at least one full cycle, so the
		// page pips must have moved on.
		Harness.Do("wait " + (NewsService.Instance.CycleTime + 1));
		Assert.NotEqual(shown, pips.SelectedIndex);
		// news added later arrives at the next log-in
		GameServer.Social.AddNews("Season starts", "The first round is on Saturday.");
		Harness.Do("click /UI/NavigationMenuBar/SettingsButton");
		Harness.Do("click /Canvas/Settings(Clone)/SignOut");
		Harness.Until(() => GameObject.Find("/Splash/Login") != null);
		// Puts u's credentials under the editor keys before Login is clicked, so the second
		// sign-in is as u and fetches the news again.
		PlayerPrefs.SetString("EditorUsername", u.userName);
		PlayerPrefs.SetString("EditorPassword", u.password);
		Harness.Do("click /Splash/Login");
		Harness.Until(() => NewsService.Instance.NewsArticles.Any(a => a.heading == "Season starts"), 15);
	}

	[Fact]
	public void FriendsSearchInviteDeclinedThenAccepted()
	{
		User u = Harness.StartInLobby(), other = Harness.NewUser();
		// Finds the newest invite from u to other on the server, or null. A second invite() makes
		// this return the new message rather than the rejected one.
		Func<MessageNotification> sent = () => GameServer.Social.Messages.Values.LastOrDefault(m => m.fromUserID == u.id && m.toUserID == other.id && m.type == MESSAGE_TYPE.NEW_FRIENDS_INVITE);
		// Searches for the other by name, adds him from the result row, then waits until the
		// server holds the invite and the row says "Invite sent".
		Action invite = () =>
		{
			Harness.Do("type /FindFriend/searchText " + other.userName);
			Harness.Do("click /FindFriend/searchButton");
			Harness.Until(() => Shows("UINameText \"" + other.userName + "\""), 10);
			Harness.Do("click /FindFriend/SearchResults/AddFriendRow(Clone)/Button");
			Harness.Until(() => sent() != null && Shows("\"Invite sent\""), 10);
		};
		Harness.Do("click /Home/ShowFindFriend");
		invite();
		// the other's game declines the invite: the sent row goes; then it deletes the invite
		Get("client/friends/rejectFriendsInvite?messageID=" + sent().messageID);
		Harness.Until(() => !Shows("\"Invite sent\""), 10);
		// Deletes the rejected invite for the other before the second invite(), so the lookup and
		// the UI start from a fresh message.
		Get("client/hudService/removeMessage?userID=" + other.id + "&messageID=" + sent().messageID);
		invite();
		Get("client/friends/acceptFriendsInvite?messageID=" + sent().messageID);
		// The friendship arrives through the HUD's Friends list. The extra second lets the
		// FriendRow be built from it.
		Harness.Until(() => HUDService.Instance.Friends.Any(f => f.id == other.id), 10);
		Harness.Do("wait 1");
		Assert.Contains("FriendRow(Clone)", Harness.Screen);
	}

	[Fact]
	public void ReceivedFriendRequestIsAnsweredInTheDialog()
	{
		User u = Harness.StartInLobby(), other = Harness.NewUser();
		Get("client/friends/sendFriendsInvite?userID=" + other.id + "&friendUserID=" + u.id);
		Harness.Do("click /Home/ShowFindFriend");
		Harness.Until(() => Shows("FriendRequestRow(Clone)"), 10);
		Harness.Do("click /FindFriend/FriendsList/FriendRequestRow(Clone)/Open");
		// The dump is cut at the dialog so that the name must appear inside FriendRequestDialog,
		// not just anywhere on screen.
		Assert.Contains(other.userName, Harness.Screen.Substring(Harness.Screen.IndexOf("FriendRequestDialog")));
		Harness.Do("click /Dialogs/FriendRequestDialog/AcceptButton");
		Harness.Until(() => GameServer.Social.AreFriends(u.id, other.id), 10);
	}

	[Fact]
	public void FriendChallengeWaitingAtLogInIsShownInTheLobbyAndDeclined()
	{
		// a log-in after a sign-out, when the first session's HUD has been running
		Harness.StartInLobby();
		Harness.Do("click /UI/NavigationMenuBar/SettingsButton");
		Harness.Do("click /Canvas/Settings(Clone)/SignOut");
		Harness.Until(() => GameObject.Find("/Splash/Login") != null);
		User u = Harness.NewUser(), other = Harness.NewUser();
		// The challenge is created on the server before u logs in. The response body is its
		// message id, kept to check the status later.
		int id = int.Parse(Get("client/hudService/sendNewChallenge?fromUserID=" + other.id + "&toUserID=" + u.id));
		PlayerPrefs.SetString("EditorUsername", u.userName);
		PlayerPrefs.SetString("EditorPassword", u.password);
		Harness.Do("click /Splash/Login");
		// Both must hold: the lobby scene is up and the challenge waiting at log-in is already on
		// screen.
		Harness.Until(() => SceneNavigation.Instance is LobbyNavigation && Shows("ChallengeRequestDialog"), 15);
		Harness.Do("wait 3");
		// The dialog text is the sender's name followed by the localized CHALLENGEREQUEST_MESSAGE
		// string.
		Assert.Contains(other.userName + " " + Language.Get("CHALLENGEREQUEST_MESSAGE"), Harness.Screen);
		Harness.Do("click /UI/ChallengeRequestDialog/DeclineButton");
		// Declining in the dialog must reach the server as FRIENDS_CHALLENGE_REJECTED on the same
		// message.
		Harness.Until(() => GameServer.Social.Messages[id].status == MESSAGE_STATUS.FRIENDS_CHALLENGE_REJECTED, 10);
	}

	[Fact]
	public void ChallengeLeftUnansweredTimesOutAndIsNotShownAtTheNextLogIn()
	{
		// Starts without logging in, so nobody answers the challenge while the wait runs.
		Harness.Start();
		User u = Harness.NewUser(), other = Harness.NewUser();
		int id = int.Parse(Get("client/hudService/sendNewChallenge?fromUserID=" + other.id + "&toUserID=" + u.id));
		// The challenge sits for 65 before u logs in. The server is then expected to report it as
		// TIMEDOUT.
		Harness.Do("wait 65");
		PlayerPrefs.SetString("EditorUsername", u.userName);
		PlayerPrefs.SetString("EditorPassword", u.password);
		Harness.Do("click /Splash/Login");
		Harness.Until(() => HUDService.Instance != null && HUDService.Instance.Challenges.Any(m => m.messageID == id), 30);
		Assert.Equal(MESSAGE_STATUS.FRIENDS_CHALLENGE_TIMEDOUT, GameServer.Social.Messages[id].status);
		Harness.Do("wait 2");
		Assert.DoesNotContain("ChallengeRequestDialog", Harness.Screen);
	}

	[Fact]
	public void ManagerProfileComparesTheTeamsAndOpensTheirTeam()
	{
		Harness.StartInLobby();
		User other = Harness.NewUser();
		Harness.Do("click /Home/ShowFindFriend");
		Harness.Do("type /FindFriend/searchText " + other.userName);
		Harness.Do("click /FindFriend/searchButton");
		Harness.Until(() => Shows("UINameText \"" + other.userName + "\""), 10);
		// The Manager button on a search row opens that user's profile without sending an invite.
		Harness.Do("click /FindFriend/SearchResults/AddFriendRow(Clone)/Manager");
		Harness.Until(() => Shows("UIValue2"), 10);
		string profile = Harness.Screen.Substring(Harness.Screen.IndexOf("SelectedUserDialog"));
		Assert.Contains("UIUsername \"" + other.userName + "\"", profile);
		Team team = SelectedGlobals.Instance.Team;
		// The profile's UIValue2 is the selected team's attacking display rating rounded down with
		// FloorToInt, for example 72.9 shows as "72".
		Assert.Contains("UIValue2 \"" + Mathf.FloorToInt(team.calcAttackingDisplayRating()) + "\"", profile);
		Harness.Do("click /Dialogs/SelectedUserDialog/ShowTeamButton");
		string dialog = Harness.Screen.Substring(Harness.Screen.IndexOf("SelectedTeamDialog"));
		// The team dialog shows the other's active team name from the server and his user name.
		// EditTeamButton is absent because the team is not u's.
		Assert.Contains("UITeamName \"" + GameServer.Teams.UserTeams[other.activeUserTeamID].teamName + "\"", dialog);
		Assert.Contains("UIValue \"" + other.userName + "\"", dialog);
		Assert.DoesNotContain("EditTeamButton", dialog);
		// A row in the team table leads back to the manager profile, so the two dialogs open each
		// other.
		Harness.Do("click /Dialogs/SelectedTeamDialog/TeamTable/TeamRow(Clone)");
		Assert.Contains("UIUsername \"" + other.userName + "\"", Harness.Screen.Substring(Harness.Screen.IndexOf("SelectedUserDialog")));
	}

	[Fact]
	public void LeaderboardChoicesReload()
	{
		Harness.StartInLobby();
		Harness.Do("click /Home/ShowLeaderboards");
		Harness.Until(() => Shows("Leaderboard(Clone)"), 10);
		Harness.Do("click /Leaderboards/TOP_GOALS_SCORED");
		// Accepts either the untranslated title key or the translated text, so the check holds
		// whichever way the title resolves.
		Harness.Until(() => Shows("title \"LBCHOICE_TOP_GOALS_SCORED\"") || Shows("Goals scored"), 10);
		Assert.Equal(LeaderBoardChoices.SELECTION_CHOICE.TOP_GOALS_SCORED, Leaderboards.Instance.Choice);
	}


	[Fact]
	public void LeagueTableListsTheTeams()
	{
		User u = Harness.StartInLobby();
		Harness.Do("click /Home/ShowLeague");
		Harness.Until(() => Shows("LeagueRow(Clone)"), 10);
		Assert.Contains("LeagueTeamIDCell", Harness.Screen);
		// u's own active team must be among the league teams the lobby loaded.
		Assert.Contains(LeagueManager.Instance.LeagueTeams, t => t.teamID == u.activeUserTeamID);
	}

	[Fact]
	public void ShopBuysCashWithCoinsAndRefusesWithoutFunds()
	{
		User u = Harness.StartInLobby();
		// Sets coins on the server, then RefreshUser and a one-second wait let the lobby show the
		// new balance before buying.
		Server(u).userCoins = 5;
		LocalTeamLoader.Instance.Team.RefreshUser();
		Harness.Do("wait 1");
		Harness.Do("click /UI/NavigationMenuBar/ShopButton");
		Harness.Do("click /Dialogs/ShopDialog/OpenCash");
		// With 5 coins the cash item is refused on the client. The coins shop opens instead of a
		// confirmation question.
		Harness.Do("click /Dialogs/ShopDialog/CashShop/ShopCashItem(Clone)/BuyButton");
		Assert.Contains("CoinsShop", Harness.Screen);
		Assert.DoesNotContain("QuestionDialog", Harness.Screen);
		Server(u).userCoins = 20;
		LocalTeamLoader.Instance.Team.RefreshUser();
		Harness.Do("wait 1");
		long funds = Server(u).clubFunds;
		Harness.Do("click /Dialogs/ShopDialog/OpenCash");
		Harness.Do("click /Dialogs/ShopDialog/CashShop/ShopCashItem(Clone)/BuyButton");
		Harness.Do("click /UI/QuestionDialog/Button1");
		// With 20 coins, confirming with Button1 leaves 10: the item costs 10 coins and, per the
		// next check, adds 250000 club funds.
		Harness.Until(() => Server(u).userCoins == 10, 10);
		Assert.Equal(funds + 250000, Server(u).clubFunds);
		Harness.Do("click /Dialogs/ShopDialog/CashShop/ShopCashItem(Clone)/BuyButton");
		// The coins drop to 5 on the server after the question is open, so the server refuses the
		// confirm even though the client allowed it.
		Server(u).userCoins = 5;
		Harness.Do("click /UI/QuestionDialog/Button1");
		Harness.Until(() => Shows("coins needs that many coins"), 10);
		// Button0 closes the refusal message and leaves the cash shop in place.
		Harness.Do("click /UI/QuestionDialog/Button0");
		Assert.DoesNotContain("QuestionDialog", Harness.Screen);
		Assert.Contains("CashShop", Harness.Screen);
	}

	[Fact]
	public void CoinsForMoneyAreRefusedByBillingAndAddedWhenPaid()
	{
		User u = Harness.StartInLobby();
		int coins = Server(u).userCoins;
		Harness.Do("click /UI/NavigationMenuBar/ShopButton");
		// Billing refuses this first purchase. A dismissable dialog appears without the raw
		// PURCHASEFAILUREREASON key, and the server's coins do not change.
		Harness.Do("click /Dialogs/ShopDialog/CoinsShop/ShopCoinsItem(Clone)/BuyButton");
		Assert.Contains("DismissableDialog", Harness.Screen);
		Assert.DoesNotContain("PURCHASEFAILUREREASON", Harness.Screen);
		Assert.Equal(coins, Server(u).userCoins);
		Harness.Do("click /UI/DismissableDialog/OK");
		// This flag makes billing pay the next purchase, which must then add 100 coins on the
		// server.
		UnityEngine.Purchasing.StandardPurchasingModule.TestPaysNextPurchase = true;
		Harness.Do("click /Dialogs/ShopDialog/CoinsShop/ShopCoinsItem(Clone)/BuyButton");
		Harness.Until(() => Server(u).userCoins == coins + 100, 10);
	}

	[Fact]
	public void DailyPrizePackOpens()
	{
		User u = Harness.StartInLobby();
		// Adds a pack with id 4 through the debug call. The list labels it as a legendary pack.
		Harness.Do("call PrizePacksService.DebugAddPack {\"id\":4}");
		Harness.Do("click /UI/NavigationMenuBar/PrizesButton");
		Harness.Until(() => Shows("openButton"), 10);
		Assert.Contains("\"Legendary pack x1\"", Harness.Screen);
		Harness.Do("click /Dialogs/PrizePackDialog/Packs/PrizePack(Clone)/openButton");
		Harness.Until(() => Shows("PrizePackResultDialog"), 10);
		Assert.Equal(new[] { 4 }, GameServer.Shop.Unopened(u.id));
		// the way back is shown once the cards are revealed
		Harness.Until(() => NavigationMenuBar.Instance.BackButton.gameObject.activeInHierarchy, 10);
		Harness.Do("click /UI/NavigationMenuBar/BackButton");
		Assert.DoesNotContain("PrizePackResultDialog", Harness.Screen);
		Assert.Contains("PrizePackDialog", Harness.Screen);
		// a legendary pack's prize is most often a player: he joins the squad under the prize's team player id and shows on the result's own card
		for (int i = 0; i < 19; i++)
			GameServer.Shop.AddPack(u.id, PrizePackQuality.LEGENDARY);
		Prize won = null;
		// opens the packs one after another (back to the list between them) until a card is a player's, or is not
		Action<bool> openUntilPlayer = player =>
		{
			for (int tries = 0; (won?.prizeCategory == PrizeCategory.PLAYERS) != player; tries++)
			{
				Assert.True(tries < 10);
				if (won != null)
					Harness.Do("click /UI/NavigationMenuBar/BackButton");
				Harness.Do("click /Dialogs/PrizePackDialog/Packs/PrizePack(Clone)#5/openButton");
				Harness.Until(() => Shows("PrizePackResult(Clone)") && NavigationMenuBar.Instance.BackButton.gameObject.activeInHierarchy, 10);
				won = PrizePackResultDialog.Instance.PrizeTable.PrizeList.List[0];
			}
		};
		openUntilPlayer(true);
		// The prize's value is the teamPlayerID as text and its title is "first last". A squad
		// player must match both.
		Harness.Until(() => LocalTeamLoader.Instance.Team.Players.Any(p => p.UserPlayer.teamPlayerID.ToString() == won.value && p.BasePlayer.firstName + " " + p.BasePlayer.lastName == won.title), 10);
		PlayerCard card = UnityEngine.Object.FindObjectOfType<PrizePackResultItem>().PlayerCard;
		Assert.True(card.gameObject.activeInHierarchy);
		Assert.Equal(won.value, card.Player.UserPlayer.teamPlayerID.ToString());
		// a later card that is no player shows no player's value
		openUntilPlayer(false);
		// For a non-player prize, the result card keeps its PlayerValue hidden.
		Assert.False(UnityEngine.Object.FindObjectOfType<PrizePackResultItem>().PlayerValue.gameObject.activeInHierarchy);
	}

	[Fact]
	public void PrizePackOpenedOnAnotherDeviceIsRefusedAndLeavesTheList()
	{
		User u = Harness.StartInLobby();
		Harness.Do("click /UI/NavigationMenuBar/PrizesButton");
		Harness.Until(() => Shows("openButton"), 10);
		// Emptying the server's unopened list acts like the pack being opened elsewhere, so the
		// open click is refused.
		GameServer.Shop.Unopened(u.id).Clear();
		Harness.Do("click /Dialogs/PrizePackDialog/Packs/PrizePack(Clone)/openButton");
		Harness.Until(() => Shows("The prize pack could not be opened."), 10);
		Harness.Do("click /UI/QuestionDialog/Button0");
		Assert.Contains("PrizePackDialog", Harness.Screen);
		// After the refusal is closed, the pack is dropped from the list, so no openButton is
		// left.
		Assert.DoesNotContain("openButton", Harness.Screen);
	}


	[Fact]
	public void HomeShowsRankProgress()
	{
		User u = Harness.StartInLobby();
		string bar = Harness.Screen.Substring(Harness.Screen.IndexOf("RankProgress"));
		// Cuts the dump between RankProgress and TeamHistory, so the rank number has to be inside
		// the progress bar. It assumes TeamHistory comes after it.
		Assert.Contains("UINumber \"" + (int)u.userRank + "\"", bar.Substring(0, bar.IndexOf("TeamHistory")));
	}

	[Fact]
	public void InviteAndTrackingGoToTheirStandIns()
	{
		Harness.StartInLobby();
		Harness.Do("click /Home/InviteFriends");
		// The invite button records a social checkpoint call, which Checkpoint.Calls lists.
		Assert.Contains("Social Social_FriendInvited Facebook 0", Checkpoint.Calls);
		Assert.Equal("YOUR_APPSFLYER_DEV_KEY", AppsFlyer.AppsFlyerKey);
	}

	[Fact]
	public void EmptySearchSaysNobodyMatches()
	{
		Harness.StartInLobby();
		Harness.Do("click /Home/ShowFindFriend");
		Harness.Do("type /FindFriend/searchText no-such-manager");
		Harness.Do("click /FindFriend/searchButton");
		Harness.Do("wait 2");
		Assert.Contains("No users found", Harness.Screen);
		// A search with no match shows the message and builds no result rows.
		Assert.DoesNotContain("AddFriendRow(Clone)", Harness.Screen);
	}

	[Fact]
	public void PrizePackBuyWithoutCoinsOpensTheCoinsShop()
	{
		User u = Harness.StartInLobby();
		Server(u).userCoins = 0;
		LocalTeamLoader.Instance.Team.RefreshUser();
		Harness.Do("wait 1");
		Harness.Do("click /UI/NavigationMenuBar/ShopButton");
		Harness.Do("click /Dialogs/ShopDialog/OpenPacks");
		// the silver pack is on sale: its full price beside the sale price, not as a plain price
		Assert.Contains("cost \"30\"\n          saleCost \"25\"", Harness.Screen);
		Assert.DoesNotContain("cost2 \"30\"", Harness.Screen);
		// With 0 coins the pack buy goes to the coins shop. Nothing is opened and the server keeps
		// 0 coins.
		Harness.Do("click /Dialogs/ShopDialog/PacksShop/ShopPackItem(Clone)/BuyButton");
		Assert.Contains("CoinsShop", Harness.Screen);
		Assert.DoesNotContain("PrizePackResultDialog", Harness.Screen);
		Assert.Equal(0, Server(u).userCoins);
	}

	/// <summary>
	/// Makes a and b friends on the server alone. b invites a, then the newest message from b to a
	/// is accepted. Last throws if no such message exists.
	/// </summary>
	static void Befriend(User a, User b)
	{
		Get("client/friends/sendFriendsInvite?userID=" + b.id + "&friendUserID=" + a.id);
		Get("client/friends/acceptFriendsInvite?messageID=" + GameServer.Social.Messages.Values.Last(m => m.fromUserID == b.id && m.toUserID == a.id).messageID);
	}

	[Fact]
	public void FriendChallengeSentIsDeclinedThenAcceptedIntoTheMatch()
	{
		User u = Harness.StartInLobby(), other = Harness.NewUser();
		Befriend(u, other);
		Harness.Do("click /Home/ShowFindFriend");
		Harness.Until(() => Shows("FriendRow(Clone)"), 15);
		// an offline friend can't be challenged; once his game polls the HUD he is online
		Assert.DoesNotContain("VSButton", Harness.Screen);
		// One HUD poll as the other user marks him online, which is what brings the VSButton onto
		// his row.
		Get("client/hudService/poll?userID=" + other.id);
		Harness.Until(() => Shows("VSButton"), 15);
		// Newest challenge sent by u. Each new VSButton click creates a new message, which is why
		// the id is compared below.
		Func<MessageNotification> sent = () => GameServer.Social.Messages.Values.LastOrDefault(m => m.fromUserID == u.id && m.type == MESSAGE_TYPE.NEW_FRIENDS_CHALLENGE);
		Harness.Do("click /FindFriend/FriendsList/FriendRow(Clone)/VSButton");
		Harness.Until(() => sent() != null, 10);
		// polled a few times while it waits, the challenge is held once, with its latest status
		Harness.Do("wait 11");
		// The other rejects the challenge over the server, and the lobby learns of it through its
		// own polling.
		Get("client/hudService/challengeResponse?userID=" + other.id + "&respondingToMessageID=" + sent().messageID + "&challengeResponse=REJECTED");
		Harness.Until(() => Shows("Challenge declined"), 15);
		// Single throws if the HUD holds the challenge twice, so this checks both that it is held
		// once and that its status is REJECTED.
		Assert.Equal(MESSAGE_STATUS.FRIENDS_CHALLENGE_REJECTED, HUDService.Instance.Challenges.Single(m => m.messageID == sent().messageID).status);
		Harness.Do("click /UI/DismissableDialog/OK");
		// Remembers the rejected challenge so the next wait only passes for a newly sent one.
		int first = sent().messageID;
		// the device Back key leaves the wait, and the menu bar it gives back cancels the challenge
		Harness.Do("click /FindFriend/FriendsList/FriendRow(Clone)/VSButton");
		Harness.Until(() => sent().messageID != first && Shows("WaitingDialog"), 10);
		Harness.Do("key Escape");
		Assert.DoesNotContain("WaitingDialog", Harness.Screen);
		Harness.Do("click /UI/NavigationMenuBar/HomeButton");
		// The Home button, shown again after Escape, cancels the still-pending challenge on the
		// server.
		Harness.Until(() => sent().status == MESSAGE_STATUS.FRIENDS_CHALLENGE_CANCELED, 10);
		first = sent().messageID;
		Harness.Do("click /Home/ShowFindFriend");
		Harness.Until(() => Shows("FriendRow(Clone)"), 15);
		Harness.Do("click /FindFriend/FriendsList/FriendRow(Clone)/VSButton");
		Harness.Until(() => sent().messageID != first, 10);
		Get("client/hudService/challengeResponse?userID=" + other.id + "&respondingToMessageID=" + sent().messageID + "&challengeResponse=ACCEPTED");
		// Acceptance must take the lobby into a match set up in FriendMode.
		Harness.Until(() => MatchGlobals.Exists && MatchMaking.Instance.SelectedMatchType == privivan.MatchSupport.MatchRules.MatchType.FriendMode, 15);
	}

	[Fact]
	public void LeaderboardPagesOnToTheSecondPage()
	{
		// Creates guest users until 30 non-robot users exist, so the leaderboard needs a second
		// page.
		while (GameServer.Users.All.Values.Count(x => !x.robot) < 30)
			Get("public/registration/createGuestUser");
		Harness.StartInLobby();
		Harness.Do("click /Home/ShowLeaderboards");
		// More than 25 results means a second page has been loaded. Position 26 must be drawn, and
		// ids must not repeat across the pages.
		Harness.Until(() => Leaderboards.Instance.Results.Count > 25, 10);
		Assert.Contains("position \"26\"", Harness.Screen);
		Assert.Equal(Leaderboards.Instance.Results.Count, Leaderboards.Instance.Results.Select(r => r.id).Distinct().Count());
	}

	[Fact]
	public void MonthlyChallengeResetStartsTheCountsAgain()
	{
		User u = Harness.StartInLobby();
		int coins = Server(u).userCoins;
		Harness.Do("click /Home/ShowChallengeMatch");
		Harness.Until(() => Shows("Challenge(Clone)"), 10);
		Harness.Do("click /ChallengeMatch/Challenges/Challenge(Clone)/ViewButton");
		Harness.Until(() => Shows("ProgressRow(Clone)"), 10);
		// The debug button on a progress row makes a challenge PENDING on the server, and the test
		// waits for that.
		Harness.Do("click /ChallengeMatchProgress/ProgressTable/ProgressRow(Clone)/DebugButton");
		Harness.Until(() => Get("client/challenges?userID=" + u.id).Contains("\"PENDING\""), 10);
		// Played is set to 3 so that after the reset the row reads "0/3", counts started again.
		// The reset must clear PENDING and pay no coins.
		GameServer.Users.Records[u.id].Played = 3;
		Harness.Do("click /ChallengeMatchProgress/ProgressTable/ResetButton");
		Harness.Do("wait 2");
		Assert.DoesNotContain("PENDING", Get("client/challenges?userID=" + u.id) + Harness.Screen);
		Assert.Contains("\"0/3\"", Harness.Screen);
		Assert.Equal(coins, Server(u).userCoins);
	}

	[Fact]
	public void LegendPlayerIsBoughtWithCoinsAndRefusedWithout()
	{
		User u = Harness.StartInLobby();
		Server(u).userCoins = 0;
		LocalTeamLoader.Instance.Team.RefreshUser();
		Harness.Do("wait 1");
		Harness.Do("click /UI/NavigationMenuBar/ShopButton");
		Harness.Do("click /Dialogs/ShopDialog/OpenLegends");
		// Both the page and its buy control must exist before the click.
		Harness.Until(() => Shows("LegendPage(Clone)") && Shows("buyVisibility"), 10);
		Harness.Do("click /Dialogs/ShopDialog/LegendsShop/LegendPage(Clone)/buyVisibility");
		Assert.Contains("CoinsShop", Harness.Screen);
		Assert.DoesNotContain("QuestionDialog", Harness.Screen);
		Server(u).userCoins = 1000;
		LocalTeamLoader.Instance.Team.RefreshUser();
		Harness.Do("wait 1");
		Harness.Do("click /Dialogs/ShopDialog/OpenLegends");
		Harness.Until(() => Shows("LegendPage(Clone)") && Shows("buyVisibility"), 10);
		// Reads the price of the page's player from LegendPlayersService. With 1000 coins, the
		// server must keep 1000 minus that price.
		PSBPage page = GameObject.Find("/Dialogs/ShopDialog/LegendsShop/LegendPage(Clone)").GetComponent<PSBPage>();
		int price = LegendPlayersService.Instance.Find(page.player).price;
		Harness.Do("click /Dialogs/ShopDialog/LegendsShop/LegendPage(Clone)/buyVisibility");
		Harness.Do("click /UI/QuestionDialog/Button1");
		Harness.Until(() => page.boughtVisibility.activeSelf, 10);
		Assert.Equal(1000 - price, Server(u).userCoins);
		// The bought legend joins the server's squad for u's active team, matched by base player
		// id.
		Assert.Contains(GameServer.Teams.Squad(u.activeUserTeamID), p => p.basePlayerID == page.player.BasePlayer.playerID);
	}

	[Fact]
	public void FailedHudPollsKeepPolling()
	{
		User u = Harness.StartInLobby(), other = Harness.NewUser();
		Get("client/friends/sendFriendsInvite?userID=" + other.id + "&friendUserID=" + u.id);
		// Removing u from the server makes each HUD poll fail for 12. The request stays unseen
		// until the record is put back, and then it must still arrive, so polling went on.
		User saved = Server(u);
		GameServer.Users.All.Remove(u.id);
		Harness.Do("wait 12");
		Assert.Empty(HUDService.Instance.ReceivedFriendRequests);
		GameServer.Users.All[u.id] = saved;
		Harness.Until(() => HUDService.Instance.ReceivedFriendRequests.Count == 1, 15);
	}

	[Fact]
	public void ReceivedFriendRequestDeclinedLeavesNoMessage()
	{
		User u = Harness.StartInLobby(), other = Harness.NewUser();
		// The invite's message id comes back in the body, so the test can check that the server
		// deleted it after the decline.
		int id = int.Parse(Get("client/friends/sendFriendsInvite?userID=" + other.id + "&friendUserID=" + u.id));
		Harness.Do("click /Home/ShowFindFriend");
		Harness.Until(() => Shows("FriendRequestRow(Clone)"), 10);
		Harness.Do("click /FindFriend/FriendsList/FriendRequestRow(Clone)/Open");
		Harness.Do("click /Dialogs/FriendRequestDialog/DeclineButton");
		Harness.Until(() => !GameServer.Social.Messages.ContainsKey(id), 10);
		Harness.Do("wait 1");
		Assert.DoesNotContain("WebRequestErrorDialog", Harness.Screen);
		// Declining sends the other a FRIENDS_INVITE_REJECTED message and raises no web error
		// dialog.
		Assert.Contains(GameServer.Social.Messages.Values, m => m.toUserID == other.id && m.type == MESSAGE_TYPE.FRIENDS_INVITE_REJECTED);
		Assert.False(GameServer.Social.AreFriends(u.id, other.id));
		Harness.Do("click /UI/NavigationMenuBar/HomeButton");
		Harness.Do("click /Home/ShowFindFriend");
		Assert.DoesNotContain("FriendRequestRow(Clone)", Harness.Screen);
	}

	[Fact]
	public void FailedChallengeLeavesChallengesAndHudPollingOpen()
	{
		// This user is made by createGuestUser only, which leaves him without a drafted team, so
		// challenging him fails on the server.
		User u = Harness.StartInLobby(), other = JsonManager.Deserialize<User>(Get("public/registration/createGuestUser")), third = Harness.NewUser();
		Befriend(u, other);
		Get("client/hudService/poll?userID=" + other.id);
		Harness.Do("click /Home/ShowFindFriend");
		Harness.Until(() => Shows("FriendRow(Clone)"), 15);
		Harness.Do("click /FindFriend/FriendsList/FriendRow(Clone)/VSButton");
		Harness.Until(() => Shows("WebRequestErrorDialog"), 10);
		// The error dialog names the friend and says he has no drafted team.
		Assert.Contains("UIMessageText \"" + other.userName + " has no drafted team yet\"", Harness.Screen);
		Harness.Do("click /UI/WebRequestErrorDialog/OK");
		// After the failure, a new friend request must still arrive through polling, and the
		// VSButton must still send a challenge that gets the same error.
		Get("client/friends/sendFriendsInvite?userID=" + third.id + "&friendUserID=" + u.id);
		Harness.Until(() => Shows("FriendRequestRow(Clone)"), 15);
		Harness.Do("click /FindFriend/FriendsList/FriendRow(Clone)/VSButton");
		Harness.Until(() => Shows("has no drafted team yet"), 10);
	}
}
