using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LobbyTests
{
	readonly ITestOutputHelper output;
	public LobbyTests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void Scratch()
	{
		Harness.StartInLobby();
		output.WriteLine(Harness.Screen);
	}
}
