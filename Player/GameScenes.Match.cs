using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScenes
{
	/// <summary>Matchmaking and the pre-match screens.</summary>
	static void PreMatchScreens()
	{
		With[typeof(MatchTeamScores)] = With[typeof(MatchTeamScore)] = With[typeof(MatchWinLose)] = With[typeof(MatchSelectedFilterName)] = new[] { typeof(UIText) };
		With[typeof(MatchTimelineEvent)] = new[] { typeof(LayoutElement) };
		With[typeof(PenaltyTakersTable)] = new[] { typeof(CanvasGroup) };
		// The commentary is loaded here too: a change posted by the countdown's ready-up starts the playback before the match scene is up.
		Root("Navigation", typeof(PreMatchNavigation), typeof(MatchFunctions), typeof(PreMatchWagerFunctions), typeof(BackOnEscape), typeof(MatchCommentaryStrings));
		Root("Header");
		Root("Footer");
		GameObject pre = Root("PreMatch", typeof(PreMatchInOutAnimationController));
		GameObject mm = Child(pre, "Matchmaking", typeof(MatchMakingUI));
		Child(mm, "remoteReadyButton", typeof(MatchUserReadyState)).GetComponent<MatchUserReadyState>().TeamType = Team.Types.Remote;
		// The user's ready button, shown from the start (off while matchmaking, until MatchMakingUI turns it on).
		GameObject ready = Child(pre, "Ready", typeof(MatchUserReadyState));
		Wire(ready, () => ready.GetComponent<MatchUserReadyState>().ReadyUp());
		Values["Matchmaking.localReadyButton"] = ready.GetComponent<MatchUserReadyState>();
		GameObject setup = Child(pre, "Setup");
		setup.SetActive(false);
		Values["Navigation.enableForPreMatch"] = new[] { setup };
		Values["remoteProfile.TeamType"] = Values["RemoteTeamProfile.TeamType"] = Team.Types.Remote;
		Values["LocalTeamProfile.TeamType"] = Team.Types.Local;
		Child(setup, "Countdown", typeof(MatchCountdownCircle));
		Child(setup, "Teams", typeof(MatchTeamSelectionController));
		Values["LocalTeamPlayArea.TeamType"] = Team.Types.Local;
		Values["RemoteTeamPlayArea.TeamType"] = Team.Types.Remote;
		Values["LocalTeamPlayArea.PlayerPositionPrefab"] = Values["RemoteTeamPlayArea.PlayerPositionPrefab"] = PitchCard(Prefab("PitchCard", typeof(PlayerCard)));
		Mentality(Child(setup, "Tactics", typeof(MatchTacticsChangeCountdown)));
		GameObject wager = Child(setup, "Wager", typeof(PreMatchWagerController));
		Wire(Child(wager, "PlaceWagerButton", typeof(Button)), () => PreMatchWagerController.Instance.ShowWagerRequestDialog());
		GameObject robot = Root("MatchMakingRobotDialog", typeof(MatchMakingRobotDialog));
		Wire(Child(robot, "Accept", typeof(Button)), () => MatchMakingRobotDialog.Instance.Accept());
		Wire(Child(robot, "Decline", typeof(Button)), () => MatchMakingRobotDialog.Instance.Decline());
	}

	/// <summary>The match.</summary>
	static void MatchScreens()
	{
		// The taker tables: rows between a top and a bottom padding (as their table view keeps them), each
		// with its highlight beside it; listed first, so they start (and hear of the takers) before the
		// navigation hides them.
		GameObject takers = Root("MatchPenaltyTakers", typeof(Canvas), typeof(PenaltyShootoutAnimationController));
		foreach (string table in new[] { "SelectionTable", "LocalTable", "RemoteTable" })
		{
			GameObject t = Child(takers, table, typeof(PenaltyTakersTable));
			Child(t, "TopPadding");
			Child(t, "BottomPadding");
			Values[table + ".Highlight"] = Child(takers, table + "Highlight", typeof(RectTransform)).GetComponent<RectTransform>();
			if (table == "RemoteTable")
				t.GetComponent<PenaltyTakersTable>().TeamType = Team.Types.Remote;
		}
		Root("Navigation", typeof(MatchNavigation), typeof(MatchFunctions), typeof(MatchAudioClips), typeof(MatchCommentaryStrings), typeof(BackOnEscape));
		// The pitch where each action is drawn: markers with its icons, a line or a curve between them.
		With[typeof(UILineRenderer)] = new[] { typeof(Image) };
		Elements["CubicBezierRenderer.LineRenderers"] = 3;
		GameObject actions = Child(Root("MatchStadium", typeof(MatchStadium)), "Actions", typeof(RectTransform), typeof(ActionIndicatorPitch));
		actions.GetComponent<ActionIndicatorPitch>().PlayerPositionPrefab = Prefab("Indicator", typeof(RectTransform), typeof(MatchActionIndicator)).GetComponent<MatchActionIndicator>();
		GameObject header = Root("Header", typeof(MatchHeaderAnimationHandler));
		Child(header, "LensFlare", typeof(MatchHeaderChildAnimationHandler));
		Child(header, "Commentary", typeof(MatchHeaderChildAnimationHandler));
		Child(header, "Event", typeof(MatchHeaderChildAnimationHandler));
		Child(Child(header, "CommentaryText", typeof(MatchCommentary)), "PlayerCardPosition");
		Paths["MatchCommentary.SubOn"] = "Subs/SubOn";
		Paths["MatchCommentary.SubOff"] = "Subs/SubOff";
		Child(header, "Time", typeof(MatchTime));
		Child(header, "Score", typeof(MatchTeamScores));
		Child(header, "Countdown", typeof(MatchCountdownCircle));
		Child(header, "OpponentChange", typeof(MatchOpponentChangeIndicator));
		Root("Footer");
		GameObject overview = Root("MatchOverview");
		Child(overview, "Timeline", typeof(MatchTimeline));
		Child(overview, "Stats", typeof(MatchTeamMatchStats));
		Child(overview, "Pressure", typeof(MatchPressure));
		Child(overview, "ActionBar", typeof(MatchActionBar));
		GameObject tactics = Root("MatchTactics", typeof(MatchTacticsChangeCountdown));
		Mentality(tactics);
		// The user's team on the pitch and the substitutes' cards (no tactics-impact header): a card dropped
		// on another queues the substitution or swap.
		TeamPlayArea pitch = Child(tactics, "Formation", typeof(TeamPlayArea)).GetComponent<TeamPlayArea>();
		pitch.TeamType = Team.Types.Local;
		pitch.PlayerPositionPrefab = PitchCard(Prefab("PitchCard", typeof(PlayerCard)));
		SubstitutesTable bench = Child(tactics, "Bench", typeof(SubstitutesTable), typeof(ScrollRect)).GetComponent<SubstitutesTable>();
		bench.TeamType = Team.Types.Local;
		GameObject row = Prefab("SubstituteRow", typeof(PlayersTableRow));
		PitchCard(Child(row, "SubCard", typeof(PlayerCard)));
		Values["Bench.RowPrefab"] = row.GetComponent<PlayersTableRow>();
		Values["Bench.SelectedFilter"] = Values["Bench.Header"] = null;
		// Each side's ratings (attack, midfield, defence) and the stat filters that compare the sides.
		foreach (Team.Types side in new[] { Team.Types.Local, Team.Types.Remote })
		{
			GameObject ratings = Child(tactics, side + "Ratings", typeof(MatchTeamRatings));
			ratings.GetComponent<MatchTeamRatings>().TeamType = side;
			foreach (string line in new[] { "Att", "Mid", "Def" })
			{
				GameObject slider = Child(ratings, line, typeof(Slider));
				Values[ratings.name + "." + line] = new MatchTeamRatings.RatingSlider { slider = slider.GetComponent<Slider>(),
					value = Child(slider, "Value", typeof(UIText)).GetComponent<UIText>(), delta = Child(slider, "Delta", typeof(Image)).GetComponent<Image>() };
			}
		}
		Child(tactics, "Filters", typeof(MatchFilterCollection));
		GameObject filter = Prefab("FilterButton", typeof(MatchFilter));
		Call(filter, null, filter.GetComponent<MatchFilter>(), "OnClick");
		Values["Filters.Prefab"] = filter.GetComponent<MatchFilter>();
		Child(tactics, "SelectedFilter", typeof(MatchSelectedFilterName));
		Root("MatchNotification", typeof(MatchNotification));
		// The chat panel (a tap on it tells the opponent it is looked at): the emoji to send, the log of
		// both sides' emoji, and each side's badge flashing at its emoji.
		GameObject chat = Root("MatchChat", typeof(Canvas), typeof(RectTransform), typeof(MatchPointOfInterestHide));
		chat.GetComponent<MatchPointOfInterestHide>().Type = privivan.gameLobbyLib.BattleSyncNotice.VIEWABLE_ACTION.CHAT;
		Child(chat, "Emoji", typeof(MatchEmojiCollection));
		GameObject emoji = Prefab("EmojiButton", typeof(MatchEmoji));
		Call(emoji, null, emoji.GetComponent<MatchEmoji>(), "OnClick");
		Values["Emoji.Prefab"] = emoji.GetComponent<MatchEmoji>();
		Child(chat, "ChatLog", typeof(MatchChatLog));
		Prefabs.Add("MatchChatLog.LocalChatItem");
		Prefabs.Add("MatchChatLog.RemoteChatItem");
		Child(chat, "LocalInterest", typeof(MatchPointOfInterestOwner));
		Child(chat, "RemoteInterest", typeof(MatchPointOfInterestOwner)).GetComponent<MatchPointOfInterestOwner>().TeamType = Team.Types.Remote;
		// Touch areas side by side over the views: a tap sends what this side looks at, the opponent's
		// flashes the same area.
		GameObject interest = Root("MatchInterest", typeof(Canvas), typeof(RectTransform));
		var areas = new[] { privivan.gameLobbyLib.BattleSyncNotice.VIEWABLE_ACTION.PITCH, privivan.gameLobbyLib.BattleSyncNotice.VIEWABLE_ACTION.STATS,
			privivan.gameLobbyLib.BattleSyncNotice.VIEWABLE_ACTION.FORMATION, privivan.gameLobbyLib.BattleSyncNotice.VIEWABLE_ACTION.SUBS };
		for (int i = 0; i < areas.Length; i++)
		{
			GameObject area = Child(interest, areas[i].ToString(), typeof(RectTransform), typeof(MatchPointOfInterest));
			area.GetComponent<MatchPointOfInterest>().Type = areas[i];
			area.GetComponent<RectTransform>().anchoredPosition = new Vector2(200 * (i + 1), 0);
		}
		Root("MatchPenaltyKickOrder");
		GameObject shootout = Root("MatchPenaltyShootout");
		Child(shootout, "Local", typeof(PenaltyShootoutView)).GetComponent<PenaltyShootoutView>().TeamType = Team.Types.Local;
		Child(shootout, "Remote", typeof(PenaltyShootoutView)).GetComponent<PenaltyShootoutView>().TeamType = Team.Types.Remote;
		Elements["PenaltyShootoutView.PenaltyShootoutGoalIndicators"] = 5;
	}

	/// <summary>After the match.</summary>
	static void PostMatchScreens()
	{
		Root("Navigation", typeof(PostMatchNavigation), typeof(MatchFunctions), typeof(MatchAudioClips), typeof(BackOnEscape));
		Root("Header");
		Root("Footer");
		Root("MatchHeader", typeof(MatchTeamScores));
		GameObject post = Root("PostMatch", typeof(MatchWinLose));
		Child(post, "Countdown", typeof(MatchCountdownCircle));
		// the rank bar, animated from the rank before the match once the outcome is shown (ranked matches only)
		RankBar(Child(post, "rankedVisible"), "RankChange");
		Wire(Child(post, "Next", typeof(Button)), () => ((PostMatchNavigation)SceneNavigation.Instance).ShowRewards());
		Root("Matchmaking");
		Root("ChatView");
		GameObject rewards = Root("Rewards", typeof(PostMatchRewardTable));
		// The players' training points: a card and a points bar each, made whole (a reference filled
		// deeper than SceneKit goes would leave the card's strip and positions out).
		Child(rewards, "RewardPlayersTable", typeof(PostMatchRewardPlayersTable));
		Values["RewardPlayersTable.Prefab"] = Prefab("RewardPlayer", typeof(PostMatchRewardPlayer)).GetComponent<PostMatchRewardPlayer>();
		Wire(Child(rewards, "Lobby", typeof(Button)), MatchFunctions.DoLoadLobby);
		Wire(Child(rewards, "NextMatch", typeof(Button)), () => ((PostMatchNavigation)SceneNavigation.Instance).TryExitPostMatch(true));
		Root("WinLoseMessage", typeof(MatchOpponentLeft));
		Root("MenuBar");
	}

	/// <summary>The mentality choices of the tactics bar: each queues its change as the tactic tab does.</summary>
	static void Mentality(GameObject tactics)
	{
		GameObject m = Child(tactics, "Mentality");
		foreach (privivan.MatchSupport.Tactics.Mentality v in Enum.GetValues(typeof(privivan.MatchSupport.Tactics.Mentality)))
			Wire(Child(m, v.ToString(), typeof(Button)), () => TeamTacticQueue.AddChange(TeamTacticQueue.Types.Mentality, v));
	}

	/// <summary>A player's card on the pitch or a substitute's row: his name, and a drop target in the match.</summary>
	static PlayerCard PitchCard(GameObject card)
	{
		Child(card, "UIPlayerNameText", typeof(UIText), typeof(GameObjectNameFromText));
		Values[card.name + ".IsDropTargetInMatch"] = true;
		return card.GetComponent<PlayerCard>();
	}

	/// <summary>What a button does, as the scene wires its onClick.</summary>
	static void Wire(GameObject button, UnityEngine.Events.UnityAction action)
	{
		(button.GetComponent<Button>() ?? button.AddComponent<Button>()).onClick.AddListener(action);
	}

	/// <summary>The match header's clips: the intro releases the commentary, an event's way out
	/// hands back to the commentary.</summary>
	static void MatchClipEvents()
	{
		EngineHost.AddClipEvent("Intro", 2f, "IntroEnded");
		EngineHost.AddClipEvent("Out", 1f, "OnEventOut");
		EngineHost.AddClipEvent("Out Now", 0.3f, "OnEventOut");
	}
}
