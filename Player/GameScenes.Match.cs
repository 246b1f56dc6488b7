using System;
using UnityEngine;
using static SceneKit;

public static partial class GameScenes
{
	/// <summary>Matchmaking and the pre-match screens (jobs 33-35).</summary>
	static void PreMatchScreens()
	{
	}

	/// <summary>The match (jobs 36-40).</summary>
	static void MatchScreens()
	{
	}

	/// <summary>After the match (job 41).</summary>
	static void PostMatchScreens()
	{
	}
}
