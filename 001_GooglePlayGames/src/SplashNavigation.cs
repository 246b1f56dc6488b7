/*
 * Drives the splash scene. It waits for version info, auto-logs in through the SplashLogin on the
 * same GameObject, and then either shows the loading fallback or moves on to the right
 * registration screen. The deadline set in Start keeps the splash up for at least two seconds
 * however fast login finishes. Each new-team screen is a Show method that records itself on the
 * back stack, hides everything, shows the header and its panel, and logs a checkpoint. Fully
 * registered teams go straight to the lobby.
 */
using UnityEngine;
using System.Collections;

public class SplashNavigation : SceneNavigation
{
	public RectTransform Header;
	public RectTransform Footer;

	public RectTransform Splash;

	public RectTransform NewTeamBadge;
	public RectTransform NewTeamShirt;
	public RectTransform NewTeamManager;
	public RectTransform NewTeamDraft;

	public GameObject PleaseWait;
	public SplashTeamDetails teamDetails;

	public UtilsMultiTransform[] loadingTransforms;
	public UIText loadingMessage;
	public float minHideLoadingTime = 0f;

	public override System.Collections.Generic.IEnumerable<Component> GetItems()
	{
		yield return Header;
		yield return Footer;

		yield return Splash;

		yield return NewTeamBadge;
		yield return NewTeamShirt;
		yield return NewTeamManager;
		yield return NewTeamDraft;
	}

	void Start()
	{
		// An absolute real-time deadline, which OnAutoLoginFinished turns into the delay that
		// remains.
		minHideLoadingTime = Time.realtimeSinceStartup + 2.0f;
		ShowSplash();
		PleaseWait.SetActive(false);

		ManualSingleton<VersionInfoLoader>.Instance.OnVerisonInfoUpdated += OnVersionInfoUpdated;

		// Handles version info that arrived before this subscription. OnVersionInfoUpdated
		// unsubscribes first, so it runs only once.
		if (ManualSingleton<VersionInfoLoader>.Instance.VersionInfoAvailable)
		{
			OnVersionInfoUpdated();
		}
	}

	void OnVersionInfoUpdated()
	{
		ManualSingleton<VersionInfoLoader>.Instance.OnVerisonInfoUpdated -= OnVersionInfoUpdated;

		
		Debug.LogError("OnVersionInfoUpdated");

		if (!ManualSingleton<VersionInfoLoader>.Instance.VersionInfoAvailable)
		{
			return;
		}

		// The waiting dialog override and the OnWaitChanged subscription stay on during login.
		// They are turned off again on the failure path and at the end of ProgressWithAccount.
		ManualSingleton<WaitingDialog>.Instance.SetOverride(true);
		AutoSingleton<WaitingManager>.Instance.OnWaitChanged += OnWaitChanged;

		gameObject.GetComponent<SplashLogin>().AutoLogin(OnAutoLoginFinished);
	}

	void OnAutoLoginFinished(bool success)
	{
		// The time left until the two-second minimum, never negative: with minHideLoadingTime at
		// 7.0 and login done at 6.2, delay is 0.8; at 7.5 it is 0.
		var delay = Mathf.Max(0, minHideLoadingTime - Time.realtimeSinceStartup);
		if (!success)
		{
			ManualSingleton<WaitingDialog>.Instance.SetOverride(false);
			AutoSingleton<WaitingManager>.Instance.OnWaitChanged -= OnWaitChanged;
			PleaseWait.SetActive(true);

			StartCoroutine(HideLoading(delay));
		}
		else
		{
			StartCoroutine(ProgressWithAccount(delay));
		}
	}

	IEnumerator ProgressWithAccount(float delay)
	{
		float duration = 0f;
		// Keeps the splash up until the minimum delay is used up and the WaitingManager has not
		// been waiting for 0.25 seconds in a row; any waiting frame resets that count. With a
		// delay of 0.8 and waiting ending at 1.0, the loop exits near 1.25.
		while (delay > 0 || duration < 0.25f)
		{
			if (AutoSingleton<WaitingManager>.Instance.IsWaiting)
			{
				duration = 0;
			}
			else
			{
				duration += Time.deltaTime;
			}

			delay -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		ManualSingleton<WaitingDialog>.Instance.SetOverride(false);
		AutoSingleton<WaitingManager>.Instance.OnWaitChanged -= OnWaitChanged;
		Hide(Splash);
		// The 0.4 second pause gives the splash's hide time to run before PleaseWait appears and
		// the stage screen is chosen.
		yield return new WaitForSeconds(0.4f);
		PleaseWait.SetActive(true);

		((SplashNavigation)ManualSingleton<SceneNavigation>.Instance).ShowToCurrentStage();
	}

	void OnWaitChanged(string m)
	{

	}

	IEnumerator HideLoading(float delay)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}

