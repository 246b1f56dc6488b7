/*
 * Drives a multi-stage team-registration editor: badge and colours, home and away strips, manager
 * name and avatar, three draft questions, then the player draft. On enable it reads the saved
 * registration stage, restores what the server already has, randomises everything else and jumps
 * to the first stage not yet done. Leaving a stage runs a chain of web requests: save the data if
 * it changed, record the new registration stage, commit locally, then call ContinueGoTo. The draft
 * step then re-fetches the user, team and players, chaining listeners that each remove themselves
 * before the next request starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Renrivan;
using privivan.gameLobbyLib;

/// <summary>
/// Works on the inherited colour, strip, badge and avatar state (teamColors, teamStrips,
/// avatarColors, the pages* editors), which both the stage screens and the submit chains read.
/// </summary>
public class SplashTeamDetails : TeamDetailsEditor
{
    /// <summary>
    /// Asked for each of the three question stages when they are entered.
    /// </summary>
    public SplashQuestion question;

    /// <summary>
    /// Their CurAnswer values index the answer arrays in DoDraftSubmit, so each must be answered
    /// before the draft is sent.
    /// </summary>
    public SplashSummaryQuestion QnFocus, QnPlayersType, QnKeyPlayer;

    public SplashDraft draft;
    public SplashLogin splashLogin;

    //--- UI
    public UITextInputField UITeamNameText;
    public UIText UITeamNameTextNonEdit;
    public GameObject TeamNamePlaceholder;
    public UITextInputField UIManagerNameText;
    /// <summary>
    /// Shown in the redraft confirmation dialog and checked against gold funds before a redraft is
    /// allowed.
    /// </summary>
    public int redraftCost = 20;
    public Sprite RefraftIcon;
    
    //--- System
    private bool skipRedraft;
    /// <summary>
    /// Becomes true only once setup has finished, so later enables do not redo it or add the colour
    /// handler again. An early return (no user or no team) leaves it false, so the next enable
    /// tries again.
    /// </summary>
    private bool initialized;

    void OnEnable()
    {
        // Nothing can be restored without a logged-in user and an active team; skip setup until
        // both exist.
        if (ManualSingleton<GameGlobals>.Instance.LocalUser == null || !ManualSingleton<LocalTeamLoader>.Instance.ActiveUserTeamAvailable)
            return;

        if (initialized)
            return;
               

        // Each completed registration stage below moves currentStage further on, and later blocks
        // overwrite earlier ones. A team past StripsSet but not AvatarSet ends on Manager. A team
        // past NameSet but not BadgeSet stays on Badge.
        currentStage = Stages.Badge;

        RegistrationStages stage = ManualSingleton<LocalTeamLoader>.Instance.Team.GetRegistrationStage();
        UserTeam team = ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam;

        // The saved team name wins. Otherwise a name stored in PlayerPrefs pre-fills both name
        // fields; if neither exists, the placeholder stays visible.
        if (stage >= RegistrationStages.NameSet)
        {
            //team name has been set while editing
            UITeamNameText.text = UITeamNameTextNonEdit.text = team.teamName;
            TeamNamePlaceholder.SetActive(false);
        }
        else
        {
            string loggedName = PlayerPrefs.GetString("DefaultTeamName", string.Empty);
            if (!string.IsNullOrEmpty(loggedName))
            {
                UITeamNameText.text = UITeamNameTextNonEdit.text = loggedName;
                TeamNamePlaceholder.SetActive(false);
            }                
        }

        if (stage >= RegistrationStages.BadgeSet)
        {
            //team still not been registered, so load up the colours they chose while editing
            int val;
            // Each TryParse guards its own assignment, so a value that will not parse keeps
            // whatever colour, badge or decal was already there.
            if (int.TryParse(team.mainColour, out val))
                teamColors[0] = (ColourChoice.COLOUR_CHOICE)val;
            if (int.TryParse(team.secondColour, out val))
                teamColors[1] = (ColourChoice.COLOUR_CHOICE)val;

            //games badge
            if (int.TryParse(team.badgeShapeID, out val))
                pagesBadge.Badge = val;
            if (int.TryParse(team.badgeDecalID, out val))
                pagesDecal.Decal = val;

            currentStage = Stages.Home;
        }
        else
        {
            //team not  managed to persist its details to the database.
            teamColors[0] = (ColourChoice.COLOUR_CHOICE)GetRandom((int)ColourChoice.COLOUR_CHOICE.COUNT);
            // Passing the first colour as the exclusion keeps the two team colours different.
            teamColors[1] = (ColourChoice.COLOUR_CHOICE)GetRandom((int)ColourChoice.COLOUR_CHOICE.COUNT, (int)teamColors[0]);

            var unlockedBadges = BadgeDefinitions.UnlockedBadges;
            // GetRandom(Count-1)+1 picks from index 1 up to the last, so the first unlocked badge
            // is never chosen at random. With 5 badges, GetRandom(4) gives 0..3 and the index is
            // 1..4.
            var chosenBadge = unlockedBadges[GetRandom(unlockedBadges.Count-1)+1];

            pagesBadge.Badge = chosenBadge.Id;
            pagesDecal.Decal = GetRandom(BadgeDefinitions.CountDecals);
        }

        if (stage >= RegistrationStages.StripsSet)
        {
            teamStrips[0] = team.stripID;
            teamStrips[1] = team.stripAwayID;
            currentStage = Stages.Manager;
        }
        else
        {
            int numPatterns = TeamStrip.GetNumPatterns();
            teamStrips[0] = GetRandom(numPatterns);
            // The away strip excludes the home pattern, so the two strips always differ.
            teamStrips[1] = GetRandom(numPatterns, teamStrips[0]);
        }

        if (stage >= RegistrationStages.ManagerNameSet)
        {
            UIManagerNameText.text = ManualSingleton<GameGlobals>.Instance.LocalUser.userName;
            UIManagerNameText.placeholder.gameObject.SetActive(false);
        }
        else
        {
            // A remembered manager name is cut to 22 characters, the same maximum ValidateName
            // enforces, before it pre-fills the field.
            string loggedName = PlayerPrefs.GetString("DefaultManagerName", string.Empty);
            if ( loggedName.Length > 22 )
            {
                loggedName = loggedName.Substring(0, 22);
            }
            if (!string.IsNullOrEmpty(loggedName))
            {
                UIManagerNameText.text = loggedName;
                UIManagerNameText.placeholder.gameObject.SetActive(false);
            }
        }

        if (stage >= RegistrationStages.AvatarSet)
        {
            int val;
            // The TryParse results are ignored; a value that fails to parse leaves 0 as the avatar
            // or colour.
            int.TryParse(ManualSingleton<GameGlobals>.Instance.LocalUser.avatar_id, out val);
            pagesAvatar.CurAvatar = val;
            currentStage = Stages.Focus;

            int valc;
            int.TryParse(ManualSingleton<GameGlobals>.Instance.LocalUser.avatarColor, out valc);
            avatarColors[0] = (ColourChoice.COLOUR_CHOICE)valc;
            int.TryParse(ManualSingleton<GameGlobals>.Instance.LocalUser.avatarColor2, out valc);
            avatarColors[1] = (ColourChoice.COLOUR_CHOICE)valc;
            //ensure that the colours are different - will happen in cases where the colours were changed from the server.
            if (avatarColors[1] == avatarColors[0])
            {
                // Moves the second colour one step on and wraps at COUNT. If COUNT were 10 and
                // both colours were 9, the second becomes (9+1)%10 = 0.
                avatarColors[1] = (ColourChoice.COLOUR_CHOICE)(((int)avatarColors[1] + 1) % (int)ColourChoice.COLOUR_CHOICE.COUNT);
            }
        }
        else
        {
            avatarColors[0] = (ColourChoice.COLOUR_CHOICE)GetRandom((int)ColourChoice.COLOUR_CHOICE.COUNT);
            avatarColors[1] = (ColourChoice.COLOUR_CHOICE)GetRandom((int)ColourChoice.COLOUR_CHOICE.COUNT, (int)avatarColors[0]);

            // A user with a social account gets avatar -1 instead of a random unlocked avatar. The
            // random pick below skips index 0, the same way the badge pick does.
            if (ManualSingleton<GameGlobals>.Instance.UserSocial != null)
            {
                pagesAvatar.CurAvatar = -1;
            }
            else
            {
                var unlockedAvatars = AvatarDefinitions.Unlocked;
                var chosenAvatarI = GetRandom(unlockedAvatars.Count - 1);
                var chosenAvatar = unlockedAvatars[chosenAvatarI+1];

                pagesAvatar.CurAvatar = chosenAvatar.Id;
            }
        }

        if (stage >= RegistrationStages.Drafted)
        {
            currentStage = Stages.Finished;
        }

        // The preview widgets are pushed only after every colour and avatar value has been settled
        // above.
        pagesAvatar.SetAvatarColors(avatarColors, pagesAvatar.CurAvatar);
        pagesBadge.SetTeamColors(teamColors);
        UpdateTeamOverlays(((int)teamColors[0]).ToString().ToUnityColor());

        // Includes inactive children, so toggles for stages that are hidden now are still found by
        // EnterStage.
        stages = GetComponentsInChildren<TeamDetailsEditorStageToggle>(true);
		pagesColor.onSetColor += OnSetColour;


        initialized = true;

        // A team that is already drafted skips the editor. It is marked fully registered and sent
        // to the lobby instead.
        if (currentStage == Stages.Finished)
        {
            OnRestartAfterDraft();
        }
        else
        {
            EnterStage(currentStage, true);
        }
    }

    /// <summary>
    /// Returns a value in [0, numOptions) other than excluding. On a clash it adds a random offset
    /// of 1..numOptions-1 and wraps. Example: numOptions 5, excluding 2; a roll of 2 becomes 3..6,
    /// which wraps to 3, 4, 0 or 1. The default of -1 never clashes.
    /// </summary>
    int GetRandom(int numOptions, int excluding = -1)
    {
        int val = Random.Range(0, numOptions);
        if (val == excluding)
        {
            val += (Random.Range(0, numOptions-1) + 1);
           if (val >= numOptions)
               val -= numOptions;
        }
        return val;
    }

	/// <summary>
	/// Plays the leave tween, shows the stage info dialog, enters the stage, plays the enter tween,
	/// and re-enables input. It recurses through GoTo while the stage reached is not yet
	/// finalStage.
	/// </summary>
	protected override IEnumerator AnimateLeaveThenEnter(Stages stage, Stages finalStage)
	{
        // The panel slides only when the target or the current stage comes before Draft. Moves
        // among the draft stages switch in place.
        bool animate = GetStageIndex(stage) < GetStageIndex(Stages.Draft) || GetStageIndex(currentStage) < GetStageIndex(Stages.Draft);
        {
            float duration = 0;
            if (animate)
            {
                // Tweens out toward the side opposite the move direction; the wait uses the
                // duration the tween returns.
                duration = mainPanelMultiTransform.TweenTo(1 - gotoDir, null, null, 0, easeIn, mainPanelMultiTransform.duration);
                yield return new WaitForSeconds(duration);

                // In case we quit the screen during the leave animation
                if (this == null)
                {
                    yield break;
                }
            }

            ManualSingleton<SplashStageInfoDialog>.Instance.Show(finalStage);
            // Entering the stage is held back until the player closes the info dialog.
            while (ManualSingleton<SplashStageInfoDialog>.Instance.IsShowing())
            {
                yield return new WaitForEndOfFrame();

                // In case we quit the screen during the leave animation
                if (this == null)
                {
                    yield break;
                }
            }

            EnterStage(stage);

            if (animate)
            {
                // Two frame waits come between EnterStage and the enter tween, so the new stage's
                // layout is in place before the panel moves.
                yield return new WaitForEndOfFrame();

                // In case we quit the screen during the leave animation
                if (this == null)
                {
                    yield break;
                }

                yield return new WaitForEndOfFrame();

                // In case we quit the screen during the leave animation
                if (this == null)
                {
                    yield break;
                }

                // Snaps the panel to the incoming side first, then tweens it to the centre
                // position 1.
                mainPanelMultiTransform.MoveTo(1 + gotoDir, true);
                duration = mainPanelMultiTransform.TweenTo(1, null, null, 0, easeOut, mainPanelMultiTransform.duration);

                yield return new WaitForSeconds(duration);

                // In case we quit the screen during the leave animation
                if (this == null)
                {
                    yield break;
                }
            }
        }
		
		// re-enable submit
		catchInput.SetActive(false);
		
		// An intermediate stage was reached; keep going toward the requested one.
		if (stage != finalStage)
		{
			GoTo(finalStage);
		}
	}

    /// <summary>
    /// Called when a registration stage is left. Each submit chain ends in ContinueGoTo when it
    /// succeeds, or in CancelGoTo or ReportErrorAndGoBack when it does not, so the pending
    /// navigation resumes only after the server has accepted the data.
    /// </summary>
    public override void LeaveRegistrationStage(RegistrationStages rStage)
    {
        switch (rStage)
        {
            case RegistrationStages.BadgeSet:
                SubmitTeamNameAndBadge();
                break;
            case RegistrationStages.StripsSet:
                SubmitStrips();
                break;
            case RegistrationStages.AvatarSet:
                SubmitManager();
                break;
            case RegistrationStages.Drafted:
                // When the draft was skipped, the Drafted stage sends no draft request.
                if (!skipRedraft)
                {
                    SubmitDraft(false);                    
                }
                break;
            case RegistrationStages.ReDrafted:
                SubmitDraft(true);
                break;
            default:
                // Stages with nothing to upload count as saved at once.
                stageSaved = true;
                ContinueGoTo();
                break;
        }
    }

    /// <summary>
    /// Resets stageSaved so the next departure must save again. It turns on only the toggle for
    /// this stage, refreshes the badge and avatar previews, and sets up the stage-specific editor
    /// and title.
    /// </summary>
    public override void EnterStage(Stages stage, bool instant = false)
    {
        stageSaved = false;
        for (int i = 0; i < stages.Length; i++)
        {
            stages[i].ToggleOn(stages[i].stage == stage);
        }

        pagesBadge.SetTeamColors(teamColors);
        staticBadge.ApplyDecal(BadgeDecal);

        staticAvatar.SetImages(pagesAvatar.CurAvatar);
        pagesAvatar.SetAvatarColors(avatarColors, pagesAvatar.CurAvatar);

        currentStage = stage;
        nextButtonText.text = Language.Get("BUTTON_NEXT");
        nextButtonText.transform.parent.gameObject.SetActive(true);

        // Back is offered only on stages strictly after Decal and before ReDraft in stageOrder.
        backButton.SetActive(GetStageIndex(stage) > GetStageIndex(Stages.Decal) && GetStageIndex(stage) < GetStageIndex(Stages.ReDraft));
        UpdateVisibility();

        switch (stage)
        {
            case Stages.Badge:
                Checkpoint.Screen("Splash - Team Badge Editor");
                currentPages = pagesBadge.gameObject;
                break;
            case Stages.Color1:
                Checkpoint.Screen("Splash - Team Color 1 Editor");
                currentPages = pagesColor.gameObject;
                // One colour editor serves all four colour stages. showColor picks the preview
                // layer, ignore blocks the other colour of the pair, and SetColor preselects the
                // current one, so the two colours cannot become equal.
                pagesColor.showColor = staticBadge.GetMainLayer();
                pagesColor.ignore = (int)teamColors[1];
                pagesColor.SetColor((int)teamColors[0]);
                break;
            case Stages.Color2:
                Checkpoint.Screen("Splash - Team Color 2 Editor");
                currentPages = pagesColor.gameObject;
                pagesColor.showColor = staticBadge.GetSecondaryLayer();
                pagesColor.ignore = (int)teamColors[0];
                pagesColor.SetColor((int)teamColors[1]);
                break;
            case Stages.Decal:
                Checkpoint.Screen("Splash - Team Decal Editor");
                currentPages = pagesDecal.gameObject;
                break;
            case Stages.Home:
                Checkpoint.Screen("Splash - Team Home Strip Editor");
                pagesStrip.TeamType = Team.Types.Home;
                break;
            case Stages.Away:
                Checkpoint.Screen("Splash - Team Away Strip Editor");
                pagesStrip.TeamType = Team.Types.Away;
                break;
            case Stages.Manager:
                ScreenTitle.SetMessage(Language.Get("TITLE_MANAGERNAME"), string.Empty);
                break;
            case Stages.BadgeCol1:
                Checkpoint.Screen("Splash - Avatar Color 1 Editor");
                currentPages = pagesColor.gameObject;
                pagesColor.showColor = staticAvatar.Background;
                pagesColor.ignore = (int)avatarColors[1];
                pagesColor.SetColor((int)avatarColors[0]);
                ScreenTitle.SetMessage(Language.Get("TITLE_MANAGERNAME"), string.Empty);
                break;
            case Stages.BadgeCol2:
                Checkpoint.Screen("Splash - Avatar Color 2 Editor");
                currentPages = pagesColor.gameObject;
                pagesColor.showColor = staticAvatar.Silhouette;
                pagesColor.ignore = (int)avatarColors[0];
                pagesColor.SetColor((int)avatarColors[1]);
                ScreenTitle.SetMessage(Language.Get("TITLE_MANAGERNAME"), string.Empty);
                break;
            case Stages.Focus:
            case Stages.PlayersType:
            case Stages.KeyPosition:
                Checkpoint.Screen("Splash - " + stage.ToString());
                question.Ask(stage);
                break;
            case Stages.Draft:
                Checkpoint.Screen("Splash - Team Draft");
                // Card backs are timed to the panel tween duration.
                draft.ShowCardBacks(mainPanelMultiTransform.duration);
                nextButtonText.text = Language.Get("BUTTON_CONFIRM");
                break;
            case Stages.ReDraft:
            case Stages.Complete:
                Checkpoint.Screen("Splash - Complete");
                if (!skipRedraft)
                {
                    // Shows the players from the last successful draft response, unless the draft
                    // was skipped.
                    draft.ShowPlayers(draftedPlayers);
                    draft.SetupAnimation();
                }
                skipRedraft = false;
                nextButtonText.text = Language.Get("BUTTON_COMPLETE");
                break;
        }

        if (OnStageChanged != null)
            OnStageChanged();
    }

    /// <summary>
    /// Returns a localised error message, or null if the name is acceptable. Through ref, the
    /// caller gets the name back trimmed. A whitespace-only name passes the empty check, trims to
    /// length 0, and reports too short. Example: "  Red  FC " trims to "Red  FC": 7 characters with
    /// 2 spaces, so it is valid. "A B C D" has 3 spaces and is rejected.
    /// </summary>
    public static string ValidateName(string nameType, ref string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return string.Format(Language.Get("DETAILS_PLEASE_ENTER"), nameType);
        }

        name = name.Trim();

        if (name.Length < 4)
        {
            return string.Format(Language.Get("DETAILS_TOO_SHORT"), nameType, 4);
        }
        else if (name.Length > 22)
        {
            return string.Format(Language.Get("DETAILS_TOO_LONG"), nameType, 22);
        }
        else
        {
            int spaces = 0;
            for (int i = 0; i < name.Length; ++i)
            {
                if (name[i] == ' ')
                {
                    spaces++;
                }
            }

            if (spaces > 2)
            {
                return string.Format(Language.Get("DETAILS_TOO_MANY_SPACES"), nameType, 2);
            }
        }

        return null;
    }

    /// <summary>
    /// Goes back to the registration stage before the current screen's group through SplashSummary.
    /// The badge, colour and decal stages have no case, so Back does nothing there.
    /// </summary>
    public override void SelectBack()
    {
        switch (currentStage)
        {
            case Stages.Home:
            case Stages.Away:
                SplashSummary.SelectRegistrationStage(RegistrationStages.BadgeSet);
                break;
            case Stages.Manager:
            case Stages.BadgeCol1:
            case Stages.BadgeCol2:
                SplashSummary.SelectRegistrationStage(RegistrationStages.StripsSet);
                break;
            case Stages.Focus:
                SplashSummary.SelectRegistrationStage(RegistrationStages.AvatarSet);
                break;
            case Stages.PlayersType:
                SplashSummary.SelectRegistrationStage(RegistrationStages.Focus);
                break;
            case Stages.KeyPosition:
                SplashSummary.SelectRegistrationStage(RegistrationStages.PlayersType);
                break;
            case Stages.Draft:
                SplashSummary.SelectRegistrationStage(RegistrationStages.KeyPosition);
                break;
        }
    }

    public override void SelectNext()
    {
        switch (currentStage)
        {
            case Stages.Badge:
            case Stages.Color1:
            case Stages.Color2:
            case Stages.Decal:
                GoTo(Stages.Home);
                break;
            case Stages.Home:
            case Stages.Away:
                GoTo(Stages.Manager);
                break;
            case Stages.Manager:
            case Stages.BadgeCol1:
            case Stages.BadgeCol2:
                GoTo(Stages.Focus);
                break;
            case Stages.Focus:
            case Stages.PlayersType:
            case Stages.KeyPosition:
                // A question stage moves on to the next entry in stageOrder only after an answer
                // is picked; CurAnswer stays -1 until then.
                SplashSummaryQuestion q = SplashSummary.Get(currentStage) as SplashSummaryQuestion;
                if (q.CurAnswer != -1)
                {
                    GoTo(stageOrder[GetStageIndex(currentStage) + 1]);
                }
                break;
            case Stages.Draft:
                GoTo(Stages.ReDraft);
                break;
            case Stages.ReDraft:
            case Stages.Complete:
                // Leaving the final stage marks the team fully registered in OnComplete.
                ManualSingleton<SplashStageInfoDialog>.Instance.Show(Stages.Finished);
                OnComplete();
                break;
        }
    }

    /// <summary>
    /// Jumps straight to Complete without animating and keeps the current draft. EnterStage clears
    /// the flag again once it has skipped the player display.
    /// </summary>
    public void SkipRedraft()
    {
        skipRedraft = true;
        EnterStage(Stages.Complete, true);
    }

    public void OnReDraft()
    {
        ManualSingleton<QuestionDialog>.Instance.Show(Language.Get("REDRAFT_CONFIRM"), Language.Get("BUTTON_CANCEL"), string.Format(Language.Get("BUTTON_REDRAFT"), "<sprite name=\"Coins\">" + redraftCost), OnReDraftConfirmAnswer, Language.Get("TITLE_CONFIRM"), RefraftIcon, DialogDisplayStyles.ShowPrevious);
    }

    /// <summary>
    /// Only answer 1 goes on, and only when CheckGoldFunds accepts the redraft cost. Reaching
    /// Complete through GoTo then makes LeaveRegistrationStage submit a redraft.
    /// </summary>
    void OnReDraftConfirmAnswer(int ans)
    {
        ManualSingleton<QuestionDialog>.Instance.Hide();
        if (ans == 1)
        {
            if (ManualSingleton<GameGlobals>.Instance.CheckGoldFunds(redraftCost))
            {
                GoTo(Stages.Complete);
            }
        }
    }

    //--- Methods
    public void SubmitTeamNameAndBadge()
    {
        string teamname = UITeamNameText.text;
        string result = ValidateName(Language.Get("DETAILS_TEAM_NAME"), ref teamname);

        if (result != null)
        {
            CancelGoTo();
            ManualSingleton<DismissableDialog>.Instance.Show(Language.Get("TITLE_ERROR"), result, DialogDisplayStyles.ShowHeader);
            return;
        }

        // Writes the trimmed name back to the field, which the later steps read from.
        UITeamNameText.text = teamname;
        AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.UPLOADING_USERTEAM);

        UserTeam team = ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam;
        if (team.teamName != teamname)
        {
            AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUpdateUserTeamNameURL(team.id, teamname), OnSubmitNewTeamNameSuccess, null, ReportErrorAndGoBack);
        }
        else
        {
            OnSubmitNewTeamNameSuccess(null, null);
        }
    }

    public void OnSubmitNewTeamNameSuccess(UnityEngine.Networking.UnityWebRequest www, object param)
    {
        // The local team name is updated only after the server has recorded NameSet.
        // SaveBadge(true) then decides whether a badge upload is needed at all.
        ManualSingleton<LocalTeamLoader>.Instance.Team.SetRegistrationStage(RegistrationStages.NameSet, 
            delegate(UnityEngine.Networking.UnityWebRequest www2, object param2)
            {
                ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam.teamName = UITeamNameText.text;
                ManualSingleton<LocalTeamLoader>.Instance.Team.PushOnUserTeamUpdated();

                UITeamNameTextNonEdit.text = UITeamNameText.text;

                if (SaveBadge(true))
                {
                    AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUpdateUserBadgeURL(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam, BadgeShape, BadgeDecal, (int)MainColorChoice, (int)SecondaryColorChoice), OnSubmitBadgeSuccess, null, ReportErrorAndGoBack);
                }
                else
                {
                    OnSubmitBadgeSuccess(null, null);
                }
            }, ReportErrorAndGoBack);
    }
    /// <summary>
    /// Records BadgeSet, then commits the badge and colours locally with SaveBadge(false). Only
    /// after that does it drop the waiting indicator and resume navigation.
    /// </summary>
    public void OnSubmitBadgeSuccess(UnityEngine.Networking.UnityWebRequest www, object param)
    {
        ManualSingleton<LocalTeamLoader>.Instance.Team.SetRegistrationStage(RegistrationStages.BadgeSet,
            delegate(UnityEngine.Networking.UnityWebRequest www2, object param2)
            {
                SaveBadge(false);

                AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.UPLOADING_USERTEAM);
                ContinueGoTo();
            }, ReportErrorAndGoBack);
    }

    /// <summary>
    /// With justCheck set, the setters only report whether anything would change; without it they
    /// apply the change. Using |= instead of || makes SetColors run even when SetBadge already
    /// reported a change. Analytics are logged in either mode whenever a change is reported.
    /// </summary>
    public bool SaveBadge(bool justCheck = false)
    {
        bool changed = false;

        changed |= ManualSingleton<LocalTeamLoader>.Instance.Team.SetBadge(BadgeShape, BadgeDecal, false, justCheck);
        changed |= ManualSingleton<LocalTeamLoader>.Instance.Team.SetColors(MainColorChoice, SecondaryColorChoice, false, justCheck);

        if (changed)
        {
            Checkpoint.Users("Users_TeamCreatedPrimaryColour", MainColorChoice.ToString());
            Checkpoint.Users("Users_TeamCreatedSecondaryColour", SecondaryColorChoice.ToString());

            Checkpoint.Users("Users_TeamCreatedLogo", BadgeShape.ToString());
        }

        return changed;
    }


    /// <summary>
    /// Unchanged strips skip both the upload and the StripsSet update, and navigation continues at
    /// once.
    /// </summary>
    public void SubmitStrips()
    {
        if (SaveStrips(true))
        {
            AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.UPLOADING_USERTEAM);
            AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUpdateUserStripsURL(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam, teamStrips), OnSubmitStripsSuccess, null, ReportErrorAndGoBack);
        }
        else
        {
            ContinueGoTo();
        }
    }

    /// <summary>
    /// Same order as the badge chain: record the stage on the server, then commit locally, then
    /// clear the waiting indicator and continue.
    /// </summary>
    public void OnSubmitStripsSuccess(UnityEngine.Networking.UnityWebRequest www, object param)
    {
        ManualSingleton<LocalTeamLoader>.Instance.Team.SetRegistrationStage(RegistrationStages.StripsSet,
            delegate(UnityEngine.Networking.UnityWebRequest www2, object param2)
            {
                SaveStrips(false);

                AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.UPLOADING_USERTEAM);
                ContinueGoTo();
            }, ReportErrorAndGoBack);
    }

    public bool SaveStrips(bool justCheck = false)
    {
        bool changed = ManualSingleton<LocalTeamLoader>.Instance.Team.SetStrip(teamStrips[0], teamStrips[1], false, justCheck);
        if (changed)
        {
            Checkpoint.Users("Users_TeamCreatedStrips", teamStrips[0].ToString() + ", " + teamStrips[1].ToString());
        }
        return changed;
    }

    /// <summary>
    /// Validates and trims the manager name. It sends a rename request only when the name differs
    /// from the current username; either way it goes on to OnSubmitManagerNameSuccess.
    /// </summary>
    public void SubmitManager()
    {
        //manager name
        string managername = UIManagerNameText.text;
        string result = ValidateName(Language.Get("DETAILS_MANAGER_NAME"), ref managername);

        if (result != null)
        {
            CancelGoTo();

            ManualSingleton<DismissableDialog>.Instance.Show(Language.Get("TITLE_ERROR"), result, DialogDisplayStyles.ShowHeader);
            return;
        }

        UIManagerNameText.text = managername;
        AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.UPLOADING_USERTEAM);

        //no change, so don't update the server
        if (managername != ManualSingleton<GameGlobals>.Instance.LocalUsername)
        {
            AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUpdateManagerNameURL(ManualSingleton<GameGlobals>.Instance.LocalUser.id, managername), OnSubmitManagerNameSuccess, null, ReportErrorAndGoBack);
        }
        else
        {
            OnSubmitManagerNameSuccess(null, null);
        }

    }

    /// <summary>
    /// Applies the new username locally before recording ManagerNameSet. It then uploads the avatar
    /// only if SaveAvatar(true) reports a difference.
    /// </summary>
    public void OnSubmitManagerNameSuccess(UnityEngine.Networking.UnityWebRequest www, object param)
    {
        ManualSingleton<GameGlobals>.Instance.ChangeUsername(UIManagerNameText.text);
        ManualSingleton<LocalTeamLoader>.Instance.Team.PushOnUserUpdated();

        ManualSingleton<LocalTeamLoader>.Instance.Team.SetRegistrationStage(RegistrationStages.ManagerNameSet,
            delegate(UnityEngine.Networking.UnityWebRequest www2, object param2)
            {
                if (SaveAvatar(true))
                {
                    AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetUpdateAvatarURL(ManualSingleton<GameGlobals>.Instance.LocalUser.id, pagesAvatar.CurAvatar, avatarColors[0], avatarColors[1]), OnSubmitAvatarSuccess, null, ReportErrorAndGoBack);
                }
                else
                {
                    OnSubmitAvatarSuccess(null, null);
                }
            }, ReportErrorAndGoBack);
                
    }
    public void OnSubmitAvatarSuccess(UnityEngine.Networking.UnityWebRequest www, object param)
    {
        ManualSingleton<LocalTeamLoader>.Instance.Team.SetRegistrationStage(RegistrationStages.AvatarSet,
            delegate(UnityEngine.Networking.UnityWebRequest www2, object param2)
            {
                SaveAvatar(false);

                AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.UPLOADING_USERTEAM);
                ContinueGoTo();
            }, ReportErrorAndGoBack);
    }
    /// <summary>
    /// Compares the avatar id and both colours as the decimal strings stored on the local user. The
    /// user is changed and listeners are notified only when justCheck is false and something
    /// differs.
    /// </summary>
    public bool SaveAvatar(bool justCheck = false)
    {
        bool changed = false;
        int useravatar = pagesAvatar.CurAvatar;

        string avatarid = useravatar.ToString();
        changed |= ManualSingleton<GameGlobals>.Instance.LocalUser.avatar_id != avatarid;
        changed |= ManualSingleton<GameGlobals>.Instance.LocalUser.avatarColor != ((int)avatarColors[0]).ToString();
        changed |= ManualSingleton<GameGlobals>.Instance.LocalUser.avatarColor2 != ((int)avatarColors[1]).ToString();

        if (!justCheck && changed)
        {
            Checkpoint.Users("Users_AvatarSet", avatarid);

            ManualSingleton<GameGlobals>.Instance.LocalUser.avatar_id = avatarid;
            ManualSingleton<GameGlobals>.Instance.LocalUser.avatarColor = ((int)avatarColors[0]).ToString();
            ManualSingleton<GameGlobals>.Instance.LocalUser.avatarColor2 = ((int)avatarColors[1]).ToString();
            ManualSingleton<LocalTeamLoader>.Instance.Team.PushOnUserUpdated();
        }
        return changed;
    }

    /// <summary>
    /// Remembered for the asynchronous callbacks; it picks the registration stage to record and
    /// decides whether a failure restores the redraft animation.
    /// </summary>
    bool isRedraft;
    public void SubmitDraft(bool isRedraft)
    {
        this.isRedraft = isRedraft;
        AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.UPLOADING_USERTEAM);
        // A redraft first waits for the cards to hide, then logs it and submits. A first draft
        // submits straight away.
        if(this.isRedraft)
            draft.HideCards(delegate {
                Checkpoint.Draft("Draft_RedraftOption", string.Empty);
                Checkpoint.Economy("Economy_CoinsSpent", "Redraft", 0);

                DoDraftSubmit();
                });
        else
            DoDraftSubmit();

    }
    /// <summary>
    /// Static, so the flags are shared by every instance; ids 0 to 4 are used in the draft flow
    /// below.
    /// </summary>
    static bool[] doneError = new bool[50];
    void DoFirstError(int id)
    {
        if (!doneError[id])
            doneError[id] = true;
    }

    /// <summary>
    /// Turns each question's answer index into its request value. For example, a QnFocus answer of
    /// 1 sends "Defensive" and a QnKeyPlayer answer of 3 sends "GK". Each answer must be a valid
    /// index into its array.
    /// </summary>
    public void DoDraftSubmit()
    {
        string[] focus = { "Attacking", "Defensive" };
        string[] playersType = { "Skill", "Physical" };
        string[] keyPos = { "ATT", "MID", "DEF", "GK" };

        DoFirstError(0);
        AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetDraftURL(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam.id, focus[QnFocus.CurAnswer], playersType[QnPlayersType.CurAnswer], keyPos[QnKeyPlayer.CurAnswer], isRedraft), OnSubmitDraftSuccess, null, OnSubmitDraftFail);

        Checkpoint.Draft("Draft_TeamFocus", focus[QnFocus.CurAnswer]);
        Checkpoint.Draft("Draft_SquadType", playersType[QnPlayersType.CurAnswer]);
        Checkpoint.Draft("Draft_StarPosition", keyPos[QnKeyPlayer.CurAnswer]);
    }
    
    /// <summary>
    /// Filled from the draft response and shown when the ReDraft or Complete stage is entered.
    /// </summary>
    List<DraftedBasePlayer> draftedPlayers;

    public void OnSubmitDraftFail(UnityEngine.Networking.UnityWebRequest www, object param)
    {        
        // Clears the waiting indicator and, for a redraft, restores the animation before the error
        // is reported.
        OnDraftFinished(false);
        ReportErrorAndGoBack(www, param);
    }

    public void OnSubmitDraftSuccess(UnityEngine.Networking.UnityWebRequest www, object param)
    {
        DraftedBasePlayerJSONList draft = JSONList<DraftedBasePlayer>.Deserialize<DraftedBasePlayerJSONList>(www.downloadHandler.text);

        draftedPlayers = draft.List;

        DoFirstError(1);

        //now that we have the server's edits, get the latest info on the team
        ManualSingleton<LocalTeamLoader>.Instance.Team.RefreshUser();
        // The same handler is passed for success and failure, so the team and player refresh runs
        // even if recording the draft stage fails.
        ManualSingleton<LocalTeamLoader>.Instance.Team.SetRegistrationStage(isRedraft ? RegistrationStages.ReDrafted : RegistrationStages.Drafted, OnReportedDraftProgress, OnReportedDraftProgress);
    }
    void OnReportedDraftProgress(UnityEngine.Networking.UnityWebRequest www, object param)
    {
        //make sure that this team is ready to log in when they come back to the menu (instead of having to refresh/login)
        DoFirstError(2);
        RefreshTeam(OnDraftFinished);
    }

    System.Action<bool> OnRefreshTeamFinished;
    /// <summary>
    /// Stores the callback and listens for either an update or any unhandled web failure, then asks
    /// for the teams. Each handler removes both of its listeners before acting, so only one of the
    /// pair runs, and only once.
    /// </summary>
    public void RefreshTeam(System.Action<bool> onFinish)
    {
        DoFirstError(3);
        OnRefreshTeamFinished = onFinish;
        AutoSingleton<WebRequestHandler>.Instance.UnhandledFailureCallback += OnDraftTeamFailed;
        ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated += OnDraftTeamReceived;
        ManualSingleton<LocalTeamLoader>.Instance.Team.RefreshUserTeams();
    }
    void OnDraftTeamFailed(UnityEngine.Networking.UnityWebRequest www, object param)
    {
        AutoSingleton<WebRequestHandler>.Instance.UnhandledFailureCallback -= OnDraftTeamFailed;
        ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated -= OnDraftTeamReceived;

        FinishRefresh(false);
    }

    void OnDraftTeamReceived()
    {
        AutoSingleton<WebRequestHandler>.Instance.UnhandledFailureCallback -= OnDraftTeamFailed;
        ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated -= OnDraftTeamReceived;

        //now the team is back up to date, refresh the players
        DoFirstError(4);
        // Old players are cleared before the refetch, so the drafted squad replaces them rather
        // than being added to them.
        ManualSingleton<LocalTeamLoader>.Instance.Team.ClearPlayers();

        AutoSingleton<WebRequestHandler>.Instance.UnhandledFailureCallback += OnDraftPlayersFailed;
        ManualSingleton<LocalTeamLoader>.Instance.OnBasePlayersUpdated += OnDraftPlayersReceived;
        ManualSingleton<LocalTeamLoader>.Instance.Team.RefreshUserPlayers();
    }
    void OnDraftPlayersFailed(UnityEngine.Networking.UnityWebRequest www, object param)
    {
        AutoSingleton<WebRequestHandler>.Instance.UnhandledFailureCallback -= OnDraftPlayersFailed;
        ManualSingleton<LocalTeamLoader>.Instance.OnBasePlayersUpdated -= OnDraftPlayersReceived;
        FinishRefresh(false);
    }

    void OnDraftPlayersReceived()
    {
        AutoSingleton<WebRequestHandler>.Instance.UnhandledFailureCallback -= OnDraftPlayersFailed;
        ManualSingleton<LocalTeamLoader>.Instance.OnBasePlayersUpdated -= OnDraftPlayersReceived;

        FinishRefresh(true);
    }

    /// <summary>
    /// Clears the pending callback before calling it. A second result cannot call it twice, and a
    /// RefreshTeam started from inside the callback keeps its new callback.
    /// </summary>
    void FinishRefresh(bool success)
    {
        if (OnRefreshTeamFinished != null)
        {
            var finish = OnRefreshTeamFinished;
            OnRefreshTeamFinished = null;
            finish(success);
        }
    }

    /// <summary>
    /// Called once the refresh ends, with its result. On success the draft view is cleared and
    /// navigation resumes; on failure the player stays on the current stage.
    /// </summary>
    void OnDraftFinished(bool success)
    {
        AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.UPLOADING_USERTEAM);

        if (success)
        {
            draft.RemovePlayers();
            ContinueGoTo();
        }
        else
        {
            if (isRedraft)
                draft.SetupAnimation();
        }

    }

    void OnComplete()
    {
        Checkpoint.Draft("Draft_Ended", string.Empty);
        AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.UPLOADING_USERTEAM);
        Team usedTeam = ManualSingleton<LocalTeamLoader>.Instance.Team;
        // FullyRegistered goes through an int cast and back; the stage value that reaches
        // SetRegistrationStage is unchanged.
        int val = (int)RegistrationStages.FullyRegistered;
        // The static callback is built once and shared by all instances. Despite its indentation,
        // the SetRegistrationStage call below is outside the if and runs on every completion.
        if (wx == null)
            wx = delegate (UnityEngine.Networking.UnityWebRequest www2, object param2)
            {
                AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.UPLOADING_USERTEAM);
            };
            usedTeam.SetRegistrationStage((RegistrationStages)val, wx, ReportErrorAndGoBack);
    }
    static WebRequestHandler.WebRequestCallback wx;

    /// <summary>
    /// Marks an already drafted team fully registered. The same callback handles success and
    /// failure, so the lobby loads either way.
    /// </summary>
    void OnRestartAfterDraft()
    {
        AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.UPLOADING_USERTEAM);
        ManualSingleton<LocalTeamLoader>.Instance.Team.SetRegistrationStage(RegistrationStages.FullyRegistered, CompleteRestartAfterDraft, CompleteRestartAfterDraft);
    }

    /// <summary>
    /// Loads the lobby through SplashNavigation and clears the waiting indicator that
    /// OnRestartAfterDraft added.
    /// </summary>
    public void CompleteRestartAfterDraft(UnityEngine.Networking.UnityWebRequest www, object param)
    {
        (ManualSingleton<SceneNavigation>.Instance as SplashNavigation).LoadLobby(false);
        AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.UPLOADING_USERTEAM);
    }
}
