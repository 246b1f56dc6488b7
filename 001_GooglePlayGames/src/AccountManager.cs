/*
 * Links the local user's account to Facebook or Google Play Games sign-in and, on success, hands
 * the provider's profile to GameGlobals so the user's social profile is updated. On failure, or
 * when Facebook is not initialized, it runs GameGlobals.CheckAvatar instead. The public instance
 * methods are UI entry points that delegate to static workers, so LinkCurrent can relink without
 * an instance. LinkCurrent walks the local user's stored social entries and reruns the matching
 * link for each one.
 */
using privivan.gameLobbyLib;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AccountManager : MonoBehaviour
{
    public void LinkFacebook()
    {
        DoLinkFacebook();
    }

    private static void DoLinkFacebook()
    {
        GameGlobals.LogSocial("DoLinkFacebook");
        // When the Facebook SDK is not initialized, no login is tried and only the avatar check
        // runs.
        if (!Facebook.Unity.FB.IsInitialized)
        {
            GameGlobals.LogSocial("DoLinkFacebook: !FB.IsInitialized");
            ManualSingleton<GameGlobals>.Instance.CheckAvatar();
            return;
        }
        Renrivan.UtilsFacebook.Login((bool success) => 
        {
            GameGlobals.LogSocial("DoLinkFacebook: " + success);
            if (success)
            {
                ManualSingleton<GameGlobals>.Instance.UpdateUserSocialProfileFB(ManualSingleton<GameGlobals>.Instance.LocalUser);
                return;
            }

            ManualSingleton<GameGlobals>.Instance.CheckAvatar();
        });
    }

    public void LinkGoogle()
    {
        DoLinkGoogle();
    }

    private static void DoLinkGoogle()
    {
        // An already authenticated Play Games user skips the sign-in prompt and goes straight to
        // GoogleLoggedIn(true), so both branches end in the same handler.
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            GoogleLoggedIn(true);
        }
        else
        {
            PlayGamesPlatform.Instance.localUser.Authenticate(GoogleLoggedIn);
        }
    }

    private static void GoogleLoggedIn(bool success)
    {
        GameGlobals.LogSocial("GoogleLoggedIn " + success);
        if (success)
        {
            ManualSingleton<GameGlobals>.Instance.UpdateUserSocialProfile(ManualSingleton<GameGlobals>.Instance.LocalUser, PlayGamesPlatform.Instance.localUser);
        }
        else
        {
            ManualSingleton<GameGlobals>.Instance.CheckAvatar();
        }
    }
    
    public void LinkTwitter()
    {
    }

    public static void LinkCurrent()
    {
        // Nothing is relinked while a registration is in progress.
        if (SplashRegister.RegisteringUser())
            return;
        
        GameGlobals.LogSocial("LinkCurrent");
        // userSocial may be null when no provider has been stored. Each entry starts its own link,
        // so a user with both providers starts both flows.
        if (ManualSingleton<GameGlobals>.Instance.LocalUser.userSocial != null)
       {
            foreach(UserSocial s in ManualSingleton<GameGlobals>.Instance.LocalUser.userSocial)
            {
              if (s.provider == "google")
              {
                    GameGlobals.LogSocial("google: " + s.id + ", " + s.firstName + ", " + s.profileId);
                    DoLinkGoogle();
              }
              else if (s.provider == "facebook")
              {
                    GameGlobals.LogSocial("facebook: " + s.id + ", " + s.firstName + ", " + s.profileId);
                    DoLinkFacebook();
              }
              else
              {
                    GameGlobals.LogSocial("Unknown provider");
              }
            }
       }
    }

    public void SignOut()
    {
        ManualSingleton<GameGlobals>.Instance.SignOut();
    }
    
}
