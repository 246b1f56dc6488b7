/*
 * Runs one login attempt through the GameGlobals singleton and sends the result to a stored
 * callback or to the splash UI. AutoLogin saves the callback and calls TryLogin, which subscribes
 * both handlers before starting the login. Whichever handler runs unsubscribes both and clears the
 * callback before invoking it. With no callback, success loads the lobby and failure shows an
 * error dialog.
 */
using System;
using UnityEngine;

public class SplashLogin : MonoBehaviour {

	/// <summary>
	/// Static, so all instances share it; null means TryLogin was called directly and results drive
	/// the UI.
	/// </summary>
	static System.Action<bool> onAutoLoginFinish;

	public void AutoLogin(System.Action<bool> onAutoLoginFinish)
	{
		SplashLogin.onAutoLoginFinish = onAutoLoginFinish;

		TryLogin ();
	}

	public void TryLogin()
	{
		GameGlobals.LogSocial ("TryLogin onAutoLoginFinish=" + (onAutoLoginFinish != null ? "set" : "null"));
		ManualSingleton<GameGlobals>.Instance.OnLoginSuccess += OnLoginSuccess;
		ManualSingleton<GameGlobals>.Instance.OnLoginFailure += OnLoginFailure;
		// The argument is true only when no callback is pending. A null coroutine means no login
		// started, so the handlers are removed at once and any callback gets false.
		Coroutine coroutine = ManualSingleton<GameGlobals>.Instance.Login (onAutoLoginFinish == null);
		if (coroutine == null) {
			ManualSingleton<GameGlobals>.Instance.OnLoginSuccess -= OnLoginSuccess;
			ManualSingleton<GameGlobals>.Instance.OnLoginFailure -= OnLoginFailure;
			GameGlobals.LogSocial ("TryLogin Clear callbacks");
			if (onAutoLoginFinish != null) {
				System.Action<bool> loginFinishFalse = onAutoLoginFinish;
				onAutoLoginFinish = null;
				loginFinishFalse (false);
			}
		}
	}
	
	void OnLoginSuccess()
	{
		GameGlobals.LogSocial ("OnLoginSuccess onAutoLoginFinish=" + (onAutoLoginFinish != null ? "set" : "null"));
		ManualSingleton<GameGlobals>.Instance.OnLoginSuccess -= OnLoginSuccess;
		ManualSingleton<GameGlobals>.Instance.OnLoginFailure -= OnLoginFailure;
		if (onAutoLoginFinish != null) {
			System.Action<bool> loginFinishTrue = onAutoLoginFinish;
			// Cleared before invoking, so a callback that calls AutoLogin again keeps its new
			// value.
			onAutoLoginFinish = null;
			loginFinishTrue (true);
		}
		else
		{
			((SplashNavigation)ManualSingleton<SceneNavigation>.Instance).LoadLobby (true);
		}
	}
	
	void OnLoginFailure()
	{
		GameGlobals.LogSocial ("OnLoginFailure onAutoLoginFinish=" + (onAutoLoginFinish != null ? "set" : "null"));
		ManualSingleton<GameGlobals>.Instance.OnLoginSuccess -= OnLoginSuccess;
		ManualSingleton<GameGlobals>.Instance.OnLoginFailure -= OnLoginFailure;
		if (onAutoLoginFinish != null) {
			System.Action<bool> loginFinishFalse = onAutoLoginFinish;
			onAutoLoginFinish = null;
			loginFinishFalse (false);
		}
		else
		{
			ManualSingleton<DismissableDialog>.Instance.Show (Language.Get ("TITLE_ERROR"), Language.Get ("LOGIN_FAILED"), DialogDisplayStyles.Default);
		}
	}
}
