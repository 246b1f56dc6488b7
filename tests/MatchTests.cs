using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using UnityEngine;
using Xunit;

/// <summary>Jobs 33-41: matchmaking, pre-match, the match and post-match, against the server's robot.</summary>
public class MatchTests
{
	User user;

	Battle Battle { get { lock (Battles.All) return Battles.All.Values.Last(b => b.Users.Any(u => u.id == user.id)); } }
	int Side { get { return Battle.Side(user.id); } }
	static bool In<T>() { return SceneNavigation.Instance is T; }

	void Queue(string entry)
	{
		user = Harness.StartInLobby();
		Harness.Do("click /Home/ShowMatchTypes");
		Harness.Do("click /MatchTypes/" + entry);
		Harness.Until(() => MatchMakingRobotDialog.Exists && MatchMakingRobotDialog.Instance.gameObject.activeInHierarchy, 60);
	}

	void ToPreMatch(string entry = "StartRankedMatch")
	{
		Queue(entry);
		Harness.Do("click /MatchMakingRobotDialog/Accept");
		Harness.Until(() => In<PreMatchNavigation>() && ((PreMatchNavigation)SceneNavigation.Instance).IsPrematchHasStarted() && GameObject.Find("/PreMatch/Setup/Ready") != null, 60);
	}

	static void KickOff()
	{
		Harness.Do("click /PreMatch/Setup/Ready");
		Harness.Until(() => In<MatchNavigation>(), 60);
	}

	static void PlayOut()
	{
		Harness.Until(() => In<PostMatchNavigation>() && MatchEvents.Instance.OutcomeAvailable && ((PostMatchNavigation)SceneNavigation.Instance).OutcomeSafe, 1500);
	}

	static string Text(string path)
	{
		GameObject go = GameObject.Find(path);
		UIText text = go == null ? null : go.GetComponentInChildren<UIText>();
		return text == null ? "" : text.text;
	}

	[Fact]
	public void RankedQueueOffersTheRobotAndFindsTheMatch()
	{
		Queue("StartRankedMatch");
		Assert.Contains(Language.GetEnum(MatchMakerResponse.MATCHING_OUTCOME.WAIT_OFFER_ROBOT), Harness.Screen);
		Harness.Do("click /MatchMakingRobotDialog/Accept");
		Harness.Until(() => MatchEvents.Exists && MatchEvents.Instance.State == MatchEvents.States.PreMatch, 30);
		Assert.Equal(MatchRules.MatchType.BattleMode, Battle.Type);
		Assert.True(Battle.Users[1].robot);
		Harness.Until(() => Harness.Screen.Contains(Battle.Setup.teams[1].teamName) && Harness.Screen.Contains(Language.Get("FOUNDOPPONENT")), 30);
	}

	[Fact]
	public void QuickMatchQueueIsLeftForTheLobby()
	{
		user = Harness.StartInLobby();
		Harness.Do("click /Home/ShowMatchTypes");
		Harness.Do("click /MatchTypes/StartQuickMatch");
		Harness.Until(() => In<PreMatchNavigation>() && MatchMaking.Instance.IsMatching && Harness.Screen.Contains(Language.Get("FINDINGOPPONENT")), 30);
		Assert.Equal(MatchRules.MatchType.UnrankedMode, MatchMaking.Instance.SelectedMatchType);
		Harness.Do("click /UI/NavigationMenuBar/HomeButton");
		Harness.Until(() => In<LobbyNavigation>(), 30);
		EngineHost.Run(20);
		Assert.False(MatchMaking.Instance.IsMatching);
		Assert.False(MatchMakingRobotDialog.Exists && MatchMakingRobotDialog.Instance.gameObject.activeInHierarchy);
		lock (Battles.All)
			Assert.DoesNotContain(Battles.All.Values, b => b.Users.Any(u => u.id == user.id));
	}

