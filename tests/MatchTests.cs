/*
 * End-to-end tests that drive the game through Harness against the in-process server and compare
 * the server's Battle record with what the screens show. Each test begins in the lobby with a new
 * user, set by Queue, ToPreMatch, CupDraw or directly, then moves on by clicks, drags and typed
 * text, waiting on conditions in virtual seconds. Battle and Side read the server's battle list
 * under a lock on every access, so each read sees the current server state. Side indexes the
 * user's team and 1 - Side the opponent's. Some tests steer the server directly, by pausing a
 * side, setting the opponent's chat, aborting a battle or creating battles, to reach a held
 * passage, a walk-over or a penalty shootout.
 */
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

	/// <summary>
	/// Takes the last battle the list yields that has this user in it; LINQ's Last throws when
	/// there is none, as before the user has queued.
	/// </summary>
	Battle Battle { get { lock (Battles.All) return Battles.All.Values.Last(b => b.Users.Any(u => u.id == user.id)); } }
	/// <summary>
	/// 0 is the home team and 1 the away team, as CupDraw and the shootout's home and away takers
	/// show; 1 - Side is the opponent.
	/// </summary>
	int Side { get { return Battle.Side(user.id); } }
	static bool In<T>() { return SceneNavigation.Instance is T; }

	/// <summary>
	/// Starts a new user in the lobby, opens the given match type and waits up to 60 virtual
	/// seconds for the robot offer dialog to be active.
	/// </summary>
	void Queue(string entry)
	{
		user = Harness.StartInLobby();
		Harness.Do("click /Home/ShowMatchTypes");
		Harness.Do("click /MatchTypes/" + entry);
		Harness.Until(() => MatchMakingRobotDialog.Exists && MatchMakingRobotDialog.Instance.gameObject.activeInHierarchy, 60);
	}

	/// <summary>
	/// Accepts the robot's offer and waits until the pre-match has started and the user's ready
	/// button is interactable.
	/// </summary>
	void ToPreMatch(string entry = "StartRankedMatch")
	{
		Queue(entry);
		Harness.Do("click /MatchMakingRobotDialog/Accept");
		Harness.Until(() => In<PreMatchNavigation>() && ((PreMatchNavigation)SceneNavigation.Instance).IsPrematchHasStarted() && Ready(), 60);
	}

	/// <summary>The user's ready button is there to press (MatchMakingUI turns it on once the opponent is found).</summary>
	static bool Ready()
	{
		GameObject ready = GameObject.Find("/PreMatch/Ready");
		return ready != null && ready.GetComponent<UnityEngine.UI.Button>().interactable;
	}

	static void KickOff()
	{
		Harness.Do("click /PreMatch/Ready");
		Harness.Until(() => In<MatchNavigation>(), 60);
	}

	/// <summary>
	/// All three must hold: the post-match scene, the outcome received and the scene's OutcomeSafe
	/// flag. The 1500 virtual seconds leave room for a whole match to play out.
	/// </summary>
	static void PlayOut()
	{
		Harness.Until(() => In<PostMatchNavigation>() && MatchEvents.Instance.OutcomeAvailable && ((PostMatchNavigation)SceneNavigation.Instance).OutcomeSafe, 1500);
	}

	/// <summary>
	/// Gives an empty string when the object or its UIText is missing, so waits can compare text
	/// before a screen exists without checking for null.
	/// </summary>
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
		// The robot offer's wording must be on screen before it is accepted.
		Assert.Contains(Language.GetEnum(MatchMakerResponse.MATCHING_OUTCOME.WAIT_OFFER_ROBOT), Harness.Screen);
		Harness.Do("click /MatchMakingRobotDialog/Accept");
		Harness.Until(() => MatchEvents.Exists && MatchEvents.Instance.State == MatchEvents.States.PreMatch, 30);
		Assert.Equal(MatchRules.MatchType.BattleMode, Battle.Type);
		Assert.True(Battle.Users[1].robot);
		Harness.Until(() => Harness.Screen.Contains(Battle.Setup.teams[1].teamName) && Harness.Screen.Contains(Language.Get("FOUNDOPPONENT")), 30);
		// The robot readies in the pre-match, and its side's label shows it.
		Harness.Until(() => Text("/PreMatch/Matchmaking/remoteReadyButton") == Language.Get("BUTTON_READY"), 30);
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
		// Twenty more virtual seconds show the queue was really left: no late match, no robot
		// offer and no server battle for the user.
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
		Harness.Do("click /ChallengeMatch/Challenges/Challenge(Clone)/ViewButton");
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
		// The team view: each side's players on the pitch, by name, as the server's setup has them.
		Func<int, string, bool> shown = (side, area) => GameObject.Find("/PreMatch/Setup/Teams/" + area).GetComponentsInChildren<PlayerCard>().Select(c => c.UIPlayerNameText.text).OrderBy(n => n)
			.SequenceEqual(Battle.Setup.teams[side].players.Where(p => p.playerStatus == MatchPlayer.PlayerStatus.OnPitch).Select(p => p.lastName.Substring(0, Math.Min(6, p.lastName.Length))).OrderBy(n => n));
		// shown sorts the names on the cards and the on-pitch players' last names, cut to at most
		// six characters, and compares them; a nine-letter last name shows as its first six
		// letters. The wait ends when both areas match.
		Harness.Until(() => shown(Side, "LocalTeamPlayArea") && shown(1 - Side, "RemoteTeamPlayArea"), 30);
		// A value that is neither 30 nor 0 means the pre-match countdown has started and not yet
		// run out.
		Harness.Until(() => Text("/PreMatch/Setup/Countdown/UIText") != "0" && Text("/PreMatch/Setup/Countdown/UIText") != "30", 30);
		var before = Battle.Setup.teams[Side].teamTactics.mentality;
		var pick = before == Tactics.Mentality.allOutAttack ? Tactics.Mentality.defensive : Tactics.Mentality.allOutAttack;
		Harness.Do("click /PreMatch/Setup/Tactics/Mentality/" + pick);
		// The click is only queued: the server's setup still holds the old mentality.
		Assert.Equal(before, Battle.Setup.teams[Side].teamTactics.mentality);
		Harness.Do("click /PreMatch/Setup/Wager/PlaceWagerButton");
		// Typed key by key, an amount below the minimum stays in the field while it is written.
		Harness.Do("type /UI/PreMatchWagerRequestDialog/WagerInput 2");
		Harness.Do("type /UI/PreMatchWagerRequestDialog/WagerInput 25");
		// After the 2 and then the 25 are typed, the field holds 25.
		Assert.Equal("25", PreMatchWagerRequestDialog.Instance.WagerInput.text);
		Harness.Do("type /UI/PreMatchWagerRequestDialog/WagerInput 1000");
		Harness.Do("click /UI/PreMatchWagerRequestDialog/Send");
		Harness.Until(() => Battle.WagerState == BattleSyncNotice.WAGER_STATUS.WAGER_ACCEPTED && Harness.Screen.Contains(Language.GetEnum(BattleSyncNotice.WAGER_STATUS.WAGER_ACCEPTED) + " 1000"), 30);
		Assert.Equal(1000, Battle.Wager);
		// Left to the countdown, the ready-up is the automatic one: the match kicks off and plays.
		Harness.Until(() => In<MatchNavigation>(), 120);
		Assert.True(Battle.Started);
		// Queued before kick-off, the change is applied and posted when the first list ends.
		Harness.Until(() => Battle.Setup.teams[Side].teamTactics.mentality == pick, 60);
	}

	[Fact]
	public void OpponentsWagerIsAcceptedAndAHigherOneRejected()
	{
		ToPreMatch();
		User other = Battle.Users[1 - Side];
		// Calls the server's battle endpoints as a client would, appending the battle's reference
		// to each query.
		Func<string, string> get = q => new System.Net.Http.HttpClient().GetStringAsync(Harness.Url + "/client/battle/" + q + "&strBattleRefID=" + Battle.Ref).Result;
		// True once the proposal dialog is up with the opponent's name and the amount formatted by
		// UnitsManager as funds.
		Func<int, bool> asked = amount => PreMatchWagerResponseDialog.Instance.gameObject.activeInHierarchy
			&& Harness.Screen.Contains(string.Format(Language.Get("BODY_WAGER_PROPOSED"), other.userName, UnitsManager.GetFundsCurrency(amount)));
		// Reads the confirmed amount through the user's own getWager call, which gives the value
		// the server holds for this battle.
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
		var kickOff = new HashSet<string>();
		var shown = new HashSet<string>();
		// Runs on every frame of the wait and always returns false, so the wait ends only at the
		// post-match scene. A state is appended only when it differs from the last one recorded,
		// which yields the order of states.
		Func<bool> record = () =>
		{
			if (MatchEvents.Exists && MatchEvents.Instance.State != states.Last())
				states.Add(MatchEvents.Instance.State);
			if (In<MatchNavigation>() && MatchEvents.Instance.CurrentMinute == 0)
				kickOff.Add(Text("/MatchOverview/Stats/MATCHSTAT_POSSESSION/UIValue1") + ":" + Text("/MatchOverview/Stats/MATCHSTAT_POSSESSION/UIValue2"));
			if (In<MatchNavigation>() && GameObject.Find("/Header/CommentaryText/UIText") != null)
				seen.Add(Text("/Header/Time/UIMinutes") + " " + Text("/Header/Score") + " " + Text("/Header/CommentaryText/UIText"));
			// The ratings, the possession filter, and the action drawn on the pitch and on the bar.
			if (In<MatchNavigation>() && GameObject.Find("/MatchTactics/Filters") != null)
				shown.UnionWith(new[] { "att " + Text("/MatchTactics/LocalRatings/Att/Value"),
					"possession " + GameObject.Find("/MatchTactics/Filters").GetComponentsInChildren<MatchFilter>().Where(f => f.Value.Equals(MatchFilter.FilterTypes.Possession)).Select(f => f.UIAverage.text).FirstOrDefault(),
					GameObject.Find("/MatchStadium/Actions").GetComponentsInChildren<MatchActionIndicator>().Length > 0 ? "indicator" : "",
					GameObject.Find("/MatchOverview/ActionBar").GetComponentsInChildren<MatchBallPosition>().Length > 0 ? "bar" : "" });
			return false;
		};
		KickOff();
		Harness.Until(() => record() || In<PostMatchNavigation>(), 900);
		PlayOut();
		// Each entry of seen is "minute score commentary"; more than 10 distinct minutes show that
		// the clock moved through the match.
		Assert.True(seen.Select(x => x.Split(' ')[0]).Distinct().Count() > 10);
		// Drops the first two words, minute and score: "12 1:0 Shot wide" leaves "Shot wide".
		// Empty lines and any that still hold an upper-case tag in angle brackets are not counted.
		Assert.True(seen.Select(x => x.Substring(x.IndexOf(' ', x.IndexOf(' ') + 1) + 1)).Where(x => x.Length > 0 && !System.Text.RegularExpressions.Regex.IsMatch(x, "<[A-Z]+>")).Distinct().Count() > 10);
		Assert.Equal(new[] { MatchEvents.States.PreMatch, MatchEvents.States.FirstHalf, MatchEvents.States.HalfTime, MatchEvents.States.SecondHalf, MatchEvents.States.PostMatch }, states);
		Assert.Contains("50:50", kickOff);
		var last = Battle.Events.matchEventData.Last().teamStats;
		// The final score must appear with the user's goals first, whichever side the user is on.
		Assert.Contains(seen, x => x.Split(' ')[1] == last[Side].goals + ":" + last[1 - Side].goals);
		Assert.Equal(Battle.Outcome.matchStatus, MatchEvents.Instance.MatchOutcome.matchStatus);
		// A shown rating and a shown possession (with its % sign) must each match some event
		// list's value for the user's side; a rating above 0 and a possession other than 50 rule
		// out the starting values.
		Assert.Contains(Battle.Events.matchEventData, l => shown.Contains("att " + l.teamStats[Side].matchAttackRating) && l.teamStats[Side].matchAttackRating > 0);
		Assert.Contains(Battle.Events.matchEventData, l => shown.Contains("possession " + l.teamStats[Side].possession + "%") && l.teamStats[Side].possession != 50);
		Assert.Contains("indicator", shown);
		Assert.Contains("bar", shown);
	}

	[Fact]
	public void TacticsChangeInPlayIsPostedAndTheRestPlayedAgain()
	{
		ToPreMatch();
		KickOff();
		// Waiting past minute 10 makes the change fall during play, not before kick-off.
		Harness.Until(() => MatchEvents.Instance.CurrentMinute > 10, 300);
		var pick = Battle.Setup.teams[Side].teamTactics.mentality == Tactics.Mentality.ultraDefensive ? Tactics.Mentality.allOutAttack : Tactics.Mentality.ultraDefensive;
		Harness.Do("click /MatchTactics/Mentality/" + pick);
		// Changes counts the tactics changes the server has applied; 1 means the click was posted
		// once.
		Harness.Until(() => Battle.Changes == 1, 120);
		Assert.Equal(pick, Battle.Setup.teams[Side].teamTactics.mentality);
		// Finds the first event list whose pre-commentary has a Tactics line. It must come after
		// the first list and be at most one past the furthest list either side has played.
		int told = Battle.Events.matchEventData.FindIndex(l => l.preCommentaryText.Any(e => e.commentaryText[0].category == "Tactics"));
		Assert.True(told > 0 && told <= Battle.Played.Max() + 1);
		PlayOut();
		// After the match, the user's side must have played at least up to the list that carries
		// the change.
		Assert.True(Battle.Played[Side] >= told);
	}

	[Fact]
	public void EmojiInterestAndHalfTimePause()
	{
		ToPreMatch();
		KickOff();
		// #2 picks the second EmojiButton(Clone), which the assertion below ties to HAPPY_EMOJI.
		Harness.Do("click /MatchChat/Emoji/EmojiButton(Clone)#2");
		Harness.Do("click /MatchInterest/STATS");
		Harness.Until(() => Battle.Chat[Side] == "HAPPY_EMOJI" && Battle.Action[Side] == "STATS", 30);
		Assert.Equal(Language.GetEnum(BattleSyncNotice.MESSAGE_CHAT.HAPPY_EMOJI), Text("/MatchChat/ChatLog/LocalChatItem(Clone)"));
		// What the opponent's sync leaves for this side (the robot itself never chats).
		Battle.Chat[1 - Side] = "THUMBS_UP";
		Harness.Until(() => Text("/MatchChat/ChatLog/RemoteChatItem(Clone)") == Language.GetEnum(BattleSyncNotice.MESSAGE_CHAT.THUMBS_UP), 30);
		Harness.Until(() => MatchEvents.Instance.State == MatchEvents.States.HalfTime, 600);
		// Three seconds into half time, the minute stays at 45 and the clock is replaced by a
		// countdown between 1 and COMMENTARY_HALFTIME - 2. Running one second short of that
		// countdown leaves the played count where it was.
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

	/// <summary>A cup match against the robot whose events the server has go to a shootout that `wanted` holds
	/// (the user at home or away), joined and played to the shootout's line-up.</summary>
	Battle CupDraw(bool away, Func<ActionEventShootout, bool> wanted)
	{
		user = Harness.StartInLobby();
		User robot = Battles.Robot(user);
		Battle b;
		Func<Battle, bool> fits = x => x.Events.matchEventData.Any(l => l.penaltyShootout && wanted(l.actionEventShootout));
		// Creates friendly battles with the robot until the server's generated events contain a
		// shootout that wanted accepts. Each battle that does not fit is removed, so Battle finds
		// the one kept.
		do
		{
			b = away ? Battles.Create(MatchRules.MatchType.FriendMode, robot, user) : Battles.Create(MatchRules.MatchType.FriendMode, user, robot);
			lock (Battles.All)
				if (!fits(b))
					Battles.All.Remove(b.Ref);
		}
		while (!fits(b));
		// Joins that battle directly, with the robot's team loaded as the remote team, instead of
		// going through a queue.
		RemoteTeamLoader.Instance.SelectTeam(Team.RequestTeamByUserID(robot.id));
		MatchMaking.Instance.ConnectTo(b.Ref, MatchRules.MatchType.FriendMode);
		Harness.Until(() => In<PreMatchNavigation>() && Ready(), 60);
		KickOff();
		Harness.Until(() => MatchEvents.Instance.State == MatchEvents.States.Penalities, 900);
		return b;
	}

	[Fact]
	public void CupDrawGoesToThePenaltyShootout()
	{
		Battle b = CupDraw(false, so => true);
		Harness.Until(() => MatchServerConnection.Instance.BattleStatus == BattleSyncNotice.BATTLE_STATUS.PENALTY_SHOOTOUT_PAUSE, 60);
		var takers = LocalTeamLoader.Instance.Team.MatchTeam.teamTactics.penaltyTakers;
		// Dragging row 1 onto row 3 swaps the first and third takers, so A B C D becomes C B A D.
		// takers is the live list, so it is compared with order after the drag.
		var order = new[] { takers[2], takers[1], takers[0] }.Concat(takers.Skip(3)).ToList();
		Harness.Do("drag /MatchPenaltyTakers/SelectionTable/RowPrefab(Clone)#1/Draggable /MatchPenaltyTakers/SelectionTable/RowPrefab(Clone)#3/Draggable");
		Assert.Equal(order, takers);
		Harness.Until(() => GameObject.Find("/MatchPenaltyShootout") != null, 60);
		// The chosen order was posted and shot, and the selection's rows flew over to the local table.
		var so = b.Events.matchEventData.Last().actionEventShootout;
		// The taker order the server shot for the user's side must be the chosen order.
		Assert.Equal(order, Side == 0 ? so.homeTakers : so.awayTakers);
		Assert.Null(GameObject.Find("/MatchPenaltyTakers/SelectionTable/RowPrefab(Clone)"));
		Assert.Contains("RowPrefab(Clone)", Harness.Screen);
		PlayOut();
		Assert.Equal(b.Outcome.matchStatus, MatchEvents.Instance.MatchOutcome.matchStatus);
		// With Side 0, a home record of 4 goals to 3 must give a local win; with Side 1, the same
		// record must give a loss.
		Assert.Equal(so.homeRecord.Count(g => g) > so.awayRecord.Count(g => g) == (Side == 0), MatchEvents.Instance.LocalWinStatus() > 0);
	}

	[Fact]
	public void SuddenDeathIsCountedWholeForTheAwaySide()
	{
		// Sudden death, with goals among the kicks that scroll out of the five slots.
		Battle b = CupDraw(true, so => so.homeRecord.Count > 5 && so.homeRecord[0] && so.awayRecord[0]);
		PlayOut();
		var record = b.Events.matchEventData.Last().actionEventShootout;
		// Away, the user's goals are the away record's. Counting whole records includes the
		// sudden-death kicks beyond the five slots.
		int mine = record.awayRecord.Count(g => g), theirs = record.homeRecord.Count(g => g);
		EngineHost.Step();
		// With mine 6 and theirs 5, the message names team 1, the user's away team, and reads 6
		// and 5.
		Assert.Equal(string.Format(Language.Get("PENALTY_WIN"), b.Setup.teams[mine > theirs ? 1 : 0].teamName, Math.Max(mine, theirs), Math.Min(mine, theirs)), Text("/WinLoseMessage"));
		Assert.Equal(Language.Get(mine > theirs ? "TITLE_WIN" : "TITLE_LOSE"), Text("/PostMatch"));
	}

	[Fact]
	public void AbortBeforeKickOffLeavesAndAfterItFinishes()
	{
		ToPreMatch();
		// Aborting before kick-off must bring up the opponent-disconnected dialog and, after OK,
		// the lobby with no MatchGlobals left.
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
		// The side that stayed wins on walk-over: a win's rewards, and the win counted, booked from the list where play stopped.
		var rows = Rewards(() => false, 10);
		// Rewards runs the full 10 seconds because done never returns true, collecting each row
		// name once.
		Assert.Contains("Match won", rows);
		Assert.Equal(1, Users.Records[user.id].Won);
		// Played.Max() is the furthest list either side reached; the goals and shots off target of
		// that list must be the ones booked to the user's team.
		var stopped = Battle.Events.matchEventData[Battle.Played.Max()].teamStats;
		var booked = Teams.FindTeam(user.activeUserTeamID).teamStats;
		Assert.Equal(stopped[Side].goals + ":" + stopped[Side].shotsOffTarget, booked.goals + ":" + booked.shotsOffTarget);
		// The clean sheet row appears exactly when the opponent had scored 0 at that list.
		Assert.Equal(stopped[1 - Side].goals == 0, rows.Contains("Clean sheet"));
	}

	/// <summary>Goes on to the rewards screen and gathers the names of its rows until done, or for the seconds given.</summary>
	static HashSet<string> Rewards(Func<bool> done, float seconds)
	{
		Harness.Do("click /PostMatch/Next");
		Harness.Until(() => GameObject.Find("/Rewards") != null, 30);
		var rows = new HashSet<string>();
		// Row names are collected on every frame, so rows that show at different times are all
		// caught, and the HashSet keeps each name once.
		EngineHost.RunUntil(() =>
		{
			foreach (PostMatchRewardRow row in GameObject.Find("/Rewards").GetComponentsInChildren<PostMatchRewardRow>())
				rows.Add(row.UINameText.text);
			return done();
		}, seconds);
		return rows;
	}

	[Fact]
	public void PostMatchShowsResultRewardsAndQueuesTheNextMatch()
	{
		ToPreMatch();
		int coins = Users.Find(user.id).userCoins;
		// This match is the day's third: its daily challenge is completed.
		Users.Records[user.id].DayPlayed = 2;
		KickOff();
		// A change made in the last passage of play, posted once it ends, still leads to the post-match.
		Harness.Until(() => Battle.Played[Side] == Battle.Events.matchEventData.Count - 1, 900);
		// The wait before this click lets the user's side play all but the last list, so the
		// change falls in the last passage.
		Harness.Do("click /MatchTactics/Mentality/" + (Battle.Setup.teams[Side].teamTactics.mentality == Tactics.Mentality.defensive ? Tactics.Mentality.attacking : Tactics.Mentality.defensive));
		PlayOut();
		Assert.Equal(1, Battle.Changes);
		Assert.Equal(Battle.Outcome.matchStatus, MatchEvents.Instance.MatchOutcome.matchStatus);
		var last = Battle.Events.matchEventData.Last().teamStats;
		// result is 1, 0 or -1 for a win, draw or loss, and it picks the expected title.
		int result = Math.Sign(last[Side].goals - last[1 - Side].goals);
		EngineHost.Step();
		Assert.Equal(last[Side].goals + ":" + last[1 - Side].goals, Text("/MatchHeader"));
		Assert.Equal(Language.Get(result > 0 ? "TITLE_WIN" : result < 0 ? "TITLE_LOSE" : "TITLE_DRAW"), Text("/PostMatch"));
		Assert.Equal(((int)user.userRank).ToString(), Text("/PostMatch/rankedVisible/RankChange/FromRank"));
		// Each reward shown once, as the server credits it; the daily challenge's cash and pack given.
		var rows = Rewards(() => false, 15);
		Assert.True(Users.Find(user.id).userCoins > coins);
		// The total shown must equal the coins credited since the pre-match: 1200 before and 1500
		// after must show 300.
		Assert.Equal((Users.Find(user.id).userCoins - coins).ToString(), Text("/Rewards/TotalCoins/UIValueText"));
		// Takes the rank-up text up to its first placeholder brace, so any rank-up row would start
		// with it; no such row may appear.
		Assert.DoesNotContain(rows, r => r.StartsWith(Language.Get("RANK_UP_LEVEL").Split('{')[0]));
		Assert.Contains("Play 3 matches", rows);
		Assert.Contains(1, Shop.Unopened(user.id));
		// Each player's card with his training points.
		var rewards = GameObject.Find("/Rewards/RewardPlayersTable").GetComponentsInChildren<PostMatchRewardPlayer>();
		// One reward card per player of the user's team, each showing its training progress as two
		// numbers, such as 12/20.
		Assert.Equal(LocalTeamLoader.Instance.Team.Players.Count, rewards.Length);
		Assert.All(rewards, r => Assert.Matches("^[0-9]+/[0-9]+$", r.upgradeText.text));
		// Job 22: the user is one the post-match ad is shown to; with no ad content the next match goes on.
		Assert.Equal("On", GameGlobals.Instance.LocalUser.displayAdverts);
		Harness.Do("click /Rewards/NextMatch");
		Harness.Until(() => In<PreMatchNavigation>() && MatchMaking.Instance.IsMatching && GameNavigation.showMatchmaking, 30);
		Harness.Until(() => MatchMakingRobotDialog.Exists && MatchMakingRobotDialog.Instance.gameObject.activeInHierarchy, 60);
		Harness.Do("click /MatchMakingRobotDialog/Accept");
		Harness.Until(() => MatchEvents.Exists && MatchEvents.Instance.State == MatchEvents.States.PreMatch, 60);
		Harness.Do("click /UI/NavigationMenuBar/HomeButton");
		Harness.Until(() => In<LobbyNavigation>(), 30);
		// Going home from the new pre-match must remove the object named Match Controller.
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
		// The events button stays interactable after it is clicked.
		Assert.True(GameObject.Find("/MatchDebug/Events").GetComponent<UnityEngine.UI.Button>().interactable);
		PlayOut();
	}

	/// <summary>The path of the card of this player in a list of cards ("Row#n" = n-th row of that name).</summary>
	static string CardOf(string list, string row, Player p)
	{
		// FindIndex is zero-based, so 1 is added; a player with no card gives #0.
		return list + "/" + row + "#" + (GameObject.Find(list).GetComponentsInChildren<PlayerCard>().ToList().FindIndex(c => c.Player == p) + 1);
	}

	[Fact]
	public void SubstitutesDraggedOntoThePitchAreMadeUpToTheLimit()
	{
		ToPreMatch();
		KickOff();
		Harness.Until(() => MatchEvents.Instance.CurrentMinute > 5, 300);
		// Made while the server holds play (no passage ends between the drags).
		Battle.Paused[1 - Side] = true;
		// The opponent's slot is paused before this wait, and the 30 seconds let the passage in
		// play run out, so every drag falls between passages.
		EngineHost.Run(30);
		Player[] bench = GameObject.Find("/MatchTactics/Bench").GetComponentsInChildren<PlayerCard>().Select(c => c.Player).ToArray();
		// Skip(1) leaves the first formation card out of the players to be replaced.
		Player[] pitch = GameObject.Find("/MatchTactics/Formation").GetComponentsInChildren<PlayerCard>().Select(c => c.Player).Skip(1).ToArray();
		// Makes MAX_SUBS + 1 drags; with a limit of 3 the fourth is the one past it. The limit
		// message must be absent before each drag and present after the last one.
		for (int i = 0; i <= MatchSettings.MAX_SUBS; i++)
		{
			Assert.DoesNotContain(Language.Get("BODY_MAX_SUBS"), Harness.Screen);
			Harness.Do("drag " + CardOf("/MatchTactics/Bench", "SubstituteRow(Clone)(Clone)", bench[i]) + "/SubCard " + CardOf("/MatchTactics/Formation", "PitchCard(Clone)", pitch[i]));
		}
		Assert.Contains(Language.Get("BODY_MAX_SUBS"), Harness.Screen);
		Battle.Paused[1 - Side] = false;
		// The three made are posted at the end of the passage; the one past the limit is not.
		Func<Player, MatchPlayer.PlayerStatus> status = p => Battle.Setup.teams[Side].players.First(x => x.teamPlayerID == p.GetID()).playerStatus;
		// status looks a card's player up in the server's setup by its team player ID.
		Harness.Until(() => Battle.Changes > 0 && bench.Take(MatchSettings.MAX_SUBS).All(p => status(p) == MatchPlayer.PlayerStatus.OnPitch), 120);
		Assert.All(pitch.Take(MatchSettings.MAX_SUBS), p => Assert.Equal(MatchPlayer.PlayerStatus.SubbedOff, status(p)));
		Assert.Equal(MatchPlayer.PlayerStatus.UnusedSub, status(bench[MatchSettings.MAX_SUBS]));
		Assert.Equal(MatchPlayer.PlayerStatus.OnPitch, status(pitch[MatchSettings.MAX_SUBS]));
	}

	[Fact]
	public void PlayWaitsWhileTheServerHoldsIt()
	{
		ToPreMatch();
		KickOff();
		Harness.Until(() => Battle.Played[Side] >= 2, 300);
		// Slot 1 is paused whatever Side is.
		Battle.Paused[1] = true;
		EngineHost.Run(30); // the list in play runs to its end
		int held = Battle.Played[Side];
		string clock = Text("/Header/Time/UIMinutes") + Text("/Header/Time/UISeconds");
		EngineHost.Run(60);
		// For 60 more seconds neither the number of lists played nor the match clock may move.
		Assert.Equal(held, Battle.Played[Side]);
		Assert.Equal(clock, Text("/Header/Time/UIMinutes") + Text("/Header/Time/UISeconds"));
		Battle.Paused[1] = false;
		// Once unpaused, play must go on within 60 seconds.
		Harness.Until(() => Battle.Played[Side] > held, 60);
	}
}
