/*
 * Shows the info dialog for a splash registration stage: welcome, focus, draft or finished. Each
 * Show variant toggles images, text area, buttons and box position for its stage, sets the display
 * style and shows localized header and body text. Reading DisplayStyle also switches the darkened
 * backdrop. The finished stage relabels both buttons and loads the lobby when the dialog hides.
 */
#pragma warning disable 0219

using UnityEngine;
using UnityEngine.SocialPlatforms;


public class SplashStageInfoDialog : MessageDialog<SplashStageInfoDialog>
{
	public GameObject Shirt;
	public GameObject Logo;
	public GameObject PrepareImage;
	public GameObject MatchImage;
	public GameObject ScreenDarken;
	public GameObject Button1;//Prepare Team "back"
	public GameObject Button2;//play match "continue"
	public GameObject TextArea;
	public GameObject DraftImage;
	public GameObject Box;

	/// <summary>
	/// Starts as ShowHeader; ShowWelcome and each stage branch assign it before calling the base
	/// Show.
	/// </summary>
	DialogDisplayStyles selectedStageDisplayStyle = DialogDisplayStyles.ShowHeader;
	TeamDetailsEditor.Stages selectedStage;

	protected override DialogDisplayStyles DisplayStyle
	{
		get
		{
			// A side effect of reading the style: ScreenDarken is active only for ShowPrevious,
			// which the Draft stage uses.
			ScreenDarken.SetActive(selectedStageDisplayStyle == DialogDisplayStyles.ShowPrevious);
			return selectedStageDisplayStyle;
		}
	}

	/// <summary>
	/// Hides the dialog whenever a new level finishes loading, so it does not stay open over the
	/// new scene.
	/// </summary>
	void OnLevelWasLoaded(int level)
    {
        Hide(false);
    }

	public void OKButtonClick()
	{
		Hide();
	}

	public void MatchButtonClick()
	{
		// Raises the navigation match flag and records checkpoints before hiding; after the
		// finished stage, the hide also loads the lobby.
		AutoSingleton<GameNavigation>.Instance.matchTrigger = true;
		Checkpoint.Draft("Draft_Choice", "PlayMatch");
		Checkpoint.Navigation("Navigation_RankedMatchEntry", "DraftEnd");
		Hide();
	}

	private static System.Action wv;

	public void ShowWelcome()
	{
		ManualSingleton<SponsorBackground>.Instance.ShowTeam();
		Logo.SetActive(true);
		Shirt.SetActive(false);

		selectedStageDisplayStyle = DialogDisplayStyles.ShowHeader;
		Show(Language.Get("SPLASHSTAGEINFO_WELCOME_HEADER"), Language.Get("SPLASHSTAGEINFO_WELCOME"), DialogDisplayStyles.Default);
		ManualSingleton<NavigationMenuBar>.Instance.HideAll();
		ScreenTitle.SetMessage(Language.Get("SPLASHSTAGEINFO_WELCOME_TITLE"), string.Empty);
        setBoxLeftPos(true);
	}

	public void Show(TeamDetailsEditor.Stages stage)
	{
        selectedStage = stage;

		// Other stage values change no objects and show nothing, though the menu bar is still
		// hidden below.
		switch(stage)
		{
			case TeamDetailsEditor.Stages.Focus:
				ManualSingleton<SponsorBackground>.Instance.ShowDefault();
				Logo.SetActive(false);
                setBoxLeftPos(false);
                DraftImage.SetActive(true);
				MatchImage.SetActive(false);
				PrepareImage.SetActive(false);
				Shirt.SetActive(false);
				TextArea.SetActive(true);
				Button2.SetActive(false);
				selectedStageDisplayStyle = DialogDisplayStyles.ShowHeader;
				Show(Language.Get("SPLASHSTAGEINFO_FOCUS_HEADER"), Language.Get("SPLASHSTAGEINFO_FOCUS"), DialogDisplayStyles.Default);
				ScreenTitle.SetMessage(Language.Get("SPLASHSTAGEINFO_FOCUS_HEADER"), string.Empty);
			break;
			case TeamDetailsEditor.Stages.Draft:
				ManualSingleton<SponsorBackground>.Instance.ShowDraft();
                DraftImage.SetActive(false);
				Logo.SetActive(false);
				Button2.SetActive(false);
                setBoxLeftPos(true);
                Shirt.SetActive(true);
				TextArea.SetActive(true);
				MatchImage.SetActive(false);
				PrepareImage.SetActive(false);
				selectedStageDisplayStyle = DialogDisplayStyles.ShowPrevious;
				Show(Language.Get("SPLASHSTAGEINFO_DRAFT_HEADER"), Language.Get("SPLASHSTAGEINFO_DRAFT"), DialogDisplayStyles.Default);
			break;
			case TeamDetailsEditor.Stages.Finished:
				ManualSingleton<SponsorBackground>.Instance.ShowComplete();
				Button2.SetActive(true);
				// Passing true lets the search include inactive children.
				UIText buttonText = Button2.GetComponentInChildren<UIText>(true);
				UIText back = Button1.GetComponentInChildren<UIText>(true);
				Button1.transform.FindChild("Image").gameObject.SetActive(true);
				MatchImage.SetActive(true);
				PrepareImage.SetActive(true);
				DraftImage.SetActive(false);
                setBoxLeftPos(false);
				Logo.SetActive(false);
				Shirt.SetActive(false);
				TextArea.SetActive(false);
				Box.SetActive(false);

				selectedStageDisplayStyle = DialogDisplayStyles.ShowHeader;
				Show(Language.Get("SPLASHSTAGEINFO_COMPLETE_HEADER"), Language.Get("SPLASHSTAGEINFO_COMPLETE"), DialogDisplayStyles.Default);
				ManualSingleton<SceneNavigation>.Instance.ClearBackQueue();
				ScreenTitle.SetMessage("COUNTDOWN TO KICK-OFF", string.Empty);
				back.text = Language.Get("PREPARE_TEAM");
				buttonText.text = Language.Get("PLAY_MATCH");
				// Hiding after this stage, through OKButtonClick or MatchButtonClick, then loads
				// the lobby with false, where SplashLogin passes true.
				OnHide += () => {
					(ManualSingleton<SceneNavigation>.Instance as SplashNavigation).LoadLobby(false);
				};
			break;
		}
		ManualSingleton<NavigationMenuBar>.Instance.HideAll();
	}

    /// <summary>
    /// Sets offsetMin.x to 15 when left, else 265, keeping offsetMin.y; welcome and Draft use 15,
    /// Focus and Finished 265.
    /// </summary>
    void setBoxLeftPos(bool left)
    {
        RectTransform rt = Box.GetComponent<RectTransform>();
        if (left)
        {
            rt.offsetMin = new Vector2(15f, rt.offsetMin.y);
        }
        else
        {
            rt.offsetMin = new Vector2(265f, rt.offsetMin.y);
        }
    }

	public bool IsShowing()
	{
		// Uses activeSelf, so a dialog under an inactive parent still counts as showing.
		return gameObject.activeSelf;
	}
}