	[Fact]
	public void MonthlyChallengeGoesStraightToPreMatch()
	{
		user = Harness.StartInLobby();
		Harness.Do("click /Home/ShowMatchTypes");
		Harness.Do("click /MatchTypes/ShowChallengeMatch");
		Harness.Until(() => GameObject.Find("/ChallengeMatch/Challenges") != null && GameObject.FindObjectOfType<MonthlyChallengeUI>() != null, 30);
		GameObject.FindObjectOfType<MonthlyChallengeUI>().ShowChallengeProgress();
		Harness.Until(() => GameObject.Find("/ChallengeMatchProgress/ProgressTable/StartButton") != null, 30);
		Harness.Do("click /ChallengeMatchProgress/ProgressTable/StartButton");
		Harness.Until(() => In<PreMatchNavigation>() && MatchEvents.Exists && MatchEvents.Instance.State == MatchEvents.States.PreMatch, 60);
		Assert.Equal(MatchRules.MatchType.SoloMonthlyChallengeMode, Battle.Type);
		Assert.False(GameNavigation.showMatchmaking);
	}

	[Fact]
	public void PreMatchTacticsAndWagerReachTheServerAtReadyUp()
	{
		ToPreMatch();
		Harness.Until(() => Text("/PreMatch/Setup/Countdown/UIText") != "0" && Text("/PreMatch/Setup/Countdown/UIText") != "30", 30);
		var before = Battle.Setup.teams[Side].teamTactics.mentality;
		var pick = before == Tactics.Mentality.allOutAttack ? Tactics.Mentality.defensive : Tactics.Mentality.allOutAttack;
		Harness.Do("click /PreMatch/Setup/Tactics/Mentality/" + pick);
		Assert.Equal(before, Battle.Setup.teams[Side].teamTactics.mentality);
		Harness.Do("click /PreMatch/Setup/Wager/PlaceWagerButton");
		Harness.Do("type /UI/PreMatchWagerRequestDialog/WagerInput 1000");
		Harness.Do("click /UI/PreMatchWagerRequestDialog/Send");
		Harness.Until(() => Battle.WagerState == BattleSyncNotice.WAGER_STATUS.WAGER_ACCEPTED && Harness.Screen.Contains(Language.GetEnum(BattleSyncNotice.WAGER_STATUS.WAGER_ACCEPTED) + " 1000"), 30);
		Assert.Equal(1000, Battle.Wager);
		KickOff();
		Assert.True(Battle.Started);
		// Queued before kick-off, the change is applied and posted when the first list ends.
		Harness.Until(() => Battle.Setup.teams[Side].teamTactics.mentality == pick, 60);
	}

	[Fact]
	public void OpponentsWagerIsAcceptedAndAHigherOneRejected()
	{
		ToPreMatch();
		User other = Battle.Users[1 - Side];
		Func<string, string> get = q => new System.Net.Http.HttpClient().GetStringAsync(Harness.Url + "/client/battle/" + q + "&strBattleRefID=" + Battle.Ref).Result;
		Func<int, bool> asked = amount => PreMatchWagerResponseDialog.Instance.gameObject.activeInHierarchy
			&& Harness.Screen.Contains(string.Format(Language.Get("BODY_WAGER_PROPOSED"), other.userName, UnitsManager.GetFundsCurrency(amount)));
		Func<int> confirmed = () => JsonManager.Deserialize<BattleWager>(get("getWager?userID=" + user.id), true).confirmedWagerValue;
		// The opponent proposes as its own client would; the answer is the dialog's.
		get("placeWager?userID=" + other.id + "&wagerAmount=1000");
		Harness.Until(() => asked(1000), 30);
		Harness.Do("click /UI/PreMatchWagerResponseDialog/Accept");
		Harness.Until(() => Battle.WagerState == BattleSyncNotice.WAGER_STATUS.WAGER_ACCEPTED && Harness.Screen.Contains(Language.GetEnum(BattleSyncNotice.WAGER_STATUS.WAGER_ACCEPTED) + " 1000"), 30);
		Assert.Equal(1000, confirmed());
		get("placeWager?userID=" + other.id + "&wagerAmount=3000");
		Harness.Until(() => asked(3000), 30);
		Harness.Do("click /UI/PreMatchWagerResponseDialog/Reject");
		Harness.Until(() => Battle.WagerState == BattleSyncNotice.WAGER_STATUS.WAGER_REJECTED && Harness.Screen.Contains(Language.GetEnum(BattleSyncNotice.WAGER_STATUS.WAGER_REJECTED)), 30);
		// The agreed wager stands, and so does the floor of the next proposal.
		Assert.Equal(1000, confirmed());
		Assert.Equal(2000, PreMatchWagerController.Instance.MinWager);
	}

