/*
 * Holds the session state shared by the game: the logged-in User, the name and password kept in
 * fields and in PlayerPrefs, and the social profile with its loaded picture. Login and TryRegister
 * set the request authorization and start a WebRequestHandler request. Their callbacks store the
 * user through SetLocalUser, which also refreshes the shop catalogue, then raise the matching
 * event. SignOut undoes this and returns to the splash scene. The URL helpers at the end read
 * LocalUser.id, so they need a logged-in user.
 */
using System;
using System.Collections.Generic;
using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The session: the logged-in user, the saved credentials, registration, the social profile and
/// the server URLs that need the local user's id.
/// </summary>
public class GameGlobals : ManualSingleton<GameGlobals>
{
	/// <summary>
	/// PlayerPrefs keys for the saved credentials. SignOut deletes both, and the parameterless
	/// Login treats either one being empty as nothing saved.
	/// </summary>
	const string UsernameKey = "EditorUsername";
	const string PasswordKey = "EditorPassword";

	public event Action OnLoginSuccess;
	public event Action OnLoginFailure;
	public event Action OnRegisterSuccess;
	public event Action<string, string> OnRegisterFailure;
	public event Action OnSignOut;

	/// <summary>
	/// Credentials of the current attempt or session. SetLocalUser and OnUserUpdated copy password
	/// onto each new LocalUser, and SaveAuthorization and ChangeUsername read userName.
	/// </summary>
	string userName;
	string password;

	public User LocalUser { get; private set; }
	public UserSocial UserSocial { get; private set; }
	public Sprite UserSocialAvatar { get; private set; }

	public bool IsLoggedIn
	{
		get { return LocalUser != null; }
	}

	public string LocalUsername
	{
		get { return LocalUser != null ? LocalUser.userName : string.Empty; }
	}

	public static void LogSocial(string message)
	{
		Debug.Log("Social: " + message);
	}

