using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class MatchTests
{
	readonly ITestOutputHelper output;
	public MatchTests(ITestOutputHelper output) { this.output = output; }

	static void Lobby()
	{
		Harness.Start();
		var user = Harness.NewUser();
		PlayerPrefs.SetString("EditorUsername", user.userName);
		PlayerPrefs.SetString("EditorPassword", user.password);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");
		Harness.Until(() => !(SceneNavigation.Instance is SplashNavigation) && LocalTeamLoader.Instance.Team != null && LocalTeamLoader.Instance.UserPlayersAvailable
			&& LocalTeamLoader.Instance.BasePlayersAvailable, 60);
		EngineHost.Run(1);
	}

	[Fact]
	public void RankedMatchAgainstTheRobotRunsToTheEnd()
	{
		Lobby();
		Harness.Do("call LobbyNavigation.StartRankedMatch");
		Harness.Until(() => MatchMakingRobotDialog.Exists && MatchMakingRobotDialog.Instance.gameObject.activeInHierarchy, 60);
		output.WriteLine(Harness.Screen);
		Harness.Do("click /MatchMakingRobotDialog/Accept");
		Harness.Until(() => MatchEvents.Exists && MatchEvents.Instance.State == MatchEvents.States.PreMatch, 60);
		EngineHost.Run(5);
		output.WriteLine(Harness.Screen);
		Harness.Do("click /PreMatch/Ready");
		Harness.Until(() => SceneNavigation.Instance is MatchNavigation, 60);
		EngineHost.Run(30);
		output.WriteLine(Harness.Screen);
		Harness.Until(() => SceneNavigation.Instance is PostMatchNavigation, 900);
		EngineHost.Run(5);
		output.WriteLine(Harness.Screen);
	}
}
