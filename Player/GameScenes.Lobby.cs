using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScenes
{
	/// <summary>The lobby's screens (jobs 9-22): the navigator, the screens LobbyNavigation shows,
	/// the lobby's dialogs, and the menu bar's buttons wired to LobbyFunctions.</summary>
	static void LobbyScreens()
	{
		GameObject nav = Root("Navigation", typeof(LobbyNavigation), typeof(LobbyFunctions), typeof(NavigationFunctions), typeof(FriendSearchFunctions),
			typeof(ShopNavigation), typeof(LobbyAudioClips), typeof(InviteFriends));
		LobbyFunctions f = nav.GetComponent<LobbyFunctions>();
		NavigationMenuBar bar = NavigationMenuBar.Instance;
		Wire(bar.BackButton, f.Back);
		Wire(bar.PrizesButton, f.ShowPrizes);
		Wire(bar.HomeButton, f.ShowHome);
		Wire(bar.ShopButton, f.ShowShop);
		Wire(bar.TransferButton, f.ShowTransfers);
		Wire(bar.SettingsButton, f.ShowAccount);
		Wire(bar.DailyChallengesButton, f.ShowDailyChallenges);
		Values["Navigation.Canvas"] = Root("Canvas", typeof(Canvas)).GetComponent<Canvas>();

		GameObject header = Root("Header", typeof(RectTransform));
		Child(header, "Manager", typeof(TeamUserProfile), typeof(Button)).GetComponent<TeamUserProfile>().TeamType = Team.Types.Local;
		Child(header, "Prizes", typeof(PrizePackCounter));
		Child(header, "Invites", typeof(InviteCounter));
		Child(header, "DailyChallenges", typeof(DailyChallengeCounter));
		Root("Footer", typeof(RectTransform));
		Root("NewsTicker", typeof(RectTransform), typeof(NewsTicker));
		Values["NewsTicker.NewsTickerItemPrefab"] = Prefab("NewsTickerItem", typeof(NewsTickerItem), typeof(UIText), typeof(Button)).GetComponent<NewsTickerItem>();

		GameObject home = Root("Home", typeof(RectTransform));
		Child(home, "Headline", typeof(HeadlineNews));
		GameObject news = Child(home, "News", typeof(RectTransform), typeof(PagesNewsArticle));
		Child(news, "DisplayScrollPages", typeof(Renrivan.UIPages));
		Child(news, "SelectionScrollPages", typeof(Renrivan.UIPages));
		Child(home, "Tip", typeof(TipOfTheDayDisplay));
		Child(home, "Rank", typeof(TeamRankProgressBar));
		Child(home, "History", typeof(TeamHistoryStats));
		Buttons(home, f, "ShowMatchTypes", "ShowSquad", "ShowLeague", "ShowLeaderboards", "ShowFindFriend", "ShowChallengeMatch", "ShowPrizes", "ShowShop");
		Buttons(Root("MatchTypes", typeof(RectTransform)), f, "StartRankedMatch", "StartQuickMatch", "ShowChallengeMatch", "ShowTournaments", "StartPracticeMatch");

		Table(Root("ChallengeMatch", typeof(RectTransform)), "Challenges", typeof(MonthlyChallengesTable), "MonthlyChallengeRowPrefab", typeof(MonthlyChallengeUI));
		Table(Root("ChallengeMatchProgress", typeof(RectTransform)), "Progress", typeof(ChallengeMatchProgressTable), "RowPrefab", typeof(ChallengeMatchProgressRow));
		Root("DailyChallenge", typeof(RectTransform), typeof(DailyChallengeCounter));

		GameObject find = Root("FindFriend", typeof(RectTransform), typeof(FriendsMenu));
		Child(find, "searchText", typeof(Renrivan.UITextInputField));
		GameObject friends = Table(find, "Friends", typeof(FriendsTable), "FriendRowPrefab", typeof(FriendRow));
		Values["Friends.FriendRequestRowPrefab"] = Prefab("FriendRequestRow", typeof(Tacticsoft.TableViewCell), typeof(FriendRequestRow)).GetComponent<Tacticsoft.TableViewCell>();
		GameObject results = Table(find, "SearchResults", typeof(FriendSearchTable), "FriendRowPrefab", typeof(AddFriendRow));
		Values["FindFriend.modeVisibility"] = new[] { friends, results };
		Root("Friends", typeof(RectTransform));
		Table(Root("Notifications", typeof(RectTransform)), "Table", typeof(NotificationsTable), "RowPrefab", typeof(NotificationCell));

		GameObject boards = Root("Leaderboards", typeof(RectTransform));
		Table(boards, "Table", typeof(LeaderboardsTable), "prefab", typeof(LeaderboardRow));
		foreach (privivan.gameLobbyLib.LeaderBoardChoices.SELECTION_CHOICE c in Enum.GetValues(typeof(privivan.gameLobbyLib.LeaderBoardChoices.SELECTION_CHOICE)))
		{
			Values[c + ".choice"] = c;
			Child(boards, c.ToString(), typeof(LeaderboardChoice), typeof(Button));
		}

		GameObject league = Prefab("League", typeof(RectTransform));
		Table(league, "Table", typeof(LeagueTable), "RowPrefab", typeof(LeagueTableRow));
		Values["Navigation.LeaguePrefab"] = league.GetComponent<RectTransform>();

		GameObject dialogs = Root("Dialogs", typeof(Canvas));
		GameObject user = Child(dialogs, "SelectedUserDialog", typeof(SelectedUserDialog));
		Child(user, "UserProfile", typeof(TeamUserProfile));
		Child(user, "TeamProfile", typeof(TeamProfile));
		Child(dialogs, "SelectedTeamDialog", typeof(SelectedTeamDialog));
		Child(dialogs, "FriendRequestDialog", typeof(FriendRequestDialog));
		Child(dialogs, "ChallengeRequestDialog", typeof(ChallengeRequestDialog));
		Child(dialogs, "BetaDialog", typeof(BetaDialog));
		GameObject shop = Child(dialogs, "ShopDialog", typeof(ShopDialog));
		Child(shop, "coins", typeof(ShopCoinsTable));
		Child(shop, "cash", typeof(ShopCashTable));
		Child(shop, "packs", typeof(ShopPacksTable));
		Child(shop, "legends", typeof(LegendPlayerSearchPages));
		Child(shop, "badges", typeof(ShopBadgeTable));
		Child(shop, "avatars", typeof(ShopAvatarTable));
		foreach (ShopDialog.Areas a in Enum.GetValues(typeof(ShopDialog.Areas)))
			if (a != ShopDialog.Areas.None)
			{
				Values["Tab" + a + ".area"] = a;
				Child(shop, "Tab" + a, typeof(ShopTab), typeof(Button));
			}
		Values["cash.coinsForCash"] = new[]
		{
			new ShopCashItem.CoinsForCash { coins = 10, cash = 250000, title = "", iconID = 1, name = "Bag of cash" },
			new ShopCashItem.CoinsForCash { coins = 50, cash = 1250000, title = "", iconID = 2, name = "Case of cash" },
			new ShopCashItem.CoinsForCash { coins = 100, cash = 2500000, title = "Best value", iconID = 3, name = "Safe of cash" },
		};
		GameObject packs = Child(dialogs, "PrizePackDialog", typeof(PrizePackDialog));
		Child(packs, "Packs", typeof(PrizePacksTable));
		Child(dialogs, "PrizePackResultDialog", typeof(PrizePackResultDialog));
	}

	/// <summary>A prefab made of these components (its references filled with the scene's).</summary>
	static GameObject Prefab(string name, params Type[] types)
	{
		GameObject go = Root(name, types);
		EngineHost.MakePrefab(go);
		return go;
	}

	/// <summary>A table of rows under parent: the data source with its TableView, and its row prefab.</summary>
	static GameObject Table(GameObject parent, string name, Type source, string prefabField, Type row)
	{
		GameObject table = Child(parent, name, source, typeof(ScrollRect));
		Type[] types = typeof(Tacticsoft.TableViewCell).IsAssignableFrom(row) ? new[] { row } : new[] { typeof(Tacticsoft.TableViewCell), row };
		Values[name + "." + prefabField] = Prefab(name + "Row", types).GetComponent<Tacticsoft.TableViewCell>();
		return table;
	}

	/// <summary>Buttons named after the LobbyFunctions method each calls.</summary>
	static void Buttons(GameObject parent, LobbyFunctions f, params string[] methods)
	{
		foreach (string m in methods)
		{
			var call = (Action)Delegate.CreateDelegate(typeof(Action), f, m);
			Child(parent, m, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => call());
		}
	}

	static void Wire(Button button, Action action)
	{
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(() => action());
	}
}
