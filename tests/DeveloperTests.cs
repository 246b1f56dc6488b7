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
		try
		{
			RunScripts();
		}
		finally
		{
			AsyncSceneLoader.NeverLoadScene = false;
		}
	}

	static void RunScripts()
	{
		IntegrationTest.Results.Clear();
		// The test scene also holds the commentary the match's events are told with.
		new GameObject("MatchCommentaryStrings").AddComponent<MatchCommentaryStrings>();
		Assert.True(Run<InitTest>(t => t.RegisterNewUsers = true));
		Assert.NotEqual(ServerTest.ClientA.Username, ServerTest.ClientB.Username);
		Assert.True(Run<LoginTest>(t => t.Client = ServerTest.Clients.UserB));
		Assert.True(Run<LoginTest>(t => t.Client = ServerTest.Clients.UserA));
		Assert.True(Run<Matchmaking2PlayersTest>());
		Assert.Null(Run<ReadyUpTest>(null, 5));
		Assert.True(Run<WaitForMatchStatusTest>(t => t.Status = privivan.gameLobbyLib.BattleSyncNotice.BATTLE_STATUS.BATTLE_PART1));
		Assert.True(Run<WaitForMatchStateTest>(t => t.Client = ServerTest.Clients.UserB));
		Assert.True(Run<ReceiveEventsTest>());
		Assert.True(Run<RegisterCommentaryOutputTest>(t => t.UserB = true));
		Assert.True(Run<TacticalChangeTest>());
		Assert.Null(Run<PostMatchTest>(null, 5));
		Assert.True(Run<Matchmaking1PlayerTest>());
	}

	/// <summary>Job 42: the pre-match navigator's [CommandHandler] methods run from the console while its scene is up.</summary>
	[Fact]
	public void ConsoleRunsTheNavigatorsCommands()
	{
		Harness.StartInLobby();
		Harness.Do("call LobbyNavigation.StartRankedMatch");
		Harness.Until(() => SceneNavigation.Instance is PreMatchNavigation && MatchMaking.Instance.IsMatching);
		Assert.Null(GameObject.Find("/PreMatch/Setup"));
		Harness.Do("console showprematch");
		Assert.NotNull(GameObject.Find("/PreMatch/Setup"));
		Assert.False(MatchMaking.Instance.IsMatching);
		Assert.True(((PreMatchNavigation)SceneNavigation.Instance).IsPrematchHasStarted());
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

		Harness.StartInLobby();
		Harness.Until(() => PrizePacksService.Instance.UnopenedPrizePacksAvailable);
		int packs = PrizePacksService.Instance.UnopenedPrizePackList.Count;
		Harness.Do("call PrizePacksService.DebugAddPack {\"id\":3}");
		Harness.Until(() => PrizePacksService.Instance.UnopenedPrizePackList != null && PrizePacksService.Instance.UnopenedPrizePackList.Count == packs + 1);
		Assert.Equal(3, PrizePacksService.Instance.UnopenedPrizePackList.Last().id);

		Harness.Do("call AsyncSceneLoader.LoadLevel Development true true");
		Harness.Until(() => SceneNavigation.Instance is DevelopmentNavigation && GameObject.Find("/LobbyTeamDetailsEditor") != null);
		Assert.NotNull(GameObject.Find("/Header"));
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
		IntegrationTest.Result result = IntegrationTest.Results.Skip(before).FirstOrDefault(r => r.Test == null || r.Test == go);
		Assert.True(result == null || result.Passed, typeof(T).Name + " failed: " + (result == null ? "" : result.Message));
		return result == null ? (bool?)null : true;
	}
}
