using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScenes
{
	/// <summary>Matchmaking and the pre-match screens (jobs 33-35).</summary>
	static void PreMatchScreens()
	{
		Root("Navigation", typeof(PreMatchNavigation), typeof(MatchFunctions), typeof(PreMatchWagerFunctions));
		Root("Header");
		Root("Footer");
		GameObject pre = Root("PreMatch", typeof(PreMatchInOutAnimationController));
		GameObject mm = Child(pre, "Matchmaking", typeof(MatchMakingUI));
		Child(mm, "localReadyButton", typeof(MatchUserReadyState));
		Child(mm, "remoteReadyButton", typeof(MatchUserReadyState)).GetComponent<MatchUserReadyState>().TeamType = Team.Types.Remote;
		Child(pre, "Countdown", typeof(MatchCountdownCircle));
		Child(pre, "Teams", typeof(MatchTeamSelectionController));
		Child(pre, "Tactics", typeof(MatchTacticsChangeCountdown));
		GameObject wager = Child(pre, "Wager", typeof(PreMatchWagerController));
		Wire(Child(wager, "PlaceWagerButton", typeof(Button)), () => PreMatchWagerController.Instance.ShowWagerRequestDialog());
		GameObject ready = Child(pre, "Ready", typeof(MatchUserReadyState));
		Wire(ready, () => ready.GetComponent<MatchUserReadyState>().ReadyUp());
		GameObject robot = Root("MatchMakingRobotDialog", typeof(MatchMakingRobotDialog));
		Wire(Child(robot, "Accept", typeof(Button)), () => MatchMakingRobotDialog.Instance.Accept());
		Wire(Child(robot, "Decline", typeof(Button)), () => MatchMakingRobotDialog.Instance.Decline());
	}

	/// <summary>The match (jobs 36-40).</summary>
	static void MatchScreens()
	{
		Root("Navigation", typeof(MatchNavigation), typeof(MatchFunctions), typeof(MatchAudioClips), typeof(MatchCommentaryStrings));
		Root("MatchStadium", typeof(MatchStadium));
		GameObject header = Root("Header", typeof(MatchHeaderAnimationHandler));
		Child(header, "LensFlare", typeof(MatchHeaderChildAnimationHandler));
		Child(header, "Commentary", typeof(MatchHeaderChildAnimationHandler), typeof(MatchCommentary));
		Child(header, "Event", typeof(MatchHeaderChildAnimationHandler));
		Child(header, "Time", typeof(MatchTime));
		Child(header, "Score", typeof(MatchTeamScores));
		Child(header, "Countdown", typeof(MatchCountdownCircle));
		Root("Footer");
		GameObject overview = Root("MatchOverview");
		Child(overview, "Timeline", typeof(MatchTimeline));
		GameObject tactics = Root("MatchTactics", typeof(MatchTacticsChangeCountdown));
		Root("MatchChat");
		Root("MatchPenaltyTakers");
		Root("MatchPenaltyKickOrder");
		Root("MatchPenaltyShootout");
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
		Wire(Child(post, "Next", typeof(Button)), () => ((PostMatchNavigation)SceneNavigation.Instance).ShowRewards());
		Root("Matchmaking");
		Root("ChatView");
		GameObject rewards = Root("Rewards", typeof(PostMatchRewardTable));
		Wire(Child(rewards, "Lobby", typeof(Button)), MatchFunctions.DoLoadLobby);
		Wire(Child(rewards, "NextMatch", typeof(Button)), () => ((PostMatchNavigation)SceneNavigation.Instance).TryExitPostMatch(true));
		Root("WinLoseMessage", typeof(MatchOpponentLeft));
		Root("MenuBar");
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
