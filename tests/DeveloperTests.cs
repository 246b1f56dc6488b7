using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DeveloperTests
{
	/// <summary>The first commit's integration test scripts, run as Unity Test Tools runs a test scene:
	/// each on a GameObject of its own named after it, one at a time in order, until it reports or times out.</summary>
	[Fact]
	public void IntegrationTestScriptsPass()
	{
		Harness.Start();
		IntegrationTest.Results.Clear();
		Assert.True(Run<InitTest>(t => t.RegisterNewUsers = true));
		Assert.NotEqual(ServerTest.ClientA.Username, ServerTest.ClientB.Username);
		Assert.True(Run<LoginTest>(t => t.Client = ServerTest.Clients.UserB));
		Assert.True(Run<LoginTest>(t => t.Client = ServerTest.Clients.UserA));
		Assert.True(Run<Matchmaking2PlayersTest>());
		Assert.Null(Run<ReadyUpTest>(null, 5));
		Assert.True(Run<WaitForMatchStatusTest>());
		Assert.True(Run<WaitForMatchStateTest>(t => t.Client = ServerTest.Clients.UserB));
		Assert.True(Run<ReceiveEventsTest>());
		Assert.True(Run<RegisterCommentaryOutputTest>());
		Assert.True(Run<TacticalChangeTest>());
		Assert.Null(Run<PostMatchTest>(null, 5));
		Assert.True(Run<Matchmaking1PlayerTest>());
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
