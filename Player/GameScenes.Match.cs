using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScenes
{
	/// <summary>Matchmaking and the pre-match screens (jobs 33-35).</summary>
	static void PreMatchScreens()
	{
		With[typeof(MatchTeamScores)] = With[typeof(MatchTeamScore)] = With[typeof(MatchWinLose)] = With[typeof(MatchSelectedFilterName)] = new[] { typeof(UIText) };
		With[typeof(MatchTimelineEvent)] = new[] { typeof(LayoutElement) };
		With[typeof(PenaltyTakersTable)] = new[] { typeof(CanvasGroup) };
		Root("Navigation", typeof(PreMatchNavigation), typeof(MatchFunctions), typeof(PreMatchWagerFunctions));
		Root("Header");
		Root("Footer");
		GameObject pre = Root("PreMatch", typeof(PreMatchInOutAnimationController));
		GameObject mm = Child(pre, "Matchmaking", typeof(MatchMakingUI));
		Child(mm, "localReadyButton", typeof(MatchUserReadyState));
		Child(mm, "remoteReadyButton", typeof(MatchUserReadyState)).GetComponent<MatchUserReadyState>().TeamType = Team.Types.Remote;
		GameObject setup = Child(pre, "Setup");
		setup.SetActive(false);
		Values["Navigation.enableForPreMatch"] = new[] { setup };
		Values["remoteProfile.TeamType"] = Values["RemoteTeamProfile.TeamType"] = Team.Types.Remote;
		Values["LocalTeamProfile.TeamType"] = Team.Types.Local;
		Child(setup, "Countdown", typeof(MatchCountdownCircle));
		Child(setup, "Teams", typeof(MatchTeamSelectionController));
		Mentality(Child(setup, "Tactics", typeof(MatchTacticsChangeCountdown)));
		GameObject wager = Child(setup, "Wager", typeof(PreMatchWagerController));
		Wire(Child(wager, "PlaceWagerButton", typeof(Button)), () => PreMatchWagerController.Instance.ShowWagerRequestDialog());
		GameObject ready = Child(setup, "Ready", typeof(MatchUserReadyState));
		Wire(ready, () => ready.GetComponent<MatchUserReadyState>().ReadyUp());
		GameObject robot = Root("MatchMakingRobotDialog", typeof(MatchMakingRobotDialog));
		Wire(Child(robot, "Accept", typeof(Button)), () => MatchMakingRobotDialog.Instance.Accept());
		Wire(Child(robot, "Decline", typeof(Button)), () => MatchMakingRobotDialog.Instance.Decline());
	}

	/// <summary>The match (jobs 36-40).</summary>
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
		Root("Navigation", typeof(MatchNavigation), typeof(MatchFunctions), typeof(MatchAudioClips), typeof(MatchCommentaryStrings));
		Root("MatchStadium", typeof(MatchStadium));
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
		Mentality(Root("MatchTactics", typeof(MatchTacticsChangeCountdown)));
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
		Child(shootout, "Local", typeof(PenaltyShootoutView));
		Child(shootout, "Remote", typeof(PenaltyShootoutView)).GetComponent<PenaltyShootoutView>().TeamType = Team.Types.Remote;
		Elements["PenaltyShootoutView.PenaltyShootoutGoalIndicators"] = 5;
	}

	/// <summary>After the match (job 41).</summary>
	static void PostMatchScreens()
	{
		Root("Navigation", typeof(PostMatchNavigation), typeof(MatchFunctions), typeof(MatchAudioClips));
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