	[Fact]
	public void MatchReplaysClockScoreAndCommentaryInStateOrder()
	{
		ToPreMatch();
		var states = new List<MatchEvents.States> { MatchEvents.Instance.State };
		var seen = new HashSet<string>();
		Func<bool> record = () =>
		{
			if (MatchEvents.Exists && MatchEvents.Instance.State != states.Last())
				states.Add(MatchEvents.Instance.State);
			if (In<MatchNavigation>() && GameObject.Find("/Header/CommentaryText/UIText") != null)
				seen.Add(Text("/Header/Time/UIMinutes") + " " + Text("/Header/Score") + " " + Text("/Header/CommentaryText/UIText"));
			return false;
		};
		KickOff();
		Harness.Until(() => record() || In<PostMatchNavigation>(), 900);
		PlayOut();
		Assert.True(seen.Select(x => x.Split(' ')[0]).Distinct().Count() > 10);
		Assert.True(seen.Select(x => x.Substring(x.IndexOf(' ', x.IndexOf(' ') + 1) + 1)).Where(x => x.Length > 0 && !System.Text.RegularExpressions.Regex.IsMatch(x, "<[A-Z]+>")).Distinct().Count() > 10);
		Assert.Equal(new[] { MatchEvents.States.PreMatch, MatchEvents.States.FirstHalf, MatchEvents.States.HalfTime, MatchEvents.States.SecondHalf, MatchEvents.States.PostMatch }, states);
		var last = Battle.Events.matchEventData.Last().teamStats;
		Assert.Contains(seen, x => x.Split(' ')[1] == last[Side].goals + ":" + last[1 - Side].goals);
		Assert.Equal(Battle.Outcome.matchStatus, MatchEvents.Instance.MatchOutcome.matchStatus);
	}

	[Fact]
	public void TacticsChangeInPlayIsPostedAndTheRestPlayedAgain()
	{
		ToPreMatch();
		KickOff();
		Harness.Until(() => MatchEvents.Instance.CurrentMinute > 10, 300);
		var pick = Battle.Setup.teams[Side].teamTactics.mentality == Tactics.Mentality.ultraDefensive ? Tactics.Mentality.allOutAttack : Tactics.Mentality.ultraDefensive;
		Harness.Do("click /MatchTactics/Mentality/" + pick);
		Harness.Until(() => Battle.Changes == 1, 120);
		Assert.Equal(pick, Battle.Setup.teams[Side].teamTactics.mentality);
		int told = Battle.Events.matchEventData.FindIndex(l => l.preCommentaryText.Any(e => e.commentaryText[0].category == "Tactics"));
		Assert.True(told > 0 && told <= Battle.Played.Max() + 1);
		PlayOut();
		Assert.True(Battle.Played[Side] >= told);
	}

