using System;
using UnityEngine;
using Renrivan;

/// <summary>
/// Dialog
/// </summary>
public abstract class Dialog<T> : ManualSingleton<T>, IDialog where T : Dialog<T> 
{
	/// <summary>
	/// Action to invoke when the dialog is hiden
	/// </summary>
	public event Action OnHide;

	/// <summary>
	/// Remembered at show time so Hide undoes the same navigation step; it never holds Default,
	/// which is resolved first.
	/// </summary>
	private DialogDisplayStyles selectedDisplayStyle;

	/// <summary>
	/// Dialog Style to use when it is displayed based on the children class
	/// </summary>
	protected virtual DialogDisplayStyles DisplayStyle
	{
		get { return DialogDisplayStyles.ShowPrevious; }
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		// Dialogs start hidden; they only become active through Show.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Determines whether this instance is Visible.
	/// </summary>
	/// <returns><c>true</c> if this instance is Visible; otherwise, <c>false</c>.</returns>
	public bool IsVisible()
	{
		// With an in/out animation, visibility follows the animation state rather than the active
		// flag.
		var animation = GetComponent<InOutAnimationController>();
		if (animation == null)
			return gameObject.activeSelf;
		return animation.IsShowing();
	}

	/// <summary>
	/// Called right before Show() gets called. Useful for defining child events at runtime if needed without abusing awake
	/// </summary>
	/// <returns><c>true</c>, if show should be cancelled <c>false</c> otherwise.</returns>
	protected virtual bool BeforeShow()
	{
		return false;
	}

	/// <summary>
	/// Called right after the dialog has been animated in
	/// </summary>
	protected virtual void AfterShow()
	{

	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	protected virtual void Update()
	{
		// Hidden dialogs ignore the back key, so only a visible dialog reacts to Escape.
		if (!IsVisible())
			return;

		if (Input.GetKeyDown(KeyCode.Escape))
			OnBackButtonPressed();
	}

	/// <summary>
	/// Called when the back button is pressed
	/// </summary>
	protected virtual void OnBackButtonPressed()
	{
		Hide();
	}

	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show()
	{
		// Default is resolved to the subclass DisplayStyle below.
		Show(DialogDisplayStyles.Default, Show);
	}

	/// <summary>
	/// Show the specified displayStyle and showAction.
	/// </summary>
	/// <param name="displayStyle">Display style.</param>
	/// <param name="showAction">Show action.</param>
	/// <param name="showNavigation">If set to <c>true</c> show navigation.</param>
	public void Show(DialogDisplayStyles displayStyle, Action showAction, bool showNavigation = true)
	{
		// A second Show while visible does nothing apart from still hiding navigation when asked,
		// so BeforeShow and AfterShow run once per appearance.
		if (IsVisible())
		{
			if (!showNavigation)
				ManualSingleton<NavigationMenuBar>.Instance.HideAll();
			return;
		}

		// BeforeShow returning true cancels the show before any navigation change or analytics
		// screen event.
		if (BeforeShow())
			return;

		if (displayStyle == DialogDisplayStyles.Default)
			displayStyle = DisplayStyle;

		selectedDisplayStyle = displayStyle;

		switch (displayStyle)
		{
			case DialogDisplayStyles.ShowHeader:
				// Without a SceneNavigation instance the dialog still appears, just with no
				// navigation step to undo later.
				if (ManualSingleton<SceneNavigation>.Instance != null)
					ManualSingleton<SceneNavigation>.Instance.ShowDialogWithHeader<T>(showAction);
				break;
			case DialogDisplayStyles.ShowPrevious:
				break;
			case DialogDisplayStyles.DialogOnly:
				if (ManualSingleton<SceneNavigation>.Instance != null)
					ManualSingleton<SceneNavigation>.Instance.ShowDialog<T>(showAction);
				break;
		}

		if (!showNavigation)
			ManualSingleton<NavigationMenuBar>.Instance.HideAll();

		// The shop reports a fixed screen name instead of its type name.
		if (this is ShopDialog) {
			Checkpoint.Screen ("Lobby - Shop");
		} else {
			Checkpoint.Screen (typeof(T).Name);
		}

		// This will break some dialogs that rely on simply doing nothing.
		// They should either do something with the animation, or get modified to not extend Dialog.
		var animation = GetComponent<InOutAnimationController>();
		if (animation == null)
		{
			gameObject.SetActive(true);
		}
		else
		{
			animation.Show();
		}

		AfterShow();
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide()
	{
		Hide(true);
	}

	/// <summary>
	/// Hide the dialog with whether to shift the scene back. Used when we don't have a new scene to shift to.
	/// </summary>
	/// <param name="goBack">If set to <c>true</c> go back.</param>
	public void Hide(bool goBack)
	{
		if (!IsVisible())
			return;

		// Only ShowHeader and DialogOnly pushed a navigation step in Show, so only they call Back
		// here.
		if (goBack)
		{
			switch (selectedDisplayStyle)
			{
				case DialogDisplayStyles.ShowHeader:
					if (ManualSingleton<SceneNavigation>.Instance != null)
						ManualSingleton<SceneNavigation>.Instance.Back();
					break;
				case DialogDisplayStyles.ShowPrevious:
					break;
				case DialogDisplayStyles.DialogOnly:
					if (ManualSingleton<SceneNavigation>.Instance != null)
						ManualSingleton<SceneNavigation>.Instance.Back();
					break;
			}
		}

		// This will break some dialogs that rely on simply doing nothing.
		// They should either do something with the animation, or get modified to not extend Dialog.
		var animation = GetComponent<InOutAnimationController>();
		if (animation == null)
		{
			gameObject.SetActive(false);
		}
		else
		{
			animation.Hide();
		}

		// Handlers run once and are then cleared, so each Show needs fresh subscriptions.
		if (OnHide != null)
		{
			OnHide();
			OnHide = null;
		}
	}
}
