/*
 * Builds two scene layouts from SceneKit helpers: the match's debug buttons, each wired at runtime
 * straight to a method on its own MatchDebug, and a development scene holding only the team
 * details editor, which starts inactive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScenes
{
	/// <summary>The match's debug buttons: each a MatchDebug on its own Button.</summary>
	static void MatchDebugButtons()
	{
		GameObject debug = Root("MatchDebug");
		MatchDebug pause = Child(debug, "Pause", typeof(MatchDebug)).GetComponent<MatchDebug>();
		MatchDebug resume = Child(debug, "Resume", typeof(MatchDebug)).GetComponent<MatchDebug>();
		MatchDebug events = Child(debug, "Events", typeof(MatchDebug)).GetComponent<MatchDebug>();
		// Each listener goes directly onto the Button's onClick, unlike Call, which adds a
		// PersistentCall.
		pause.GetComponent<Button>().onClick.AddListener(pause.RequestPause);
		resume.GetComponent<Button>().onClick.AddListener(resume.RequestResume);
		events.GetComponent<Button>().onClick.AddListener(events.RequestCommentary);
	}

	/// <summary>The development scene: the team details editor alone.</summary>
	static void Development()
	{
		Shared();
		Root("Navigation", typeof(DevelopmentNavigation), typeof(BackOnEscape));
		Root("Header");
		Root("Footer");
		GameObject editor = Root("LobbyTeamDetailsEditor", typeof(LobbyTeamDetailsEditor));
		// The Next button is wired while the editor is still active, and the editor is switched
		// off afterwards.
		Call(editor, "Next", editor.GetComponent<LobbyTeamDetailsEditor>(), "SelectNext");
		editor.SetActive(false);
		Finish();
	}
}