	[Fact]
	public void EmojiInterestAndHalfTimePause()
	{
		ToPreMatch();
		KickOff();
		Harness.Do("click /MatchChat/Emoji/EmojiButton(Clone)#2");
		Harness.Do("click /MatchInterest/STATS");
		Harness.Until(() => Battle.Chat[Side] == "HAPPY_EMOJI" && Battle.Action[Side] == "STATS", 30);
		Assert.Equal(Language.GetEnum(BattleSyncNotice.MESSAGE_CHAT.HAPPY_EMOJI), Text("/MatchChat/ChatLog/LocalChatItem(Clone)"));
		// What the opponent's sync leaves for this side (the robot itself never chats).
		Battle.Chat[1 - Side] = "THUMBS_UP";
		Harness.Until(() => Text("/MatchChat/ChatLog/RemoteChatItem(Clone)") == Language.GetEnum(BattleSyncNotice.MESSAGE_CHAT.THUMBS_UP), 30);
		Harness.Until(() => MatchEvents.Instance.State == MatchEvents.States.HalfTime, 600);
		EngineHost.Run(3);
		Assert.Equal(45, MatchEvents.Instance.CurrentMinute);
		Assert.Null(GameObject.Find("/Header/Time"));
		int left = int.Parse(Text("/Header/Countdown"));
		Assert.InRange(left, 1, (int)MatchSettings.COMMENTARY_HALFTIME - 2);
		int played = Battle.Played[Side];
		EngineHost.Run(left - 1);
		Assert.Equal(played, Battle.Played[Side]);
		Harness.Until(() => MatchEvents.Instance.State == MatchEvents.States.SecondHalf, 60);
	}

	[Fact]
	public void CupDrawGoesToThePenaltyShootout()
	{
		user = Harness.StartInLobby();
		User robot = Battles.Robot(user);
		Battle b;
		do
		{
			b = Battles.Create(MatchRules.MatchType.FriendMode, user, robot);
			lock (Battles.All)
				if (!b.Events.matchEventData.Any(l => l.penaltyShootout))
					Battles.All.Remove(b.Ref);
		}
		while (!b.Events.matchEventData.Any(l => l.penaltyShootout));
		RemoteTeamLoader.Instance.SelectTeam(Team.RequestTeamByUserID(robot.id));
		MatchMaking.Instance.ConnectTo(b.Ref, MatchRules.MatchType.FriendMode);
		Harness.Until(() => In<PreMatchNavigation>() && GameObject.Find("/PreMatch/Setup/Ready") != null, 60);
		KickOff();
		Harness.Until(() => MatchEvents.Instance.State == MatchEvents.States.Penalities, 900);
		Harness.Until(() => MatchServerConnection.Instance.BattleStatus == BattleSyncNotice.BATTLE_STATUS.PENALTY_SHOOTOUT_PAUSE, 60);
		var takers = LocalTeamLoader.Instance.Team.MatchTeam.teamTactics.penaltyTakers;
		var order = new[] { takers[2], takers[1], takers[0] }.Concat(takers.Skip(3)).ToList();
		Harness.Do("drag /MatchPenaltyTakers/SelectionTable/RowPrefab(Clone)#1/Draggable /MatchPenaltyTakers/SelectionTable/RowPrefab(Clone)#3/Draggable");
		Assert.Equal(order, takers);
		Harness.Until(() => GameObject.Find("/MatchPenaltyShootout") != null, 60);
		// The chosen order was posted and shot, and the selection's rows flew over to the local table.
		var so = b.Events.matchEventData.Last().actionEventShootout;
		Assert.Equal(order, Side == 0 ? so.homeTakers : so.awayTakers);
		Assert.Null(GameObject.Find("/MatchPenaltyTakers/SelectionTable/RowPrefab(Clone)"));
		Assert.Contains("RowPrefab(Clone)", Harness.Screen);
		PlayOut();
		Assert.Equal(b.Outcome.matchStatus, MatchEvents.Instance.MatchOutcome.matchStatus);
		Assert.Equal(so.homeRecord.Count(g => g) > so.awayRecord.Count(g => g) == (Side == 0), MatchEvents.Instance.LocalWinStatus() > 0);
	}

	[Fact]
	public void AbortBeforeKickOffLeavesAndAfterItFinishes()
	{
		ToPreMatch();
		Battles.Abort(Battle.Ref);
		Harness.Until(() => Harness.Screen.Contains(Language.Get("BODY_OPPONENT_DISCONNECTED")), 30);
		Harness.Do("click /UI/DismissableDialog/OK");
		Harness.Until(() => In<LobbyNavigation>() && !MatchGlobals.Exists, 30);

		ToPreMatch();
		KickOff();
		Harness.Until(() => MatchEvents.Instance.CurrentMinute > 10, 300);
		Battles.Abort(Battle.Ref);
		PlayOut();
		Assert.True(MatchServerConnection.Instance.OpponentDisconnected);
		Assert.True(MatchEvents.Instance.LocalWinStatus() > 0);
	}

