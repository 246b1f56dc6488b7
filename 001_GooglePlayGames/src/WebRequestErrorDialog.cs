/*
 * Shows web request failures as an error dialog with a header. It listens to WebRequestHandler's
 * JSON-error and unhandled-failure callbacks, and its static ShowError can be passed a failed
 * UnityWebRequest directly.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Web request error dialog.
/// </summary>
public class WebRequestErrorDialog : MessageDialog<WebRequestErrorDialog>
{
    protected override DialogDisplayStyles DisplayStyle
    {
        get { return DialogDisplayStyles.ShowHeader; }
    }

    protected override void Awake()
    {
        AutoSingleton<WebRequestHandler>.Instance.JSONErrorCallback += ShowError;
        AutoSingleton<WebRequestHandler>.Instance.UnhandledFailureCallback += ShowError;

        base.Awake();
    }

	private void OnLevelWasLoaded(int level)
	{
		Hide(false);
	}

    private void ShowError(string url, JSONObject errorMessage)
    {
        // The failing URL is appended to the error title, and the JSON error is shown in its
        // string form.
        Show(Language.Get("TITLE_ERROR") + ": " + url, errorMessage.ToString(), DialogDisplayStyles.Default);
    }

    public static void ShowError(UnityWebRequest www, object param)
    {
        string title = Language.Get("TITLE_ERROR");
        // When there is no internet reachability, a generic no-internet message replaces the
        // request's own error text.
        string message = (Application.internetReachability != NetworkReachability.NotReachable) ? WebRequestHandler.GetErrorText(www) : Language.Get("ERROR_NO_INTERNET");
        ManualSingleton<WebRequestErrorDialog>.Instance.Show(title, message, DialogDisplayStyles.Default);
    }

    private void ShowError(string title, string message)
    {
        Show(title, message, DialogDisplayStyles.Default);
    }
}