	/// <summary>
	/// Once the Waiting scene loads, every handler subscribed before the scene change is gone,
	/// including handlers of objects kept across loads.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		// Listeners re-register on every real scene, so the waiting scene drops the old ones.
		if (Scenes.IsWaiting(level))
		{
			OnLoginSuccess = null;
			OnLoginFailure = null;
			OnRegisterSuccess = null;
			OnRegisterFailure = null;
			OnSignOut = null;
		}
	}

	/// <summary>
	/// Logs in with the saved credentials; returns null when none are saved.
	/// </summary>
	public Coroutine Login(bool showWaiting)
	{
		// Missing keys read as empty strings, so a fresh install or a signed-out player gets null
		// back instead of a coroutine.
		string savedName = PlayerPrefs.GetString(UsernameKey, string.Empty);
		string savedPassword = PlayerPrefs.GetString(PasswordKey, string.Empty);
		if (string.IsNullOrEmpty(savedName) || string.IsNullOrEmpty(savedPassword))
		{
			return null;
		}
		Coroutine coroutine = Login(savedName, savedPassword);
		if (showWaiting)
		{
			// The LOGGING_IN wait lasts exactly as long as the request coroutine.
			AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.LOGGING_IN, coroutine);
		}
		return coroutine;
	}

	/// <summary>
	/// Authorization is set before the request so the login request itself carries these
	/// credentials. The fields keep them for SetLocalUser and SaveAuthorization.
	/// </summary>
	public Coroutine Login(string userName, string password)
	{
		this.userName = userName;
		this.password = password;
		AutoSingleton<WebRequestHandler>.Instance.SetAuthorization(userName, password);
		return AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetLoginURL(userName), OnLoginRequestSuccess, null, OnLoginRequestFailure, true, true);
	}

	void OnLoginRequestSuccess(UnityWebRequest www, object param)
	{
		// The user is stored before CheckAvatar and the event run, since both read LocalUser.
		SetLocalUser(JsonManager.Deserialize<User>(www.downloadHandler.text));
		CheckAvatar();
		if (OnLoginSuccess != null)
		{
			OnLoginSuccess();
		}
	}

	void OnLoginRequestFailure(UnityWebRequest www, object param)
	{
		// Clearing the authorization on failure keeps the rejected credentials off later requests,
		// though the fields still hold them.
		AutoSingleton<WebRequestHandler>.Instance.ClearAuthorization();
		if (OnLoginFailure != null)
		{
			OnLoginFailure();
		}
	}

	/// <summary>
	/// Saves the name of the last login with this password, for the next start's automatic login.
	/// </summary>
	public void SaveAuthorization(string password)
	{
		// The name comes from the field set by the last Login, registration or ChangeUsername.
		// Save writes both keys to disk together.
		PlayerPrefs.SetString(UsernameKey, userName);
		PlayerPrefs.SetString(PasswordKey, password);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Creates a guest user, which the server returns with its generated credentials.
	/// </summary>
	public Coroutine TryRegister()
	{
		return AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetRegistrationURL(), OnRegisterRequestSuccess, null, OnRegisterRequestFailure, false, true);
	}

	void OnRegisterRequestSuccess(UnityWebRequest www, object param)
	{
		// The registration answer carries the generated name and password. They become the
		// session's credentials and are saved before the user is stored. A new guest starts with
		// no social profile or picture.
		User user = JsonManager.Deserialize<User>(www.downloadHandler.text);
		userName = user.userName;
		password = user.password;
		AutoSingleton<WebRequestHandler>.Instance.SetAuthorization(userName, password);
		SaveAuthorization(password);
		SetLocalUser(user);
		UserSocial = null;
		UserSocialAvatar = null;
		if (OnRegisterSuccess != null)
		{
			OnRegisterSuccess();
		}
	}

	void OnRegisterRequestFailure(UnityWebRequest www, object param)
	{
		// The event's current delegate list is passed on as the callback that
		// ReportAsHumanReadable reports to.
		WebRequestHandler.ReportAsHumanReadable(www, OnRegisterFailure);
	}

	void SetLocalUser(User user)
	{
		// The password is put back on the user from the field, so LocalUser holds the session's
		// password. IAPCore.Refresh then reloads the shop for the new session.
		LocalUser = user;
		LocalUser.password = password;
		IAPCore.Refresh();
	}

	/// <summary>
	/// The server answers a JSON array [manager name, team name]; they are kept for the team
	/// details stage. onDone runs whether or not the names arrive.
	/// </summary>
	public void GetDefaultNames(Action onDone, string first = "", string last = "", string userName = "", string email = "")
	{
		// An empty first name falls back to the user name. For example, first "" and userName
		// "guest1" send "guest1" as the first name.
		string url = ServerInfo.GetDefaultNames(string.IsNullOrEmpty(first) ? userName : first, last, email);
		AutoSingleton<WebRequestHandler>.Instance.BeginRequest(url, (www, param) =>
			{
				List<string> names = JSONList<string>.Deserialize<StringJSONList>(www.downloadHandler.text).List;
				PlayerPrefs.SetString("DefaultManagerName", names[0]);
				PlayerPrefs.SetString("DefaultTeamName", names[1]);
				onDone();
			}, null, (www, param) => onDone(), false, true);
	}

	/// <summary>
	/// Called when a Team reloaded the local user: the new object replaces the old one.
	/// </summary>
	public void OnUserUpdated()
	{
		// The Team's user object replaces the session's, and the password is copied onto it as in
		// SetLocalUser.
		LocalUser = ManualSingleton<LocalTeamLoader>.Instance.Team.User;
		LocalUser.password = password;
	}

	/// <summary>
	/// The manager name is also the login name, so the credentials follow it.
	/// </summary>
	public void ChangeUsername(string name)
	{
		// The authorization and saved credentials are renewed with the new name, so later requests
		// and the next automatic login use it.
		LocalUser.userName = name;
		userName = name;
		AutoSingleton<WebRequestHandler>.Instance.SetAuthorization(userName, password);
		SaveAuthorization(password);
	}

	public void SignOut()
	{
		// Credentials are removed from the request handler and PlayerPrefs before the user is
		// cleared. OnSignOut handlers run before LoadSplash is called.
		AutoSingleton<WebRequestHandler>.Instance.ClearAuthorization();
		PlayerPrefs.DeleteKey(UsernameKey);
		PlayerPrefs.DeleteKey(PasswordKey);
		PlayerPrefs.Save();
		LocalUser = null;
		UserSocial = null;
		UserSocialAvatar = null;
		if (OnSignOut != null)
		{
			OnSignOut();
		}
		AutoSingleton<GameNavigation>.Instance.LoadSplash();
	}

	/// <summary>
	/// Both checks compare the local user's balance with the cost, and an equal amount is enough:
	/// 100 coins cover a cost of 100.
	/// </summary>
	public bool CheckGoldFunds(int cost)
	{
		return CheckFunds(LocalUser.userCoins >= cost, ShopDialog.Areas.Coins, "BODY_NOT_ENOUGH_COINS");
	}

	public bool CheckClubFunds(int cost)
	{
		return CheckFunds(LocalUser.clubFunds >= cost, ShopDialog.Areas.Cash, "BODY_NOT_ENOUGH_FUNDS");
	}

	/// <summary>
	/// Short funds open the shop where they can be bought, or a message where there is no shop.
	/// </summary>
	bool CheckFunds(bool enough, ShopDialog.Areas area, string messageKey)
	{
		// A dialog is shown only when funds are short. The return value is the comparison either
		// way.
		if (!enough)
		{
			if (ManualSingleton<ShopDialog>.Exists)
			{
				ManualSingleton<ShopDialog>.Instance.Show(area);
			}
			else
			{
				ManualSingleton<DismissableDialog>.Instance.Show(Language.Get("TITLE_NOT_ENOUGH_FUNDS"), Language.Get(messageKey), DialogDisplayStyles.Default);
			}
		}
		return enough;
	}

	public void UpdateUserSocialProfile(User user, ILocalUser socialUser)
	{
		// The cast gives null for a local user that is not a Play Games one. Email and avatar link
		// then stay unset, while id and name are still sent.
		var playGamesUser = socialUser as GooglePlayGames.PlayGamesLocalUser;
		var social = new UserSocial();
		social.provider = "google";
		social.profileId = socialUser.id;
		social.username = socialUser.userName;
		if (playGamesUser != null)
		{
			social.email = playGamesUser.Email;
			social.avatarLink = playGamesUser.AvatarURL;
		}
		UpdateUserSocial(user, social);
	}

	public void UpdateUserSocialProfileFB(User user)
	{
		var social = new UserSocial();
		social.provider = "facebook";
		social.profileId = Renrivan.UtilsFacebook.id;
		social.firstName = Renrivan.UtilsFacebook.first_name;
		social.lastName = Renrivan.UtilsFacebook.last_name;
		social.email = Renrivan.UtilsFacebook.email;
		UpdateUserSocial(user, social);
	}

	void UpdateUserSocial(User user, UserSocial social)
	{
		// Each missing profile field is sent as an empty parameter through ?? "", so the query
		// always carries all five fields.
		string url = ServerInfo.GetUpdateUserSocialURL(user.id, social.provider) + "&profileId=" + WWW.EscapeURL(social.profileId ?? "") + "&username=" + WWW.EscapeURL(social.username ?? "")
			+ "&email=" + WWW.EscapeURL(social.email ?? "") + "&firstName=" + WWW.EscapeURL(social.firstName ?? "") + "&lastName=" + WWW.EscapeURL(social.lastName ?? "");
		AutoSingleton<WebRequestHandler>.Instance.BeginRequest(url, (www, param) =>
			{
				if (user.userSocial == null)
				{
					user.userSocial = new List<UserSocial>();
				}
				// Removing the provider's old entry before adding keeps one profile per provider
				// on the user. CheckAvatar runs after both success and failure, so the picture
				// follows whatever the user now holds.
				user.userSocial.RemoveAll(s => s.provider == social.provider);
				user.userSocial.Add(social);
				CheckAvatar();
			}, null, (www, param) => CheckAvatar());
	}

	/// <summary>
	/// Takes the social profile stored on the local user and loads its picture, if it has one.
	/// </summary>
	public void CheckAvatar()
	{
		if (LocalUser == null || LocalUser.userSocial == null || LocalUser.userSocial.Count == 0)
		{
			return;
		}
		// A profile with a picture link wins; otherwise the first profile is kept. For example, a
		// profile without a link followed by one with a link picks the second.
		UserSocial = LocalUser.userSocial.Find(s => !string.IsNullOrEmpty(s.avatarLink)) ?? LocalUser.userSocial[0];
		if (string.IsNullOrEmpty(UserSocial.avatarLink))
		{
			return;
		}
		AutoSingleton<WebRequestHandler>.Instance.BeginRequestTexture(UserSocial.avatarLink, (www, param) =>
			{
				Texture2D texture = ((DownloadHandlerTexture)www.downloadHandler).texture;
				// The sprite covers the whole texture, with its pivot at the centre. Until it
				// arrives, UserSocialAvatar keeps its earlier value.
				UserSocialAvatar = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			}, null, (www, param) => LogSocial("Avatar not loaded: " + www.error), false, false);
	}

	#region URLs of the local user

	/// <summary>
	/// Each helper here that takes the local user's id reads LocalUser.id, so it needs a logged-in
	/// user. The two base player URLs at the end need no user.
	/// </summary>
	public string GetHudServiceURL()
	{
		return ServerInfo.GetHudServiceURL(LocalUser.id);
	}

	public string GetHudServiceURL(int lastMessageID)
	{
		return ServerInfo.GetHudServiceURL(LocalUser.id, lastMessageID);
	}

	public string GetHudServiceRefreshMessageURL(int messageID)
	{
		return ServerInfo.GetHudServiceRefreshMessageURL(LocalUser.id, messageID);
	}

	public string GetFriendInviteURL(int friendUserID)
	{
		return ServerInfo.GetFriendInviteURL(LocalUser.id, friendUserID);
	}

	public string GetNewsArticlesURL()
	{
		return ServerInfo.GetNewsArticlesURL(LocalUser.id);
	}

	public string GetNewsArticlesURL(int lastArticleID)
	{
		return ServerInfo.GetNewsArticlesURL(LocalUser.id, lastArticleID);
	}

	public string GetChallengesURL()
	{
		return ServerInfo.GetChallengesURL(LocalUser.id);
	}

	public string GetChallengesUpdateURL(long challengeID, long challengeProgressID)
	{
		return ServerInfo.GetChallengesUpdateURL(LocalUser.id, challengeID, challengeProgressID);
	}

	public string GetChallengesSetAchievementPendingURL(long challengeID, long challengeProgressID)
	{
		return ServerInfo.GetChallengesSetAchievementPendingURL(LocalUser.id, challengeID, challengeProgressID);
	}

	public string GetChallengesSetAchievementUnawardedURL(long challengeID, long challengeProgressID)
	{
		return ServerInfo.GetChallengesSetAchievementUnawardedURL(LocalUser.id, challengeID, challengeProgressID);
	}

	public string GetChallengeResetURL(long challengeID)
	{
		return ServerInfo.GetChallengeResetURL(LocalUser.id, challengeID);
	}

	public string GetDailyChallengeProgressURL()
	{
		return ServerInfo.GetDailyChallengeProgressURL(LocalUser.id);
	}

	public string GetUnopenedPrizePacksURL()
	{
		return ServerInfo.GetUnopenedPrizePacksURL(LocalUser.id);
	}

	public string GetOpenPrizePackURL(int prizePackID)
	{
		return ServerInfo.GetOpenPrizePackURL(LocalUser.id, prizePackID);
	}

	public string GetBadgesURL()
	{
		return ServerInfo.GetBadgesURL(LocalUser.id);
	}

	public string GetAvatarsURL()
	{
		return ServerInfo.GetAvatarsURL(LocalUser.id);
	}

	public string GetBuyBadgeURL(int badgeID)
	{
		return ServerInfo.GetBuyBadgeURL(LocalUser.id, badgeID);
	}

	public string GetBuyAvatarURL(int pictureID)
	{
		return ServerInfo.GetBuyAvatarURL(LocalUser.id, pictureID);
	}

	public string GetProgressURL()
	{
		return ServerInfo.GetProgressURL(LocalUser.id);
	}

	public string GetBasePlayerURL(int basePlayerID)
	{
		return ServerInfo.GetBasePlayerURL(basePlayerID);
	}

	public string GetBasePlayersURL(List<int> basePlayerIDs)
	{
		return ServerInfo.GetBasePlayersURL(basePlayerIDs);
	}

	#endregion
}
