/*
 * Button handlers for the lobby menus, each forwarding to the scene's navigation or to a dialog.
 * Most cast the current SceneNavigation to LobbyNavigation and call the matching Show or Start
 * method; ShowLeaderboards and ShowHome check the type first. ShowHome loads the lobby through
 * GameNavigation when the current navigation is not a lobby. Back and ShowHome cancel any active
 * challenge in the HUD service, when that service exists, before navigating.
 */
using UnityEngine;

public class LobbyFunctions : MonoBehaviour
{
    public void Back()
    {
        if (ManualSingleton<HUDService>.Exists)
        {
            ManualSingleton<HUDService>.Instance.CancelActiveChallenge();
        }
        ManualSingleton<SceneNavigation>.Instance.Back();
    }

    public void StartRankedMatch()
    {
        // Records a navigation checkpoint before the ranked match starts.
        Checkpoint.Navigation("Navigation_RankedMatchEntry", "RankedButton");
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).StartRankedMatch();
    }

    public void StartQuickMatch()
    {
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).StartQuickMatch();
    }

    /// <summary>
    /// Tournaments and practice matches only open the beta dialog.
    /// </summary>
    public void ShowTournaments()
    {
        BetaDialog.Show();
    }

    public void StartPracticeMatch()
    {
        BetaDialog.Show();
    }

    public void ShowChallengeMatch()
    {
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowChallengeMatch();
    }

    public void ShowChallengeMatchProgress()
    {
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowChallengeMatchProgress();
    }

    public void ShowFindFriend()
    {
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowFindFriend();
    }

    /// <summary>
    /// With any other navigation type this does nothing.
    /// </summary>
    public void ShowLeaderboards()
    {
        if (ManualSingleton<SceneNavigation>.Instance is LobbyNavigation)
        {
            (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowLeaderboards();
        }
    }

    public void ShowHome()
    {
        if (ManualSingleton<SceneNavigation>.Instance is LobbyNavigation)
        {
            if (ManualSingleton<HUDService>.Exists)
            {
                ManualSingleton<HUDService>.Instance.CancelActiveChallenge();
            }
            (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowHome();
        }
        else
        {
            // Outside the lobby, GameNavigation loads the lobby instead.
            AutoSingleton<GameNavigation>.Instance.LoadLobby(0.333f);
        }
    }

    public void ShowMatchTypes()
    {
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowMatchTypes();
    }

    public void ShowSquad()
    {
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowSquad();
    }

    public void ShowLeague()
    {
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowLeague();
    }

    /// <summary>
    /// The transfers button opens the advanced player search.
    /// </summary>
    public void ShowTransfers()
    {
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowPlayerSearchAdvanced();
    }

    public void ShowPlayerSearchBasic()
    {
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowPlayerSearchBasic();
    }

    public void ShowShop()
    {
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowShop();
    }

    public void ShowAccount()
    {
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowAccount();
    }

    public void ShowAbout()
    {
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowAbout();
    }

    /// <summary>
    /// Prizes open a dialog singleton rather than a lobby screen.
    /// </summary>
    public void ShowPrizes()
    {
        ManualSingleton<PrizePackDialog>.Instance.Show();
    }

    public void ShowDailyChallenges()
    {
        (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowDailyChallenges();
    }
}
