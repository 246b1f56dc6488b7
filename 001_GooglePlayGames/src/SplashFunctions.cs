/*
 * Button handlers that forward splash navigation calls to the scene navigation singleton, cast to
 * SplashNavigation, plus a reset that wipes saved data.
 */
using System.IO;
using UnityEngine;

public class SplashFunctions : MonoBehaviour
{
    public void ShowSplash()
    {
        ((SplashNavigation)(object)ManualSingleton<SceneNavigation>.Instance).ShowSplash();
    }

    public void ShowNewTeamBadge()
    {
        ((SplashNavigation)(object)ManualSingleton<SceneNavigation>.Instance).ShowNewTeamBadge();
    }

    public void CreateUser()
    {
    }

    public void ShowNewTeamDraft()
    {
        ((SplashNavigation)(object)ManualSingleton<SceneNavigation>.Instance).ShowNewTeamDraft();
    }

    public void Back()
    {
        ((SplashNavigation)(object)ManualSingleton<SceneNavigation>.Instance).Back();
    }

    /// <summary>
    /// Deletes all PlayerPrefs and the whole persistent data folder, then quits; Application.Quit
    /// has no effect in the editor.
    /// </summary>
    public void WipeSave()
    {
        PlayerPrefs.DeleteAll();
        Directory.Delete(Application.persistentDataPath, true);
        Application.Quit();
    }
}
