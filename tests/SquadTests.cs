using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SquadTests
{
	[Fact]
	public void Explore()
	{
		Console.SetError(new System.IO.StreamWriter("/tmp/h12err.txt") { AutoFlush = true });
		var user = Harness.StartInLobby();
		Harness.Do("call LobbyNavigation.ShowSquad");
		System.IO.File.WriteAllText("/tmp/h12dump.txt", Harness.Screen);
	}
}
