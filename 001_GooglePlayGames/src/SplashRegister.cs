/*
 * Signs a player in or up from the splash screen through Facebook, Google Play Games or as a
 * guest. Social paths look the social id up on the server; a found user logs in with its stored
 * credentials, a missing one falls through to TryCreateTeam, which the guest path calls directly.
 * Successful routes attach the social profile, wait for LocalTeamLoader's teams and finish in
 * OnContinueRegistration. StartRegsister and EndRegister bracket a social attempt with the
 * registering flag and a waiting indicator.
 */
using privivan.gameLobbyLib;
using Facebook.Unity;
using Renrivan;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.Networking;

public class SplashRegister : ManualSingleton<SplashRegister>
{
	public UIText UIUsernameText;
	public SwipeController ShirtSelector;
	public PagesTeamColor teamColorSelector;

	bool registering = false;

	/// <summary>
	/// Static state set during a social attempt; UpdateSocialProfiles consumes and resets it, and
	/// RegisteringUser reports it.
	/// </summary>
	static ILocalUser socialUser;
	static bool useFacebook;

	public static bool RegisteringUser()
	{
		return socialUser != null || useFacebook;
	}

	void Start()
	{
	}

	void OnDestroy ()
	{
	}

	public void TryRegisterFacebook ()
	{
		GameGlobals.LogSocial ("TryRegisterFacebook FB.IsInitialized = |" + FB.IsInitialized);
		// Short-circuit evaluation means StartRegsister runs only once the first condition passes,
		// so an early return here leaves the flag and waiting indicator untouched.
		if (!FB.IsInitialized || !StartRegsister ()) {
			return;
		}
		
		UtilsFacebook.Login ((success) => {
			GameGlobals.LogSocial ("TryRegisterFacebook login = "+success);
			if (success) {
				ManualSingleton<GameGlobals>.Instance.GetDefaultNames (
					() => {
					// Set only after default names are ready, so UpdateSocialProfiles later sends
					// the Facebook profile.
					useFacebook = true;
					string findUserURL = ServerInfo.GetFindUserURL("facebook", UtilsFacebook.id);
					GameGlobals.LogSocial("TryRegisterFacebook: " + findUserURL);
					AutoSingleton<WebRequestHandler>.Instance.BeginRequest(findUserURL, OnTryFindUserSuccess, null, OnTryFindUserFailure, true, true);
				},
				UtilsFacebook.first_name,
				UtilsFacebook.last_name,
				string.Empty,
				UtilsFacebook.email);
			} else {
				EndRegister();
			}
		});
	}

