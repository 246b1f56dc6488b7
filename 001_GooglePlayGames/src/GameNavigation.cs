/*
 * Moves the game between its scenes. Unless AsyncSceneLoader.NeverLoadScene is set, each load
 * method hides the scene navigation and the menu bar, sets the screen sleep timeout and the
 * sponsor background for the target scene, and then passes the scene name to Load. Load hands the
 * name to AsyncSceneLoader either at once or after a delay. LoadLobby first tears down match state
 * through CleanUpMatch and cancels matchmaking. LoadPreMatch and LoadMatchmaking open the same
 * PreMatch scene and differ only in the static showMatchmaking flag they set.
 */
using UnityEngine;

/// <summary>
/// Game navigation.
/// </summary>
public class GameNavigation : AutoSingleton<GameNavigation>
{

    /// <summary>
    /// Seconds to wait before a scene load starts when no delay is passed; passing exactly 0 loads
    /// in the same call.
    /// </summary>
    private const float DefaultLoadDelay = 0.333f;
    public bool matchTrigger;
    public static bool showMatchmaking;

    /// <summary>
    /// Destroys the per-match singletons, clears the remote team loader only when asked, clears
    /// match data on whichever local and remote teams exist (null teams are skipped), and
    /// re-enables dragging.
    /// </summary>
    public void CleanUpMatch(bool cleanupRemoteTeam)
    {
        ManualSingleton<MatchGlobals>.Destroy();
        ManualSingleton<MatchServerConnection>.Destroy();
        ManualSingleton<MatchEvents>.Destroy();

        if (cleanupRemoteTeam)
            ManualSingleton<RemoteTeamLoader>.Instance.Clear();

        if (ManualSingleton<LocalTeamLoader>.Instance.Team != null)
            ManualSingleton<LocalTeamLoader>.Instance.Team.ClearMatchTeam();

        if (ManualSingleton<RemoteTeamLoader>.Instance.Team != null)
            ManualSingleton<RemoteTeamLoader>.Instance.Team.ClearMatchTeam();

        Draggable.DisableAll = false;
    }

    public void LoadSplash(float delay = DefaultLoadDelay)
    {
        if (AsyncSceneLoader.NeverLoadScene)
            return;

        ManualSingleton<SceneNavigation>.Instance.HideAll();
        ManualSingleton<NavigationMenuBar>.Instance.HideAll();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        ManualSingleton<SponsorBackground>.Instance.ShowDefault();
        Load("Splash", delay);
    }

	public void LoadLobby(float delay = DefaultLoadDelay)
	{
		LoadLobby(true, delay);
	}

	public void LoadLobby(bool showWaiting, float delay = DefaultLoadDelay)
	{
		if (AsyncSceneLoader.NeverLoadScene)
			return;

		CleanUpMatch(true);
		AutoSingleton<MatchMaking>.Instance.Cancel();
		ManualSingleton<SceneNavigation>.Instance.HideAll();
		ManualSingleton<NavigationMenuBar>.Instance.HideAll();
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		ManualSingleton<SponsorBackground>.Instance.ShowDefault();
		Load("Lobby", delay, true, showWaiting);
	}

    public void LoadPreMatch(float delay = DefaultLoadDelay)
    {
        if (AsyncSceneLoader.NeverLoadScene)
            return;

        showMatchmaking = false;
        ManualSingleton<SceneNavigation>.Instance.HideAll();
        ManualSingleton<NavigationMenuBar>.Instance.HideAll();
        // Sleep is blocked for PreMatch, Match and Matchmaking and set back to the system setting
        // for Splash, Lobby and PostMatch.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        ManualSingleton<SponsorBackground>.Instance.ShowDefault();
        // autoDestroy is false for the PreMatch, Match and PostMatch loads; Splash and Lobby use
        // the default of true.
        Load("PreMatch", delay, false);
    }

    public void LoadMatch(float delay = DefaultLoadDelay)
    {
        if (AsyncSceneLoader.NeverLoadScene)
            return;

        ManualSingleton<SceneNavigation>.Instance.HideAll();
        ManualSingleton<NavigationMenuBar>.Instance.HideAll();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        ManualSingleton<SponsorBackground>.Instance.ShowDefault();
        Load("Match", delay, false);
    }

    public void LoadPostMatch(float delay = DefaultLoadDelay)
    {
        if (AsyncSceneLoader.NeverLoadScene)
            return;

        ManualSingleton<SceneNavigation>.Instance.HideAll();
        ManualSingleton<NavigationMenuBar>.Instance.HideAll();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        // PostMatch is the only scene here that shows the sponsor background instead of the
        // default one.
        ManualSingleton<SponsorBackground>.Instance.ShowSponsor();
        Load("PostMatch", delay, false);
    }

    public void LoadMatchmaking(float delay = DefaultLoadDelay)
    {
        if (AsyncSceneLoader.NeverLoadScene)
            return;

        showMatchmaking = true;
        ManualSingleton<SceneNavigation>.Instance.HideAll();
        ManualSingleton<NavigationMenuBar>.Instance.HideAll();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        ManualSingleton<SponsorBackground>.Instance.ShowDefault();
        Load("PreMatch", delay, false);
    }

    private void Load(string name, float delay, bool autoDestroy = true, bool showWaiting = true)
    {
        // Only a delay of exactly 0 loads immediately; any other value schedules the load through
        // DelayedAction with the same arguments.
        if (delay == 0.0f)
            AsyncSceneLoader.LoadLevel(name, autoDestroy, showWaiting);
        else
            this.DelayedAction(delay, () => AsyncSceneLoader.LoadLevel(name, autoDestroy, showWaiting));
    }
}
