using System;
using UnityEngine;
using static SceneKit;

public static partial class GameScenes
{
	/// <summary>The lobby's squad and transfer screens (jobs 23-32).</summary>
	static void SquadScreens()
	{
	}
}