	public void TryRegisterGoogle ()
	{
		if (!StartRegsister ()) {
			return;
		}

		GooglePlayGames.PlayGamesPlatform.Instance.localUser.Authenticate ((success) =>
		{	
			if (success) {
				// Kept so UpdateSocialProfiles can attach this account once a user exists.
				socialUser = GooglePlayGames.PlayGamesPlatform.Instance.localUser;
				var pgUser = GooglePlayGames.PlayGamesPlatform.Instance.localUser as GooglePlayGames.PlayGamesLocalUser;
				if (pgUser != null) {
					Debug.LogError ("Google ID :'" + pgUser.id + "'");
					Debug.LogError ("avatar:'" + pgUser.AvatarURL + "'");
					Debug.LogError ("email: '" + pgUser.Email + "'");
				}
				else {
					Debug.LogError("Google user is null");
				}
				UtilsGooglePlay.GetEmailASync((email) => {
					GameGlobals.LogSocial ("Google email: " + email);
					ManualSingleton<GameGlobals>.Instance.GetDefaultNames (
						() => {
							AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetFindUserURL("google", GooglePlayGames.PlayGamesPlatform.Instance.localUser.id), OnTryFindUserSuccess, null, OnTryFindUserFailure, true, true);
						},
						string.Empty,
						string.Empty,
						pgUser.userName,
						email);
				});
			} else {
				EndRegister();
			}
		});
	}

	/// <summary>
	/// Returns false while an attempt is running, so repeated taps neither start a second login nor
	/// add the waiting indicator twice.
	/// </summary>
	bool StartRegsister()
	{
		if (registering) {
			return false;
		}

		registering = true;
		AutoSingleton<WaitingManager>.Instance.Add (WaitingFor.LOGGING_IN);

		return true;
	}

	/// <summary>
	/// Undoes StartRegsister so a later attempt is accepted again.
	/// </summary>
	void EndRegister()
	{
		AutoSingleton<WaitingManager>.Instance.Remove (WaitingFor.LOGGING_IN);
		registering = false;
	}

	/// <summary>
	/// Skips StartRegsister and the server lookup, going straight to TryCreateTeam once default
	/// names are ready.
	/// </summary>
	public void TryRegisterGuest ()
	{
		ManualSingleton<GameGlobals>.Instance.GetDefaultNames (DoTryRegisterGuest);
	}

	void DoTryRegisterGuest ()
	{
		TryCreateTeam ();
	}

	void OnTryFindUserSuccess(UnityWebRequest www, object param)
	{
		GameGlobals.LogSocial ("OnTryFindUserSuccess");
		var loginUser = JsonManager.Deserialize<User>(www.downloadHandler.text, false);
		// A request can succeed without a user; id 0 counts as not found and falls back to
		// creating a team.
		if (loginUser.id == 0) {
			OnTryFindUserFailure(null, null);
			return;
		}

		GameGlobals.LogSocial ("Found existing social user " + loginUser.id + ", " + loginUser.userName);
		// Subscribed before Login so a result raised during the call is not missed; each handler
		// detaches both.
		ManualSingleton<GameGlobals>.Instance.OnLoginSuccess += OnLoginSocialUserSuccess;
		ManualSingleton<GameGlobals>.Instance.OnLoginFailure += OnLoginSocialUserFailure;
		ManualSingleton<GameGlobals>.Instance.Login (loginUser.userName, loginUser.password);
		ManualSingleton<GameGlobals>.Instance.SaveAuthorization (loginUser.password);//auto login immediately next time game is launched.
	}

	void OnTryFindUserFailure (UnityWebRequest www, object param)
	{
		GameGlobals.LogSocial ("OnTryFindUserFailure");
		TryCreateTeam();
	}

	void OnLoginSocialUserSuccess()
	{
		GameGlobals.LogSocial ("OnLoginSocialUserSuccess");
		ManualSingleton<GameGlobals>.Instance.OnLoginSuccess -= OnLoginSocialUserSuccess;
		ManualSingleton<GameGlobals>.Instance.OnLoginFailure -= OnLoginSocialUserFailure;
		UpdateSocialProfiles (ManualSingleton<GameGlobals>.Instance.LocalUser);
		DownloadTeamAndProgress ();
	}

	void OnLoginSocialUserFailure()
	{
		Debug.LogError ("OnLoginSocialUserFailure");
		ManualSingleton<GameGlobals>.Instance.OnLoginSuccess -= OnLoginSocialUserSuccess;
		ManualSingleton<GameGlobals>.Instance.OnLoginFailure -= OnLoginSocialUserFailure;
		EndRegister ();
		ManualSingleton<DismissableDialog>.Instance.Show (Language.Get("TITLE_ERROR"), Language.Get("LOGIN_FAILED"), DialogDisplayStyles.Default);
	}

	public void TryCreateTeam ()
	{
		Checkpoint.Draft("Draft_Started", string.Empty);
		ManualSingleton<GameGlobals>.Instance.OnRegisterSuccess += OnRegisterSuccess;
		ManualSingleton<GameGlobals>.Instance.OnRegisterFailure += OnRegisterFailure;
		AutoSingleton<WaitingManager>.Instance.AddWhile (WaitingFor.REGISTERING_USER, ManualSingleton<GameGlobals>.Instance.TryRegister ());
	}

	void OnRegisterSuccess ()
	{
		ManualSingleton<GameGlobals>.Instance.OnRegisterSuccess -= OnRegisterSuccess;
		ManualSingleton<GameGlobals>.Instance.OnRegisterFailure -= OnRegisterFailure;

		UpdateSocialProfiles (ManualSingleton<GameGlobals>.Instance.LocalUser);
		DownloadTeamAndProgress ();
	}

	/// <summary>
	/// Subscribes first, then runs OnContinueRegistration directly when teams are already
	/// available; it unsubscribes on its first run, so a later update does not repeat it.
	/// </summary>
	void DownloadTeamAndProgress()
	{
		ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated += OnContinueRegistration;
		if (ManualSingleton<LocalTeamLoader>.Instance.UserTeamsAvailable) {
			OnContinueRegistration();
		}
	}

	void OnRegisterFailure (string title, string error)
	{
		ManualSingleton<GameGlobals>.Instance.OnRegisterSuccess -= OnRegisterSuccess;
		ManualSingleton<GameGlobals>.Instance.OnRegisterFailure -= OnRegisterFailure;
		EndRegister ();
		ManualSingleton<DismissableDialog>.Instance.Show(title, error, DialogDisplayStyles.Default);
	}

	
	void OnContinueRegistration()
	{
		Debug.LogError ("OnContinueRegistration");
		ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated -= OnContinueRegistration;

		EndRegister ();

		((SplashNavigation)ManualSingleton<SceneNavigation>.Instance).ShowToCurrentStage ();
	}

	void UpdateSocialProfiles (User user)
	{
		// Each static value is cleared after use so the next attempt starts without stale social
		// data.
		if (socialUser != null) {
			var playGamesUser = socialUser as GooglePlayGames.PlayGamesLocalUser;
			if (playGamesUser != null) {
			}
			ManualSingleton<GameGlobals>.Instance.UpdateUserSocialProfile (user, socialUser);
			socialUser = null;
		}

		if (useFacebook) {
			ManualSingleton<GameGlobals>.Instance.UpdateUserSocialProfileFB (user);
			useFacebook = false;
		}
	}

}
