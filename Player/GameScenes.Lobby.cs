using System;
using UnityEngine;
using static SceneKit;

public static partial class GameScenes
{
	/// <summary>The lobby's screens (jobs 9-22).</summary>
	static void LobbyScreens()
	{
	}
}