	[Fact]
	public void PostMatchShowsResultRewardsAndQueuesTheNextMatch()
	{
		ToPreMatch();
		int coins = user.userCoins;
		KickOff();
		PlayOut();
		Assert.Equal(Battle.Outcome.matchStatus, MatchEvents.Instance.MatchOutcome.matchStatus);
		var last = Battle.Events.matchEventData.Last().teamStats;
		int result = Math.Sign(last[Side].goals - last[1 - Side].goals);
		EngineHost.Step();
		Assert.Equal(last[Side].goals + ":" + last[1 - Side].goals, Text("/MatchHeader"));
		Assert.Equal(Language.Get(result > 0 ? "TITLE_WIN" : result < 0 ? "TITLE_LOSE" : "TITLE_DRAW"), Text("/PostMatch"));
		Assert.Equal(((int)user.userRank).ToString(), Text("/PostMatch/rankedVisible/RankChange/FromRank"));
		Harness.Do("click /PostMatch/Next");
		Harness.Until(() => GameObject.Find("/Rewards") != null, 30);
		Assert.True(Users.Find(user.id).userCoins > coins);
		Harness.Do("click /Rewards/NextMatch");
		Harness.Until(() => In<PreMatchNavigation>() && MatchMaking.Instance.IsMatching && GameNavigation.showMatchmaking, 30);
		Harness.Until(() => MatchMakingRobotDialog.Exists && MatchMakingRobotDialog.Instance.gameObject.activeInHierarchy, 60);
		Harness.Do("click /MatchMakingRobotDialog/Accept");
		Harness.Until(() => MatchEvents.Exists && MatchEvents.Instance.State == MatchEvents.States.PreMatch, 60);
		Harness.Do("click /UI/NavigationMenuBar/HomeButton");
		Harness.Until(() => In<LobbyNavigation>(), 30);
		Assert.Null(GameObject.Find("Match Controller"));
	}

	[Fact]
	public void MatchDebugButtonsPauseResumeAndReloadTheEvents()
	{
		ToPreMatch();
		KickOff();
		Harness.Do("click /MatchDebug/Pause");
		Assert.True(Battle.Paused[Side]);
		Harness.Do("click /MatchDebug/Resume");
		Assert.False(Battle.Paused[Side]);
		Harness.Do("click /MatchDebug/Events");
		Assert.True(GameObject.Find("/MatchDebug/Events").GetComponent<UnityEngine.UI.Button>().interactable);
		PlayOut();
	}

	[Fact]
	public void SubstitutionsStopAtTheLimit()
	{
		ToPreMatch();
		KickOff();
		for (int i = 0; i < MatchSettings.MAX_SUBS; i++)
			Assert.True(MatchTacticsChangeCountdown.Instance.TryBeginSubstitution());
		Assert.False(MatchTacticsChangeCountdown.Instance.TryBeginSubstitution());
		EngineHost.Run(0.5f);
		Assert.Contains(Language.Get("BODY_MAX_SUBS"), Harness.Screen);
	}

	[Fact]
	public void PlayWaitsWhileTheServerHoldsIt()
	{
		ToPreMatch();
		KickOff();
		Harness.Until(() => Battle.Played[Side] >= 2, 300);
		Battle.Paused[1] = true;
		EngineHost.Run(30); // the list in play runs to its end
		int held = Battle.Played[Side];
		string clock = Text("/Header/Time/UIMinutes") + Text("/Header/Time/UISeconds");
		EngineHost.Run(60);
		Assert.Equal(held, Battle.Played[Side]);
		Assert.Equal(clock, Text("/Header/Time/UIMinutes") + Text("/Header/Time/UISeconds"));
		Battle.Paused[1] = false;
		Harness.Until(() => Battle.Played[Side] > held, 60);
	}
}
