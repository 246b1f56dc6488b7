/*
 * Builds the lobby scene from SceneKit helpers: roots and children with their components, buttons
 * that name a target and a method through PersistentCall, row and item prefabs, and entries in
 * Values, Elements and Paths keyed by an object's name, a dot and a field. One Navigation root
 * carries LobbyFunctions, whose methods the menu bar and the home screens' buttons call. Some
 * steps read back what earlier ones stored, so the order of calls matters, as where the shop's
 * item prefabs are looked up again by their Values key.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScenes
{
	/// <summary>The lobby's screens: the navigator, the screens LobbyNavigation shows,
	/// the lobby's dialogs, and the menu bar's buttons wired to LobbyFunctions.</summary>
	static void LobbyScreens()
	{
		// The navigator root carries every lobby-wide component, and f, InviteFriends and
		// LobbyNavigation below are all fetched from this one object.
		GameObject nav = Root("Navigation", typeof(LobbyNavigation), typeof(LobbyFunctions), typeof(NavigationFunctions), typeof(FriendSearchFunctions),
			typeof(LobbyAudioClips), typeof(InviteFriends), typeof(LeagueManager), typeof(BackOnEscape));
		Values["Navigation.provider"] = "facebook";
		Values["Navigation.Friends"] = null;
		LobbyFunctions f = nav.GetComponent<LobbyFunctions>();
		// The menu bar's buttons already exist, so they are wired to LobbyFunctions at runtime
		// through Wire rather than through Call's saved calls.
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
		GameObject manager = Child(header, "Manager", typeof(TeamUserProfile));
		manager.GetComponent<TeamUserProfile>().TeamType = Team.Types.Local;
		// A null name makes the manager object itself the button, with OnClick on its
		// TeamUserProfile as the method to call.
		Call(manager, null, manager.GetComponent<TeamUserProfile>(), "OnClick");
		// beside the local manager, the editor of the manager's picture
		Call(header, "EditPicture", nav.GetComponent<LobbyNavigation>(), "ShowUserPictureEditor");
		Child(header, "Prizes", typeof(PrizePackCounter));
		Child(header, "Invites", typeof(InviteCounter));
		Child(header, "DailyChallenges", typeof(DailyChallengeCounter));
		Root("Footer", typeof(RectTransform));
		GameObject row = Root("NewsTicker", typeof(RectTransform), typeof(NewsTicker));
		Values["NewsTicker.Velocity"] = -100f;
		Values["NewsTicker.NewsTickerItemPrefab"] = Prefab("NewsTickerItem", typeof(NewsTickerItem), typeof(UIText), typeof(Button)).GetComponent<NewsTickerItem>();

		GameObject home = Root("Home", typeof(RectTransform));
		Child(home, "Headline", typeof(HeadlineNews));
		GameObject news = Child(home, "News", typeof(RectTransform), typeof(PagesNewsArticle));
		// Each scroll-pages child gets its own PageNewsArticle child: Article under the display
		// pages, Selector under the selection pages.
		Child(Child(news, "DisplayScrollPages", typeof(Renrivan.UIPages)), "Article", typeof(PageNewsArticle));
		Child(Child(news, "SelectionScrollPages", typeof(Renrivan.UIPages)), "Selector", typeof(PageNewsArticle));
		Values["Article.PagesNewsArticle"] = null;
		Values["DisplayScrollPages.loop"] = true;
		Child(home, "Tip", typeof(TipOfTheDayDisplay));
		// RankBar stores its label under RankProgress.UIProgressAmountText, so the next key shares
		// the same RankProgress prefix.
		RankBar(home, "RankProgress");
		Values["RankProgress.ImmediateMode"] = true;
		Child(home, "TeamHistory", typeof(TeamHistoryStats));
		Call(home, "InviteFriends", nav.GetComponent<InviteFriends>(), "DoInvite");
		// Each listed name is both a child's name and the LobbyFunctions method that child calls,
		// e.g. a ShowSquad child calling f.ShowSquad.
		Buttons(home, f, "ShowMatchTypes", "ShowSquad", "ShowLeague", "ShowLeaderboards", "ShowFindFriend", "ShowChallengeMatch", "ShowPrizes", "ShowShop", "ShowPlayerSearchBasic");
		Buttons(Root("MatchTypes", typeof(RectTransform)), f, "StartRankedMatch", "StartQuickMatch", "ShowChallengeMatch", "ShowTournaments", "StartPracticeMatch");

		// Row returns the row prefab, so the view button is found or made under the prefab, not
		// under the table.
		row = Row(Child(Root("ChallengeMatch", typeof(RectTransform)), "Challenges", typeof(MonthlyChallengesTable), typeof(ScrollRect)), "MonthlyChallengeRowPrefab", "Challenge", typeof(MonthlyChallengeUI));
		Call(row, "ViewButton", row.GetComponent<MonthlyChallengeUI>(), "ShowChallengeProgress");
		GameObject progress = Child(Root("ChallengeMatchProgress", typeof(RectTransform)), "ProgressTable", typeof(ChallengeMatchProgressTable), typeof(ScrollRect));
		row = Row(progress, "RowPrefab", "ProgressRow", typeof(ChallengeMatchProgressRow));
		Call(row, "DebugButton", row.GetComponent<ChallengeMatchProgressRow>(), "DebugToggle");
		Call(progress, "StartButton", progress.GetComponent<ChallengeMatchProgressTable>(), "StartChallenge");
		Call(progress, "ResetButton", progress.GetComponent<ChallengeMatchProgressTable>(), "ResetChallenge");
		Root("DailyChallenge", typeof(RectTransform), typeof(DailyChallengeCounter));

		GameObject find = Root("FindFriend", typeof(RectTransform), typeof(FriendsMenu));
		FriendsMenu menu = find.GetComponent<FriendsMenu>();
		Child(find, "searchText", typeof(Renrivan.UITextInputField));
		Call(find, "searchButton", menu, "OnSearch");
		Call(find, "BackButton", menu, "OnBack");
		GameObject friends = Child(find, "FriendsList", typeof(FriendsTable), typeof(ScrollRect));
		// Both friend lists use the field name FriendRowPrefab, but Row prefixes the table's name,
		// so the keys differ: FriendsList.FriendRowPrefab here and SearchResults.FriendRowPrefab
		// for the search results.
		row = Row(friends, "FriendRowPrefab", "FriendRow", typeof(FriendRow));
		// the challenge button shows for a friend who is online
		Values["FriendRow.vsVisibility"] = new[] { Call(row, "VSButton", row.GetComponent<FriendRow>(), "SendChallenge") };
		Call(row, "Manager", row.GetComponent<FriendRow>(), "OnClickManager");
		row = Row(friends, "FriendRequestRowPrefab", "FriendRequestRow", typeof(FriendRequestRow));
		Call(row, "Open", row.GetComponent<FriendRequestRow>(), "ShowRequest");
		GameObject results = Child(find, "SearchResults", typeof(FriendSearchTable), typeof(ScrollRect));
		row = Row(results, "FriendRowPrefab", "AddFriendRow", typeof(AddFriendRow));
		Call(row, "Button", row.GetComponent<AddFriendRow>(), "SendFriendRequest");
		Call(row, "VSButton", row.GetComponent<AddFriendRow>(), "SendChallenge");
		Call(row, "Manager", row.GetComponent<AddFriendRow>(), "OnClickManager");
		Values["FindFriend.modeVisibility"] = new[] { friends, results };
		GameObject notes = Child(Root("Notifications", typeof(RectTransform)), "NotificationsTable", typeof(NotificationsTable), typeof(ScrollRect));
		row = Row(notes, "RowPrefab", "Notification", typeof(NotificationCell));

		GameObject boards = Root("Leaderboards", typeof(RectTransform));
		GameObject board = Child(boards, "LeaderboardTable", typeof(LeaderboardsTable), typeof(ScrollRect));
		Child(board, "ourRow", typeof(LeaderboardRow));
		// ourRow is a plain child of the table, while the repeated rows come from the Leaderboard
		// prefab.
		row = Row(board, "prefab", "Leaderboard", typeof(LeaderboardRow));
		Call(row, "Manager", row.GetComponent<LeaderboardRow>(), "OnClick");
		// One child per SELECTION_CHOICE value, named after that value, so its Values key (the
		// value's name plus .choice) lines up with the child's name; Call keeps the Button already
		// listed in the child's components instead of adding a second.
		foreach (privivan.gameLobbyLib.LeaderBoardChoices.SELECTION_CHOICE c in Enum.GetValues(typeof(privivan.gameLobbyLib.LeaderBoardChoices.SELECTION_CHOICE)))
		{
			Values[c + ".choice"] = c;
			GameObject choice = Child(boards, c.ToString(), typeof(LeaderboardChoice), typeof(Button));
			Call(choice, null, choice.GetComponent<LeaderboardChoice>(), "SetChoice");
		}

		GameObject league = Prefab("League", typeof(RectTransform));
		row = Row(Child(league, "LeagueTable", typeof(LeagueTable), typeof(ScrollRect)), "RowPrefab", "LeagueRow", typeof(LeagueTableRow));
		// Each cell child is named after its type, e.g. LeaguePointsCell.
		foreach (Type cell in new[] { typeof(LeagueTeamIDCell), typeof(LeagueGamesPlayedCell), typeof(LeagueGoalDifferenceCell), typeof(LeaguePointsCell) })
			Child(row, cell.Name, cell);
		// Navigation.LeaguePrefab holds the league prefab's RectTransform, not the GameObject.
		Values["Navigation.LeaguePrefab"] = league.GetComponent<RectTransform>();

		GameObject dialogs = Root("Dialogs", typeof(Canvas));
		GameObject user = Child(dialogs, "SelectedUserDialog", typeof(SelectedUserDialog));
		Child(user, "UserProfile", typeof(TeamUserProfile));
		Child(user, "TeamProfile", typeof(TeamProfile));
		Call(user, "ShowTeamButton", user.GetComponent<SelectedUserDialog>(), "ShowTeam");
		Child(user, "UserHistory", typeof(TeamHistoryStats));
		GameObject team = Child(dialogs, "SelectedTeamDialog", typeof(SelectedTeamDialog));
		Child(team, "TeamProfile", typeof(TeamProfile));
		// The team row is a prefab whose whole object is the button, stored under
		// TeamTable.RowPrefab before the TeamTable child is made.
		row = Prefab("TeamRow", typeof(TeamTableRow));
		Call(row, null, row.GetComponent<TeamTableRow>(), "OnClick");
		Values["TeamTable.RowPrefab"] = row.GetComponent<TeamTableRow>();
		Child(team, "TeamTable", typeof(TeamTable));
		// Call returns the button object, so the array holds the EditTeamButton itself.
		Values["SelectedTeamDialog.showIfUserTeam"] = new[] { Call(team, "EditTeamButton", team.GetComponent<SelectedTeamDialog>(), "ShowLogoEditor") };
		// FriendRequestDialog gets AcceptButton, DeclineButton and BlockButton, each calling the
		// method of the same name on the dialog.
		Dialog(dialogs, typeof(FriendRequestDialog), "Accept", "Decline", "Block");
		GameObject shop = Child(dialogs, "ShopDialog", typeof(ShopDialog), typeof(ShopNavigation));
		foreach (string area in new[] { "Coins", "Cash", "Packs", "Legends", "Badges", "Avatars" })
			Call(shop, "Open" + area, shop.GetComponent<ShopNavigation>(), "Open" + area);
		With[typeof(ShopPackItem)] = new[] { typeof(LayoutElement) };
		// The count is the integer value of PrizePackQuality.Max.
		Elements["ShopPackItem.images"] = (int)privivan.gameLobbyLib.PrizePackQuality.Max;
		// Items stores each prefab's component under the list name and .ItemPrefab, e.g.
		// PacksShop.ItemPrefab, which the loop below reads back.
		Values["ShopDialog.coins"] = Items(shop, "CoinsShop", typeof(ShopCoinsTable), typeof(ShopCoinsItem));
		Values["ShopDialog.cash"] = Items(shop, "CashShop", typeof(ShopCashTable), typeof(ShopCashItem));
		Values["ShopDialog.packs"] = Items(shop, "PacksShop", typeof(ShopPacksTable), typeof(ShopPackItem));
		Values["ShopDialog.badges"] = Items(shop, "BadgesShop", typeof(ShopBadgeTable), typeof(ShopBadgeItem));
		Values["ShopDialog.avatars"] = Items(shop, "AvatarsShop", typeof(ShopAvatarTable), typeof(ShopAvatarItem));
		// an item's price, or on sale its full price beside the sale price (with why)
		foreach (string list in new[] { "PacksShop", "AvatarsShop" })
		{
			// The cast holds because Items stored a component, and the prefab's name is its type's
			// name, so the keys become e.g. ShopPackItem.notSaleVisible and
			// ShopAvatarItem.saleVisible.
			GameObject item = ((Component)Values[list + ".ItemPrefab"]).gameObject;
			Values[item.name + ".notSaleVisible"] = new[] { Child(item, "Price") };
			Values[item.name + ".saleVisible"] = new[] { Child(item, "Sale") };
		}
		foreach (string item in new[] { "ShopPackItem.", "ShopSaleItem." })
		{
			// Sale fields sit under a Sale child and the full price under Price, matching the
			// Price and Sale children the loop above adds to the pack item.
			Paths[item + "cost"] = "Sale/cost";
			Paths[item + "cost2"] = "Price/cost2";
			Paths[item + "saleCost"] = "Sale/saleCost";
			Paths[item + "saleDescription"] = "Sale/saleDescription";
		}
		GameObject legends = Child(shop, "LegendsShop", typeof(LegendPlayerSearchPages), typeof(RectTransform));
		GameObject legend = Child(legends, "LegendPage", typeof(PSBPage));
		Call(legend, "buyVisibility", legend.GetComponent<PSBPage>(), "Buy");
		Elements["PlayerSearchPages.cardBacks"] = Enum.GetValues(typeof(privivan.MatchSupport.MatchPlayer.PlayerStarLevel)).Length;
		Elements["PlayerSearchPages.RatingColors"] = 5;
		Values["ShopDialog.legends"] = legends;
		// Three offers here, and three sprites are counted for each of the cash and coins items
		// below.
		Values["CashShop.coinsForCash"] = new[]
		{
			new ShopCashItem.CoinsForCash { coins = 10, cash = 250000, title = "", iconID = 1, name = "Bag of cash" },
			new ShopCashItem.CoinsForCash { coins = 50, cash = 1250000, title = "", iconID = 2, name = "Case of cash" },
			new ShopCashItem.CoinsForCash { coins = 100, cash = 2500000, title = "Best value", iconID = 3, name = "Safe of cash" },
		};
		Elements["ShopCashItem.sprites"] = Elements["ShopCoinsItem.sprites"] = 3;
		Elements["PrizePacksItem.timerDigits"] = 6;
		GameObject packs = Child(dialogs, "PrizePackDialog", typeof(PrizePackDialog));
		GameObject pack = Prefab("PrizePack", typeof(PrizePacksItem));
		Call(pack, "openButton", pack.GetComponent<PrizePacksItem>(), "Open");
		Call(pack, "buyButton", pack.GetComponent<PrizePacksItem>(), "Buy");
		Values["Packs.ItemPrefab"] = pack.GetComponent<PrizePacksItem>();
		Child(packs, "Packs", typeof(PrizePacksTable));
		Child(dialogs, "PrizePackResultDialog", typeof(PrizePackResultDialog));
		// as Unity serializes them, the grades' strings are never null, so a pack opens with its animation
		Values["PrizePackResultDialog.grades"] = Array.ConvertAll(new int[5], i => new PrizePackResultDialog.GradeSpecifics { animationState = "" });
		With[typeof(PrizePackResultItem)] = new[] { typeof(LayoutElement) };
		// a result card holds its own player card, which a player prize fills; the player's value and nationality sit on it and hide with it
		GameObject result = Prefab("PrizePackResult", typeof(PrizePackResultItem));
		// Each of these fields maps to a path under the Card child, e.g. PrizePackResultItem.flag
		// to Card/flag.
		foreach (string field in new[] { "PlayerValue", "flag", "nationalityText" })
			Paths["PrizePackResultItem." + field] = "Card/" + field;
		GameObject card = Child(result, "Card", typeof(PlayerCard));
		Child(card, "UIPlayerNameText", typeof(UIText));
		Values["PrizePackResult.PlayerCard"] = card.GetComponent<PlayerCard>();
		Values["PrizeTable.ItemPrefab"] = result.GetComponent<PrizePackResultItem>();
		Elements["PrizePackResultDialog.cardGradeColors"] = Enum.GetValues(typeof(privivan.gameLobbyLib.PrizeGrade)).Length;
	}

	/// <summary>A rank progress bar: PositionText places its TextMeshPro label of the change inside it.</summary>
	static GameObject RankBar(GameObject parent, string name)
	{
		GameObject bar = Child(parent, name, typeof(RectTransform), typeof(TeamRankProgressBar));
		// The label is stored as its UIText under the bar's name, e.g.
		// RankProgress.UIProgressAmountText.
		Values[name + ".UIProgressAmountText"] = Child(bar, "Change", typeof(RectTransform), typeof(UIText), typeof(TMPro.TextMeshProUGUI)).GetComponent<UIText>();
		return bar;
	}

	/// <summary>A table's row prefab: the row component and a cell for the TableView.</summary>
	static GameObject Row(GameObject table, string field, string name, Type row)
	{
		// A row type that already derives from TableViewCell is passed alone; otherwise a
		// TableViewCell is added beside it, so GetComponent below finds a cell either way.
		GameObject go = typeof(Tacticsoft.TableViewCell).IsAssignableFrom(row) ? Prefab(name, row) : Prefab(name, typeof(Tacticsoft.TableViewCell), row);
		Values[table.name + "." + field] = go.GetComponent<Tacticsoft.TableViewCell>();
		return go;
	}

	/// <summary>A shop list and its item prefab with a Buy button.</summary>
	static GameObject Items(GameObject shop, string name, Type list, Type item)
	{
		// The list is a child of the shop, while the item prefab is a root named after its type,
		// e.g. ShopCoinsItem.
		GameObject go = Child(shop, name, list), prefab = Prefab(item.Name, item);
		// Every item's BuyButton calls a method named Buy on the item component.
		Call(prefab, "BuyButton", prefab.GetComponent(item), "Buy");
		Values[name + ".ItemPrefab"] = prefab.GetComponent(item);
		return go;
	}

	/// <summary>A dialog with a button for each of its answers.</summary>
	static void Dialog(GameObject parent, Type dialog, params string[] answers)
	{
		GameObject go = Child(parent, dialog.Name, dialog);
		foreach (string a in answers)
			Call(go, a + "Button", go.GetComponent(dialog), a);
	}

	/// <summary>A button (on parent itself when name is null) that calls target's method, saved as the scene saves it.</summary>
	static GameObject Call(GameObject parent, string name, Component target, string method)
	{
		// With a name, Transform.Find looks for that child (a slash-separated path also works);
		// with null, parent itself becomes the button.
		GameObject go = name == null ? parent : parent.transform.Find(name) != null ? parent.transform.Find(name).gameObject : null;
		if (go == null)
			(go = new GameObject(name)).transform.SetParent(parent.transform, false);
		// A Button already present, such as one from Child's component list, is kept rather than
		// added twice.
		if (go.GetComponent<Button>() == null)
			go.AddComponent<Button>();
		// Each call adds a new PersistentCall, so two Calls on one object leave two of them on it.
		PersistentCall call = go.AddComponent<PersistentCall>();
		call.target = target;
		call.method = method;
		return go;
	}

	/// <summary>A prefab made of these components (its references filled with the scene's).</summary>
	static GameObject Prefab(string name, params Type[] types)
	{
		// The prefab object keeps name as its name; the shop loop relies on this when it builds
		// keys from item.name.
		GameObject go = Root(name, types);
		EngineHost.MakePrefab(go);
		return go;
	}

	/// <summary>Buttons named after the LobbyFunctions method each calls.</summary>
	static void Buttons(GameObject parent, LobbyFunctions f, params string[] methods)
	{
		foreach (string m in methods)
			Call(parent, m, f, m);
	}

	static void Wire(Button button, Action action)
	{
		// RemoveAllListeners drops the button's runtime listeners, so wiring one button again
		// leaves only the newest action; the lambda adapts the Action to onClick's UnityAction.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(() => action());
	}
}
