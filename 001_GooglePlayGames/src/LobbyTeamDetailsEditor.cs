/*
 * Lets the lobby user edit their manager profile (name, avatar and avatar colours), team name and
 * badge (shape, decal, colours) and home/away strips, and uploads any changes to the server.
 * OnEnable fills the inherited editor state once from the stored team and local user. EnterStage
 * then switches the stage toggles and page set, and reloads the shared name field. SelectNext
 * sends the current stage to one of three submit chains. Each chain validates or checks for
 * changes, sends a request only when something differs, records a registration stage, and applies
 * the change locally in that stage's callback; failures go to ReportErrorAndGoBack.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using privivan.gameLobbyLib;

public class LobbyTeamDetailsEditor : TeamDetailsEditor 
{
	/// <summary>
	/// Makes the seeding in OnEnable run only once; later enables keep whatever the user has edited
	/// since.
	/// </summary>
	bool initialized = false;
	public Renrivan.UITextInputField UITeamNameText;
	/// <summary>
	/// Name most recently loaded into UITeamNameText; EnterStage reloads the field only when this
	/// is empty or the editor arrives from outside the stage's group, so typed text survives moves
	/// inside a group.
	/// </summary>
	string editName = string.Empty;
	void OnEnable()
    {
        // With no local user or no active team nothing is seeded and initialized stays false, so a
        // later enable tries again.
        if (ManualSingleton<GameGlobals>.Instance.LocalUser == null || !ManualSingleton<LocalTeamLoader>.Instance.ActiveUserTeamAvailable || initialized ) return;

		currentStage = Stages.Manager;

        UserTeam team = ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam;

        // Stored values are strings; one that fails to parse leaves the current entry untouched.
        // For example, mainColour "3" sets teamColors[0] to COLOUR_CHOICE 3.
        int color;
		if (int.TryParse(team.mainColour, out color))
        {
			teamColors[0] = (ColourChoice.COLOUR_CHOICE)color;
        }
		if (int.TryParse(team.secondColour, out color))
        {
			teamColors[1] = (ColourChoice.COLOUR_CHOICE)color;
        }
		if (int.TryParse(ManualSingleton<GameGlobals>.Instance.LocalUser.avatarColor, out color))
        {
			avatarColors[0] = (ColourChoice.COLOUR_CHOICE)color;
        }
		if (int.TryParse(ManualSingleton<GameGlobals>.Instance.LocalUser.avatarColor2, out color))
        {
			avatarColors[1] = (ColourChoice.COLOUR_CHOICE)color;
        }
		if (int.TryParse(team.badgeShapeID, out color))
        {
			pagesBadge.Badge = color;
        }
		if (int.TryParse(team.badgeDecalID, out color))
        {
			pagesDecal.Decal = color;
        }
		teamStrips[0] = team.stripID;
		teamStrips[1] = team.stripAwayID;

        int id;
		// TryParse leaves id at 0 on failure, so a missing or malformed avatar_id selects avatar
		// 0.
		int.TryParse(ManualSingleton<GameGlobals>.Instance.LocalUser.avatar_id, out id);
		pagesAvatar.CurAvatar = id;
		pagesAvatar.SetAvatarColors(avatarColors, id);

        pagesBadge.SetTeamColors(teamColors);
        // The main colour's enum value is turned back into a numeric string so ToUnityColor can
        // build the overlay colour.
        UpdateTeamOverlays(((int)teamColors[0]).ToString().ToUnityColor());

        // Passing true includes inactive children, so toggles under hidden panels are collected
        // too.
        stages = GetComponentsInChildren<TeamDetailsEditorStageToggle>(true);

		// Because of the initialized guard, this handler is subscribed only once.
		pagesColor.onSetColor += OnSetColour;

        initialized = true;

		EnterStage(currentStage, true);
    }

	/// <summary>
	/// Slides the main panel out, enters the stage, then slides it back in from the opposite side.
	/// With gotoDir 1 it tweens to 0, is placed at 2 and tweens to 1. Input blocking ends
	/// afterwards, and a differing finalStage is reached through a further GoTo.
	/// </summary>
	protected override IEnumerator AnimateLeaveThenEnter(Stages stage, Stages finalStage)
    {
		bool animate = true;
		if (animate) 
        {
			float duration = mainPanelMultiTransform.TweenTo (1 - gotoDir, null, null, 0, easeIn, mainPanelMultiTransform.duration);
			yield return new WaitForSeconds (duration);
		}

		EnterStage (stage, false);

		if (animate) 
        {
			yield return new WaitForEndOfFrame ();
			yield return new WaitForEndOfFrame ();

			mainPanelMultiTransform.MoveTo (1 + gotoDir, true);
			float duration = mainPanelMultiTransform.TweenTo (1, null, null, 0, easeOut, mainPanelMultiTransform.duration);
			yield return new WaitForSeconds (duration);
		}

		catchInput.SetActive(false);
		if (stage != finalStage) 
        {
			GoTo (finalStage);
		}
	}

	/// <summary>
	/// Points the colour pager at a badge layer. When that layer has a sprite, the static badge is
	/// shown and the title is hidden; otherwise the title text, such as HOME, stands in for it.
	/// </summary>
	void ShowTitleOrLayer(UnityEngine.UI.Image layer, string title)
	{
		pagesColor.showColor = layer;
		bool showLayer = layer != null && layer.sprite != null;

		if (this.title != null)
		{
			this.title.text = title;
			this.title.gameObject.SetActive(!showLayer);
		}
		staticBadge.gameObject.SetActive(showLayer);
	}

	public override void EnterStage(Stages stage, bool instant = false)
    {
		// Cleared on every entry; LeaveRegistrationStage sets it again before continuing
		// navigation.
		stageSaved = false;

		// Toggles whose stage matches are switched on and all others off.
		for (int i = 0; i < stages.Length; i++) 
        {
			stages[i].ToggleOn(stages[i].stage == stage);
		}

		if (title != null)
			title.gameObject.SetActive(false);

		// The shared previews are refreshed from the editor state on each entry, so edits made in
		// one stage show in the next.
		pagesBadge.SetTeamColors(teamColors);

        staticBadge.ApplyDecal(BadgeDecal);
        staticAvatar.SetImages( pagesAvatar.CurAvatar );
		pagesAvatar.SetAvatarColors(avatarColors, pagesAvatar.CurAvatar);

        // The previous stage feeds the name-reload tests in the switch below.
        Stages previousStage = currentStage;
		currentStage = stage;

		nextButtonText.text = Language.Get("BUTTON_SAVE");
		nextButtonText.transform.parent.gameObject.SetActive(true);

		// The back button appears only on the two strip stages.
		backButton.SetActive(stage == Stages.Away || stage == Stages.Home);

        UpdateVisibility();

		switch (stage)
		{
			case Stages.Manager:
				if (UITeamNameText)
				{
					// The manager group is Manager, BadgeCol1 and BadgeCol2. && binds tighter than
					// ||, so an empty name or an arrival from any other stage resets the field to
					// the stored user name.
					if (this.editName.Length == 0 || previousStage != Stages.Manager && previousStage != Stages.BadgeCol1 && previousStage != Stages.BadgeCol2)
					{
						string name = ManualSingleton<GameGlobals>.Instance.LocalUser.userName;
						UITeamNameText.text = name;
						this.editName = name;
					}
				}
				break;
			case Stages.Badge:
				if (UITeamNameText)
				{
					// The team group is Badge, Color1, Color2 and Decal; entering it from
					// elsewhere loads the stored team name.
					if (this.editName.Length == 0 || (previousStage != Stages.Badge && previousStage != Stages.Color1 && previousStage != Stages.Color2 && previousStage != Stages.Decal))
					{
                        UserTeam team = ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam;
                        string name = team.teamName;
						UITeamNameText.text = name;
						this.editName = name;
					}
				}
				Checkpoint.Screen("Lobby - Team Badge Editor");
				currentPages = pagesBadge.gameObject;
				break;
			case Stages.Color1:
				Checkpoint.Screen("Lobby - Team Color 1 Editor");
				currentPages = pagesColor.gameObject;
				ShowTitleOrLayer( staticBadge.GetMainLayer(), Language.Get("HOME") );
				// The other slot's colour is passed as ignore before SetColor selects this slot's
				// current colour.
				pagesColor.ignore = (int)teamColors[1];
				pagesColor.SetColor((int)teamColors[0]);
				break;
			case Stages.Color2:
				Checkpoint.Screen("Lobby - Team Color 2 Editor");
				currentPages = pagesColor.gameObject;
				ShowTitleOrLayer( staticBadge.GetSecondaryLayer(), Language.Get("AWAY") );
				pagesColor.ignore = (int)teamColors[0];
				pagesColor.SetColor((int)teamColors[1]);
				break;
			case Stages.Decal:
				Checkpoint.Screen("Lobby - Team Decal Editor");
                currentPages = pagesDecal.gameObject;
				break;
            // The strip stages leave currentPages as it was and only switch pagesStrip between
            // home and away kits.
            case Stages.Home:
				Checkpoint.Screen("Lobby - Team Home Strip Editor");
				pagesStrip.TeamType = Team.Types.Home;
                break;
			case Stages.Away:
				Checkpoint.Screen("Lobby - Team Away Strip Editor");
				pagesStrip.TeamType = Team.Types.Away;
                break;

			case Stages.BadgeCol1:
				Checkpoint.Screen("Lobby - Avatar Color 1 Editor");
				currentPages = pagesColor.gameObject;
				// Avatar colour stages preview on the static avatar's background or silhouette
				// rather than on a badge layer.
				pagesColor.showColor = staticAvatar.Background;
				pagesColor.ignore = (int)avatarColors[1];
				pagesColor.SetColor((int)avatarColors[0]);
				break;
			case Stages.BadgeCol2:
				Checkpoint.Screen("Lobby - Avatar Color 2 Editor");
				currentPages = pagesColor.gameObject;
				pagesColor.showColor = staticAvatar.Silhouette;
				pagesColor.ignore = (int)avatarColors[0];
				pagesColor.SetColor((int)avatarColors[1]);
				break;
            case Stages.Finished: 
                break;
        }

        if (OnStageChanged != null)
            OnStageChanged();
    }

	/// <summary>
	/// Marks the stage as saved, then resumes the pending navigation.
	/// </summary>
	public override void LeaveRegistrationStage(RegistrationStages rStage)
    {
		stageSaved = true;
		ContinueGoTo ();
	}

	public override void SelectBack()
    {

	}

	/// <summary>
	/// The strip stages start the upload and navigate back at once, without waiting for the reply.
	/// Finished has no case, so Save does nothing there.
	/// </summary>
	public override void SelectNext()
    {
		switch (currentStage)
		{
			case Stages.Badge:
			case Stages.Color1:
			case Stages.Color2:
			case Stages.Decal:
				SubmitTeamNameAndBadge();
				break;
			case Stages.Home:
			case Stages.Away:
				SubmitStrips();
				ManualSingleton<SceneNavigation>.Instance.Back();
				break;
            case Stages.Manager:
			case Stages.BadgeCol1:
			case Stages.BadgeCol2:
				SubmitManager();
				break;
		}
	}

	/// <summary>
	/// Starts the team chain: validate, show the waiting marker, rename on the server only if the
	/// name changed, then OnSubmitNewTeamNameSuccess. On a validation error the pending navigation
	/// is cancelled and a dialog is shown.
	/// </summary>
	public void SubmitTeamNameAndBadge()
    {
		string text = UITeamNameText.text;
		string err = SplashTeamDetails.ValidateName(Language.Get("DETAILS_TEAM_NAME"), ref text);
		if (err != null)
		{
            CancelGoTo();
			ManualSingleton<DismissableDialog>.Instance.Show(Language.Get("TITLE_ERROR"), err, DialogDisplayStyles.ShowHeader );
			return;
		}
		// ValidateName takes text by ref, so the field receives whatever form it returned.
		UITeamNameText.text = text;

		AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.UPLOADING_USERTEAM);

        UserTeam team = ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam;
		if (team.teamName != text)
        {
			AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUpdateUserTeamNameURL (team.id, text), OnSubmitNewTeamNameSuccess, null, ReportErrorAndGoBack, true, true );
        }
        else
        {
			// An unchanged name skips the request but runs the same continuation with null
			// arguments.
			OnSubmitNewTeamNameSuccess(null, null);
        }
	}

	/// <summary>
	/// Records NameSet. Its callback stores the field text as the team name and notifies listeners,
	/// then uploads the badge only if SaveBadge(true) reports a difference.
	/// </summary>
	public void OnSubmitNewTeamNameSuccess(UnityWebRequest www, object param)
    {
        UserTeam team = ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam;

		ManualSingleton<LocalTeamLoader>.Instance.Team.SetRegistrationStage( RegistrationStages.NameSet, (www2, param2)=>
        {
            ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam.teamName = UITeamNameText.text;
            ManualSingleton<LocalTeamLoader>.Instance.Team.PushOnUserTeamUpdated();

            if ( SaveBadge(true) )
            {
                AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUpdateUserBadgeURL(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam, BadgeShape, BadgeDecal, (int)MainColorChoice, (int)SecondaryColorChoice), OnSubmitBadgeSuccess, null, ReportErrorAndGoBack, true, true);
            }
            else
            {
                OnSubmitBadgeSuccess(null, null);
            }
        }, ReportErrorAndGoBack);
    }

	/// <summary>
	/// Last team step: after BadgeSet is recorded, commits the badge locally, removes the waiting
	/// marker, navigates back and continues.
	/// </summary>
	public void OnSubmitBadgeSuccess(UnityWebRequest www, object param)
    {
        ManualSingleton<LocalTeamLoader>.Instance.Team.SetRegistrationStage(RegistrationStages.BadgeSet, (www2, param2)=>
        {
            SaveBadge(false);
            AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.UPLOADING_USERTEAM);
            ManualSingleton<SceneNavigation>.Instance.Back();
            ContinueGoTo ();
        }, ReportErrorAndGoBack);
	}

	/// <summary>
	/// justCheck is passed through to SetBadge and SetColors; the chains call it with true before
	/// an upload and with false after the server accepts. |= evaluates both calls even when the
	/// first returns true.
	/// </summary>
	public bool SaveBadge(bool justCheck=false)
	{
		bool modified = false;
		modified |= ManualSingleton<LocalTeamLoader>.Instance.Team.SetBadge(BadgeShape, BadgeDecal, false, justCheck);
		modified |= ManualSingleton<LocalTeamLoader>.Instance.Team.SetColors(MainColorChoice, SecondaryColorChoice, false, justCheck);

		if(modified) {
			Checkpoint.Users("Users_TeamCreatedPrimaryColour", MainColorChoice.ToString());
			Checkpoint.Users("Users_TeamCreatedSecondaryColour", SecondaryColorChoice.ToString());
			Checkpoint.Users("Users_TeamCreatedLogo", BadgeShape.ToString());
		}

		return modified;
	}

	/// <summary>
	/// When nothing differs, no waiting marker is added and navigation simply continues.
	/// </summary>
	public void SubmitStrips()
	{
		if (SaveStrips(true))
        {
			AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.UPLOADING_USERTEAM);
			AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUpdateUserStripsURL(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam, teamStrips), OnSubmitStripsSuccess, null, ReportErrorAndGoBack, true, true );
        }
        else
        {
            ContinueGoTo();
        }
	}

	public void OnSubmitStripsSuccess(UnityWebRequest www, object param)
    {
		ManualSingleton<LocalTeamLoader>.Instance.Team. SetRegistrationStage( RegistrationStages.StripsSet, (www2, param2)=>
        {
            SaveStrips(false);
            AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.UPLOADING_USERTEAM);
            ContinueGoTo();
        }, ReportErrorAndGoBack);
	}

	/// <summary>
	/// teamStrips[0] is home and [1] away, as seeded from stripID and stripAwayID; the analytics
	/// value reads like "4, 7".
	/// </summary>
	public bool SaveStrips(bool justCheck=false)
	{
		bool modified = ManualSingleton<LocalTeamLoader>.Instance.Team.SetStrip(teamStrips[0], teamStrips[1], false, justCheck);

		if(modified) {
			Checkpoint.Users("Users_TeamCreatedStrips", teamStrips[0] + ", " + teamStrips[1]);
		}

		return modified;
	}

	/// <summary>
	/// Mirrors the team chain for the manager name and compares against LocalUsername; on a
	/// validation error it shows the dialog without cancelling navigation.
	/// </summary>
	public void SubmitManager()
	{
		string text = UITeamNameText.text;
		string err = SplashTeamDetails.ValidateName(Language.Get("DETAILS_MANAGER_NAME"), ref text);
		if (err != null)
		{
			ManualSingleton<DismissableDialog>.Instance.Show(Language.Get("TITLE_ERROR"), err, DialogDisplayStyles.ShowHeader );
			return;
		}
		UITeamNameText.text = text;

		AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.UPLOADING_USERTEAM);

		if ( text != ManualSingleton<GameGlobals>.Instance.LocalUsername )
			AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUpdateManagerNameURL (ManualSingleton<GameGlobals>.Instance.LocalUser.id, text), OnSubmitManagerNameSuccess, null, ReportErrorAndGoBack, true, true );
        else
			OnSubmitManagerNameSuccess(null, null);
	}

	/// <summary>
	/// The new username is applied locally before ManagerNameSet is recorded; the avatar upload
	/// follows only if SaveAvatar(true) finds a change.
	/// </summary>
	public void OnSubmitManagerNameSuccess(UnityWebRequest www, object param)
    {
        ManualSingleton<GameGlobals>.Instance.ChangeUsername(UITeamNameText.text);

        ManualSingleton<LocalTeamLoader>.Instance.Team.PushOnUserUpdated();
        ManualSingleton<LocalTeamLoader>.Instance.Team.SetRegistrationStage(RegistrationStages.ManagerNameSet, (www2, param2)=>
        {
            if (SaveAvatar(true))
            {
                AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUpdateAvatarURL(ManualSingleton<GameGlobals>.Instance.LocalUser.id, pagesAvatar.CurAvatar, avatarColors[0], avatarColors[1]), OnSubmitAvatarSuccess, null, ReportErrorAndGoBack, true, true);
            }
            else
            {
                OnSubmitAvatarSuccess(null, null);
            }
        }, ReportErrorAndGoBack);
	}

    /// <summary>
    /// Records AvatarSet, commits the avatar locally, removes the marker, then continues navigation
    /// before going back.
    /// </summary>
    public void OnSubmitAvatarSuccess(UnityWebRequest www, object param)
    {
        ManualSingleton<LocalTeamLoader>.Instance.Team.SetRegistrationStage(RegistrationStages.AvatarSet, (www2, param2) =>
        {
            SaveAvatar(false);
            AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.UPLOADING_USERTEAM);
            ContinueGoTo();
            ManualSingleton<SceneNavigation>.Instance.Back();
        }, ReportErrorAndGoBack);
    }

    /// <summary>
    /// Compares the id and both colours as numeric strings with LocalUser; for example, CurAvatar 5
    /// against avatar_id "5" with colour 2 against "3" counts as modified. With justCheck or no
    /// change nothing is written.
    /// </summary>
    public bool SaveAvatar(bool justCheck = false)
    {
        bool modified = false;

        string avatarId = pagesAvatar.CurAvatar.ToString();
        modified |= ManualSingleton<GameGlobals>.Instance.LocalUser.avatar_id != avatarId;
        modified |= ManualSingleton<GameGlobals>.Instance.LocalUser.avatarColor != ((int)avatarColors[0]).ToString();
        modified |= ManualSingleton<GameGlobals>.Instance.LocalUser.avatarColor2 != ((int)avatarColors[1]).ToString();

        if (justCheck || !modified) return modified;

        Checkpoint.Users("Users_AvatarSet", avatarId);
        ManualSingleton<GameGlobals>.Instance.LocalUser.avatar_id = avatarId;
        ManualSingleton<GameGlobals>.Instance.LocalUser.avatarColor = ((int)avatarColors[0]).ToString();
        ManualSingleton<GameGlobals>.Instance.LocalUser.avatarColor2 = ((int)avatarColors[1]).ToString();
        ManualSingleton<LocalTeamLoader>.Instance.Team.PushOnUserUpdated();

        return modified;
    }
}
