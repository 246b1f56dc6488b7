/*
 * Shows the WaitingManager's current wait message as a dialog. It subscribes to OnWaitChanged and
 * OnWaitFinished, showing itself on each change and hiding when waiting ends or an override is
 * active. WaitingManager drops those handlers when a waiting scene loads, so after each
 * non-waiting scene load the dialog resubscribes and hides itself if nothing is pending. Its
 * display style, and whether the navigation bar stays visible, depend on what is being waited for
 * and on whether a QuestionDialog is open.
 */
using UnityEngine;

/// <summary>
/// Waiting dialog.
/// </summary>
public class WaitingDialog : MessageDialog<WaitingDialog>
{
    /// <summary>
    /// Static count of override requests; for example, two SetOverride(true) calls need two
    /// SetOverride(false) calls before wait changes show the dialog again.
    /// </summary>
    static int overrided;

    /// <summary>
    /// Counts override requests; while any are active, wait changes hide the dialog instead of showing it
    /// </summary>
    public void SetOverride(bool enabled)
    {
        overrided += (enabled) ? 1 : -1;

        if (overrided < 0)
        {
            Debug.LogError("SetOverride(false) called more than SetOverride(true)");
            overrided = 0;
        }
    }

	protected override DialogDisplayStyles DisplayStyle
	{
		get { return (ShouldShowPreviousScreen() ? DialogDisplayStyles.ShowPrevious : DialogDisplayStyles.ShowHeader); }
	}

    protected override void Awake()
    {
        // Subscribes before base.Awake deactivates the object, so the handlers are attached even
        // while the dialog is inactive.
        AutoSingleton<ApplicationEvents>.Instance.LevelWasLoaded += LevelWasLoaded;
        RegisterEvents();

        base.Awake();
    }

    void LevelWasLoaded(int level)
    {
        if (Scenes.IsWaiting(level))
            return;

        RegisterEvents();

        // A wait that finished during the scene load leaves the dialog open, so it is closed here.
        if (!AutoSingleton<WaitingManager>.Instance.IsWaiting)
            Hide();
    }

    void RegisterEvents()
    {
        AutoSingleton<WaitingManager>.Instance.OnWaitChanged += (message) =>
        {
            if (overrided <= 0)
                Show(string.Empty, message);
            else
                Hide();
        };
        AutoSingleton<WaitingManager>.Instance.OnWaitFinished += () =>
        {
            Hide();
        };
    }

	protected override void AfterShow()
	{
		if (!ShouldShowNavigation())
			ManualSingleton<NavigationMenuBar>.Instance.HideAll();

		base.AfterShow();
	}

	bool ShouldShowNavigation()
	{
		if (AutoSingleton<WaitingManager>.Instance.IsWaitingFor(WaitingFor.FINDING_OPPONENT))
			return true;
		if (AutoSingleton<WaitingManager>.Instance.IsWaitingFor(WaitingFor.STILL_FINDING_OPPONENT))
			return true;
		if (AutoSingleton<WaitingManager>.Instance.IsWaitingFor(WaitingFor.ENTERING_MATCHMAKING_QUEUE))
			return true;
		// Over an open question the screen stays as it is, and so does its navigation.
		if (ManualSingleton<QuestionDialog>.Instance.IsVisible())
			return true;

		return false;
	}

	bool ShouldShowPreviousScreen()
	{
		if (AutoSingleton<WaitingManager>.Instance.IsWaitingFor(WaitingFor.UPLOADING_USERTEAM))
			return true;
		if (ManualSingleton<QuestionDialog>.Instance.IsVisible())
			return true;

		return false;
	}
}