		// Failure path only: each loading transform tweens to 1, and the optional message fades
		// its CanvasGroup alpha to 0 over 0.25 seconds.
		for (int i = 0; i < loadingTransforms.Length; i++)
		{
			loadingTransforms[i].TweenTo(1);
		}
		if (loadingMessage != null)
		{
			Go.to(loadingMessage.GetComponent<CanvasGroup>(), 0.25f,
				new GoTweenConfig()
				.floatProp("alpha", 0f));
		}
	}

	public void ShowSplash()
	{
		PushCurrentView(ShowSplash);
		HideAll();
		ManualSingleton<NavigationMenuBar>.Instance.HideAll();
		Show(Splash);
		Checkpoint.Screen("Splash - Splash");
	}

	public void ShowNewTeamBadge()
	{
		PushCurrentView(ShowNewTeamBadge);
		HideAll();
		ManualSingleton<NavigationMenuBar>.Instance.HideAll();
		ShowHeader();
		Show(NewTeamBadge);
		Checkpoint.Screen("Splash - New Team Badge");
	}

	public void ShowNewTeamShirt()
	{
		PushCurrentView(ShowNewTeamShirt);
		HideAll();
		ManualSingleton<NavigationMenuBar>.Instance.HideAll();
		ShowHeader();
		Show(NewTeamShirt);
		Checkpoint.Screen("Splash - New Team Shirt");
	}

	public void ShowNewTeamManager()
	{
		PushCurrentView(ShowNewTeamManager);
		HideAll();
		ManualSingleton<NavigationMenuBar>.Instance.HideAll();
		ShowHeader();
		Show(NewTeamManager);
		Checkpoint.Screen("Splash - New Team Manager");
	}

	public void ShowNewTeamDraft()
	{
		PushCurrentView(ShowNewTeamDraft);
		HideAll();
		ManualSingleton<NavigationMenuBar>.Instance.HideAll();
		ShowHeader();
		// Dragging stays disabled on the draft screen until LoadLobby turns it back on.
		Draggable.DisableAll = true;
		Show(NewTeamDraft);
		Checkpoint.Screen("Splash - New Team Draft");
	}

	public void LoadLobby(bool showWaiting = true)
	{
		Draggable.DisableAll = false;
		AutoSingleton<GameNavigation>.Instance.LoadLobby(showWaiting, 0.333f);
	}

	protected override void ShowHeader()
	{
		Show(Header);
		Show(Footer);
	}

	public void ShowToCurrentStage()
	{
		// Expects LocalTeamLoader to hold a team. Stages before FullyRegistered start the new-team
		// flow at the badge screen with a welcome dialog. Any later stage is set back to
		// FullyRegistered before the lobby loads without a waiting screen.
		RegistrationStages stage = ManualSingleton<LocalTeamLoader>.Instance.Team.GetRegistrationStage();
		Debug.LogError("ShowToCurrentStage: " + stage);

		if (stage < RegistrationStages.FullyRegistered)
		{
			ShowNewTeamBadge();
			ManualSingleton<SplashStageInfoDialog>.Instance.ShowWelcome();
		}
		else
		{
			if (stage != RegistrationStages.FullyRegistered)
			{
				ManualSingleton<LocalTeamLoader>.Instance.Team.SetRegistrationStage(RegistrationStages.FullyRegistered, null, null);
			}
			LoadLobby(false);
		}
	}

	private void OnContinueToDraft()
	{
		Debug.LogError("AH_ TODO ensure these are saved between stages");

		ManualSingleton<SelectedGlobals>.Instance.SelectTeam(ManualSingleton<LocalTeamLoader>.Instance.Team);
		ManualSingleton<LocalTeamLoader>.Instance.OnUserPlayersUpdated += TryShowNewTeamDraft;
		ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated += TryShowNewTeamDraft;
		ManualSingleton<LocalTeamLoader>.Instance.OnBasePlayersUpdated += TryShowNewTeamDraft;
		ManualSingleton<LocalTeamLoader>.Instance.OnUserUpdated += TryShowNewTeamDraft;
		TryShowNewTeamDraft();
	}

	/// <summary>
	/// Called after each of the four loader events. The first call that finds every dataset present
	/// unsubscribes all four, so the draft screen opens only once.
	/// </summary>
	void TryShowNewTeamDraft()
	{
		if (ManualSingleton<LocalTeamLoader>.Instance.UserPlayersAvailable &&
			ManualSingleton<LocalTeamLoader>.Instance.UserTeamsAvailable &&
			ManualSingleton<LocalTeamLoader>.Instance.BasePlayersAvailable &&
			ManualSingleton<LocalTeamLoader>.Instance.UserAvailable)
		{
			ManualSingleton<LocalTeamLoader>.Instance.OnUserPlayersUpdated -= TryShowNewTeamDraft;
			ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated -= TryShowNewTeamDraft;
			ManualSingleton<LocalTeamLoader>.Instance.OnBasePlayersUpdated -= TryShowNewTeamDraft;
			ManualSingleton<LocalTeamLoader>.Instance.OnUserUpdated -= TryShowNewTeamDraft;
			((SplashNavigation)ManualSingleton<SceneNavigation>.Instance).ShowNewTeamDraft();
		}
	}
}
