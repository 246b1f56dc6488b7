/*
 * Exposes parameterless instance methods that forward to singletons for leaving to the lobby,
 * readying up, posting changes, choosing a team and switching match screens. Each navigation
 * method casts the current SceneNavigation to a scene-specific type with "as", so it expects that
 * scene's navigation to be active. LoadLobby wraps a static method that other code can call
 * directly.
 */
using System;
using UnityEngine;
using privivan.MatchSupport;
using UnityEngine.UI;

public class MatchFunctions : MonoBehaviour
{
    static Action onSpotlight;
    
    public void LoadLobby()
    {
        DoLoadLobby();
    }

    /// <summary>
    /// User players are refreshed first. The lobby load then runs in the callback passed to TryShow
    /// along with the post-match placement.
    /// </summary>
    public static void DoLoadLobby()
    {
        ManualSingleton<LocalTeamLoader>.Instance.Team.RefreshUserPlayers();
        ManualSingleton<TapJoyHandler>.Instance.TryShow(ManualSingleton<TapJoyHandler>.Instance.PostMatchPlacement, () => { AutoSingleton<GameNavigation>.Instance.LoadLobby(0.333f); });
    }

    public void ReadyUp()
    {
        ManualSingleton<MatchServerConnection>.Instance.ReadyUp(null);
    }

    public void PostBattleChanges()
    {
        ManualSingleton<MatchServerConnection>.Instance.PostBattleChanges(false, null);
    }

    public void ShowPreMatch()
    {
        (ManualSingleton<SceneNavigation>.Instance as PreMatchNavigation).ShowPreMatch();
    }

    public void ShowMatch()
    {
        (ManualSingleton<SceneNavigation>.Instance as MatchNavigation).ShowMatch();
    }

    public void SelectHomeTeam()
    {
        ManualSingleton<SelectedGlobals>.Instance.SelectTeam(Team.Get(Team.Types.Home));
    }

    public void SelectAwayTeam()
    {
        ManualSingleton<SelectedGlobals>.Instance.SelectTeam(Team.Get(Team.Types.Away));
    }

    public void ShowPostMatch()
    {
        (ManualSingleton<SceneNavigation>.Instance as PostMatchNavigation).ShowPostMatch();
    }

    public void NextMatch()
    {
        (ManualSingleton<SceneNavigation>.Instance as PostMatchNavigation).TryExitPostMatch(true);
    }
}
