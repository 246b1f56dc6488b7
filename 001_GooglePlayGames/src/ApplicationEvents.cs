using System;
using UnityEngine;

/// <summary>
/// Hands the application's messages on to any listener, and hosts coroutines that must outlive
/// scene loads.
/// </summary>
public class ApplicationEvents : AutoSingleton<ApplicationEvents>
{
	public event Action<int> LevelWasLoaded;
	public event Action ApplicationPaused;
	public event Action ApplicationResume;
	public event Action ApplicationQuit;

	void OnLevelWasLoaded(int level)
	{
		if (LevelWasLoaded != null)
			LevelWasLoaded(level);
	}

	void OnApplicationPause(bool paused)
	{
		Action handler = paused ? ApplicationPaused : ApplicationResume;
		if (handler != null)
			handler();
	}

	void OnApplicationQuit()
	{
		if (ApplicationQuit != null)
			ApplicationQuit();
	}
}
