using System;
using GooglePlayGames;

namespace Renrivan
{
	public static class UtilsGooglePlay
	{
		/// <summary>
		/// Hands the signed-in Google user's email to the callback (null when nobody is signed in).
		/// </summary>
		public static void GetEmailASync(Action<string> callback)
		{
			PlayGamesLocalUser user = PlayGamesPlatform.Instance.localUser as PlayGamesLocalUser;
			callback(user != null && user.authenticated ? user.Email : null);
		}
	}
}
