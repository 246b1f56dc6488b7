using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Opencoding.CommandHandlerSystem;
using Xunit;

public class DeveloperTests
{
	/// <summary>The first commit's integration test scripts, run as Unity Test Tools runs a test scene:
	/// each on a GameObject of its own named after it, one at a time in order, until it reports or times out.</summary>
	[Fact]
	public void IntegrationTestScriptsPass()
	{
		Harness.Start();
		string log;
		try
		{
			log = Logged(RunScripts);
		}
		finally
		{
			AsyncSceneLoader.NeverLoadScene = false;
		}
		// The commentary script tells a mismatch of A's and B's lines in the log, as both play the match out.
		Assert.DoesNotContain("Commentary Mismatch!", log);
		Assert.DoesNotContain("Exception", log);
	}

	static void RunScripts()
	{
		IntegrationTest.Results.Clear();
		// The test scene also holds what the match's playback uses: the commentary text, the whistle and the tactics countdown.
		SceneKit.Root("Match", typeof(MatchCommentaryStrings), typeof(MatchAudioClips));
		SceneKit.Root("MatchTactics", typeof(MatchTacticsChangeCountdown));
		SceneKit.Finish();
		EngineHost.IsEditor = true;
		Assert.True(Run<InitTest>(t => t.RegisterNewUsers = true));
		Assert.NotEqual(ServerTest.ClientA.Username, ServerTest.ClientB.Username);
		Assert.True(Run<LoginTest>(t => t.Client = ServerTest.Clients.UserB));
		Assert.True(Run<LoginTest>(t => t.Client = ServerTest.Clients.UserA));
		// An editor helper that reports nothing: with no match on, it gives the post-match screen a made-up outcome.
		Assert.Null(Run<PostMatchTest>(null, 5));
		Assert.Equal(1000, MatchEvents.Instance.MatchOutcome.wagerOutcomes.Last().fundsEarned);
		GameNavigation.Instance.CleanUpMatch(false);
		// ReadyUpTest has no body (it only names a client), so it is not run.
		Assert.True(Run<Matchmaking2PlayersTest>());
		Assert.True(Run<WaitForMatchStatusTest>(t => t.Status = privivan.gameLobbyLib.BattleSyncNotice.BATTLE_STATUS.BATTLE_PART1));
		Assert.True(Run<WaitForMatchStateTest>(t => t.Client = ServerTest.Clients.UserB));
		// Once the match is on, the scene also holds the countdown that pauses the playback at a score banner.
		SceneKit.Root("Countdown", typeof(MatchCountdownCircle));
		SceneKit.Finish();
		Assert.True(Run<ReceiveEventsTest>());
		Assert.True(Run<ReceiveEventsTest>(t => t.Client = ServerTest.Clients.UserB));
		Assert.True(Run<RegisterCommentaryOutputTest>(t => t.UserB = true));
		// the script compares a line once both clients hold it
		int[] lines = new int[2];
		ServerTest.ClientA.MatchEvents.OnCommentary += (ae, ct) => lines[0] += ae != null && ct != null ? 1 : 0;
		ServerTest.ClientB.MatchEvents.OnCommentary += (ae, ct) => lines[1] += ae != null && ct != null ? 1 : 0;
		Assert.True(Run<TacticalChangeTest>());
		Harness.Until(() => ServerTest.ClientA.MatchEvents.State == MatchEvents.States.PostMatch && ServerTest.ClientB.MatchEvents.State == MatchEvents.States.PostMatch, 600);
		Assert.True(lines.Min() > 0, "no commentary line was compared");
		Assert.True(Run<Matchmaking1PlayerTest>());
	}

	/// <summary>Job 42: the pre-match navigator's [CommandHandler] methods run from the console once the match is set up,
	/// and are gone with its scene.</summary>
	[Fact]
	public void ConsoleRunsTheNavigatorsCommands()
	{
		Harness.StartInLobby();
		Harness.Do("click /Home/ShowMatchTypes");
		Harness.Do("click /MatchTypes/StartRankedMatch");
		Harness.Until(() => MatchMakingRobotDialog.Exists && MatchMakingRobotDialog.Instance.gameObject.activeInHierarchy, 60);
		Harness.Do("click /MatchMakingRobotDialog/Accept");
		Harness.Until(() => MatchEvents.Exists && MatchEvents.Instance.State == MatchEvents.States.PreMatch, 60);
		Assert.Null(GameObject.Find("/PreMatch/Setup"));
		string log = Logged(() =>
		{
			Harness.Do("console showprematch");
			Assert.NotNull(GameObject.Find("/PreMatch/Setup"));
			Harness.Do("wait 5");
		});
		Assert.DoesNotContain("Exception", log);
		Assert.False(CommandHandlers.Run("SelectAwayTeam"));
		Harness.Do("call GameNavigation.LoadLobby");
		Harness.Until(() => SceneNavigation.Instance is LobbyNavigation);
		Assert.False(CommandHandlers.Run("ShowPreMatch"));
	}

	/// <summary>Job 44: wiping the save, adding a prize pack, and the development scene.</summary>
	[Fact]
	public void DebugHelpersDoWhatTheySay()
	{
		Harness.Start();
		PlayerPrefs.SetString("EditorUsername", "someone");
		Program.Run("call", "SplashFunctions.WipeSave");
		Assert.Equal("", PlayerPrefs.GetString("EditorUsername"));
		Assert.Empty(Directory.GetFileSystemEntries(Application.persistentDataPath));
		Assert.True(EngineHost.QuitRequested);

		var user = Harness.StartInLobby();
		Harness.Until(() => PrizePacksService.Instance.UnopenedPrizePacksAvailable);
		int packs = PrizePacksService.Instance.UnopenedPrizePackList.Count;
		Harness.Do("call PrizePacksService.DebugAddPack {\"id\":3}");
		Harness.Until(() => PrizePacksService.Instance.UnopenedPrizePackList != null && PrizePacksService.Instance.UnopenedPrizePackList.Count == packs + 1);
		Assert.Equal(3, PrizePacksService.Instance.UnopenedPrizePackList.Last().id);

		Harness.Do("call AsyncSceneLoader.LoadLevel Development true true");
		Harness.Until(() => SceneNavigation.Instance is DevelopmentNavigation && GameObject.Find("/LobbyTeamDetailsEditor") != null);
		Harness.Do("type /LobbyTeamDetailsEditor/UITeamNameText Dev" + user.id);
		Harness.Do("click /LobbyTeamDetailsEditor/Next");
		Harness.Until(() => GameServer.Users.Find(user.id).userName == "Dev" + user.id);
	}

	/// <summary>What the game logs (to standard error) while the action runs.</summary>
	static string Logged(Action action)
	{
		TextWriter err = Console.Error;
		var log = new StringWriter();
		Console.SetError(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetError(err);
		}
		return log.ToString();
	}

	/// <summary>Null when the script reported nothing within the timeout (virtual seconds).</summary>
	static bool? Run<T>(Action<T> set = null, float timeout = 120) where T : MonoBehaviour
	{
		int before = IntegrationTest.Results.Count;
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T test = go.AddComponent<T>();
		if (set != null)
			set(test);
		go.SetActive(true);
		EngineHost.RunUntil(() => IntegrationTest.Results.Count > before, timeout);
		go.SetActive(false);
		IntegrationTest.Result result = IntegrationTest.Results.Skip(before).FirstOrDefault(r => r.Test == go || r.Test == null && r.Reporter == typeof(T));
		Assert.True(result == null || result.Passed, typeof(T).Name + " failed: " + (result == null ? "" : result.Message));
		return result == null ? (bool?)null : true;
	}
}
