/*
 * Abstract singleton base for a step-by-step team setup editor. Stages names the screens and
 * stageOrder gives their forward sequence; GetRegStage groups the screens into registration
 * stages. GoTo raises catchInput, then either animates straight to the target or, when moving
 * forward, works out an intermediate stage and calls LeaveRegistrationStage. ContinueGoTo later
 * animates through goingThrough to goingTo. CancelGoTo, also reached from ReportErrorAndGoBack,
 * re-enters the stage the move started from. Colour picks are stored per stage in teamColors and
 * avatarColors.
 */
using privivan.gameLobbyLib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
public abstract class TeamDetailsEditor : ManualSingleton<TeamDetailsEditor>
{
    public enum Stages
    {
        Badge,
        Color1,
        Color2,
        Decal,
        Home,
        Away,
        Manager,
        Focus,
        PlayersType,
        KeyPosition,
        Draft,
        ReDraft,
        Complete,
        Finished,
        BadgeCol1,
        BadgeCol2,
    }

    /// <summary>
    /// Forward sequence of screens. Manager appears twice, and GetStageIndex returns its first
    /// position, 6.
    /// </summary>
    public static readonly Stages[] stageOrder = new Stages[]
    {
        Stages.Badge,
        Stages.Color1,
        Stages.Color2,
        Stages.Decal,
        Stages.Home,
        Stages.Away,
        Stages.Manager,
        Stages.BadgeCol1,
        Stages.BadgeCol2,
        Stages.Manager,
        Stages.Focus,
        Stages.PlayersType,
        Stages.KeyPosition,
        Stages.Draft,
        Stages.ReDraft,
        Stages.Complete,
        Stages.Finished
    };


    public TeamBadge staticBadge;
    public Avatar staticAvatar;
    public UIText title;
    public PagesTeamBadge pagesBadge;
    public PagesTeamColor pagesColor;
    public PagesTeamDecal pagesDecal;
    public PagesTeamStrip pagesStrip;
    public PagesAvatar pagesAvatar;

    public GameObject catchInput;

    protected bool stageSaved = true;
    TeamDetailsEditorStageVisibility[] visibility;

    protected List<DraftedBasePlayer> draftedPlayers;

    public GoEaseType easeIn = GoEaseType.CubicIn;
    public GoEaseType easeOut = GoEaseType.BackIn;

    /// <summary>
    /// Route of the current GoTo: the starting stage, the stage ContinueGoTo passes through, the
    /// final target, and 1 for forward or -1 otherwise.
    /// </summary>
    protected Stages goingFrom;
    protected Stages goingThrough;
    protected Stages goingTo;
    protected int gotoDir;

    /// <summary>
    /// Index 0 holds the main colour and index 1 the secondary; OnSetColour fills them during
    /// Color1/Color2 and BadgeCol1/BadgeCol2.
    /// </summary>
    protected ColourChoice.COLOUR_CHOICE[] teamColors = new ColourChoice.COLOUR_CHOICE[2];
    protected ColourChoice.COLOUR_CHOICE[] avatarColors = new ColourChoice.COLOUR_CHOICE[2];

    public UtilsMultiTransform mainPanelMultiTransform;

    public int BadgeShape { get { return pagesBadge.Badge; } }
    public int BadgeDecal { get { return pagesDecal.Decal; } }

    public UIText nextButtonText;

    public GameObject backButton;
    public GameObject cancelButton;

    public UnityEngine.UI.Graphic[] teamColorOverlays;

    public ColourChoice.COLOUR_CHOICE MainColorChoice { get { return teamColors[0]; } }
    public ColourChoice.COLOUR_CHOICE SecondaryColorChoice { get { return teamColors[1]; } }

    [HideInInspector]
    public int[] teamStrips = new int[2];

    public Action OnStageChanged;

    protected GameObject currentPages;

    protected TeamDetailsEditorStageToggle[] stages;
    protected Stages currentStage;
    public Stages CurrentStage { get { return currentStage; } }

    /// <summary>
    /// Linear search for the first position of stage in stageOrder; returns stageOrder.Length when
    /// the stage is absent.
    /// </summary>
    public static int GetStageIndex(Stages stage)
    {
        for (int i = 0; i < stageOrder.Length; i++)
        {
            if (stageOrder[i] == stage)
            {
                return i;
            }
        }
        return stageOrder.Length;
    }

    protected override void Awake()
    {
        base.Awake();
        // The true argument includes inactive children, so hidden stage toggles and summaries are
        // found too.
        stages = GetComponentsInChildren<TeamDetailsEditorStageToggle>(true);

        foreach (var t in GetComponentsInChildren<SplashSummary>(true))
        {
            t.EnsureRegistered();
        }
    }

    void OnDestroy()
    {
        var sums = GetComponentsInChildren<SplashSummary>(true);
        for (int i = 0; i < sums.Length; i++)
        {
            // Destroyed summaries test false under Unity's object check and are skipped.
            if (sums[i])
                sums[i].EnsureDeRegistered();
        }
    }

    /// <summary>
    /// Stores the picked colour index in the slot that belongs to the current stage; every other
    /// stage ignores the call. Only the main team colour also repaints the overlays, using the
    /// interpolated colour.
    /// </summary>
    protected void OnSetColour(int col, Color interpolated)
    {
        switch (currentStage)
        {
            case Stages.Color1:
                teamColors[0] = (ColourChoice.COLOUR_CHOICE)col;
                UpdateTeamOverlays(interpolated);
                break;
            case Stages.Color2:
                teamColors[1] = (ColourChoice.COLOUR_CHOICE)col;
                break;
            case Stages.BadgeCol1:
                avatarColors[0] = (ColourChoice.COLOUR_CHOICE)col;
                break;
            case Stages.BadgeCol2:
                avatarColors[1] = (ColourChoice.COLOUR_CHOICE)col;
                break;
        }

    }

    protected void UpdateTeamOverlays(Color c)
    {
        // TeamColorOverlays keep their alpha but get the teams primary colour. Allows custom UI colours for accurate match colours.
        for (int i = 0; i < teamColorOverlays.Length; i++)
        {
            // Color is a struct, so c is a local copy reused for each overlay, with only its alpha
            // replaced each time.
            c.a = teamColorOverlays[i].color.a;
            teamColorOverlays[i].color = c;
        }
    }

    public void UpdateVisibility()
    {
        // The visibility components are gathered once, inactive ones included; components added
        // later are not picked up.
        if (visibility == null)
        {
            visibility = GetComponentsInChildren<TeamDetailsEditorStageVisibility>(true);
        }
        for (int i = 0; i < visibility.Length; i++)
        {
            visibility[i].SetVisibility(currentStage);
        }
    }

    public abstract void EnterStage(Stages stage, bool instant = false);
    public abstract void LeaveRegistrationStage(RegistrationStages rStage);

    public void ReportErrorAndGoBack(UnityWebRequest www, object param)
    {
        // Clears the upload wait and reports the request error, then abandons the move and returns
        // to goingFrom.
        WaitingManager.Instance.Remove(WaitingFor.UPLOADING_USERTEAM);
        WebRequestHandler.ReportAsHumanReadable(www, DialogDisplayStyles.Default);
        CancelGoTo();
    }

    protected void ContinueGoTo()
    {
        ApplicationEvents.Instance.StartCoroutine(AnimateLeaveThenEnter(goingThrough, goingTo));
    }

    protected void CancelGoTo()
    {
        // Re-enters the stage GoTo started from and lowers the input blocker that GoTo raised.
        EnterStage(goingFrom);
        catchInput.SetActive(false);
    }

    public void GoTo(Stages stage)
    {
        catchInput.SetActive(true);

        goingFrom = currentStage;
        goingTo = stage;
        goingThrough = stage;

        RegistrationStages oldReg = GetRegStage(goingFrom);
        RegistrationStages newReg = GetRegStage(goingTo);
        gotoDir = -1;
        // A move counts as forward when it reaches a later registration stage, or when it leaves
        // ReDraft. Every other move animates directly to the target.
        if (newReg > oldReg || goingFrom == Stages.ReDraft)
        {
            // Moving forward, we only want to send messages when we move out of a new screen
            gotoDir = 1;

            // Finds the registration stage of the first entry, from the current one onward, that
            // differs from oldReg. If none differs, newReg ends as that of the last entry. The
            // loop does not advance index.
            var index = GetStageIndex(currentStage);
            for (int i = index; i < stageOrder.Length; i++)
            {
                newReg = GetRegStage(stageOrder[i]);
                if (newReg != oldReg)
                {
                    break;
                }
            }
            goingThrough = currentStage;
            RegistrationStages nextReg;
            Stages nextStep;
            // Steps forward from the current position and stops at goingTo, at the last entry, or
            // when the following stage's registration stage ranks above newReg. goingThrough keeps
            // the stage where stepping stopped.
            do
            {
                index++;
                goingThrough = stageOrder[index];
                nextStep = index + 1 >= stageOrder.Length ? goingThrough : stageOrder[index + 1];
                nextReg = GetRegStage(nextStep);
            } while (nextReg <= newReg && goingThrough != nextStep && goingThrough != goingTo);

            // No animation starts here. ContinueGoTo runs it with the route stored above, or
            // CancelGoTo abandons the move.
            LeaveRegistrationStage(oldReg);
        }
        else
        {
            ApplicationEvents.Instance.StartCoroutine(AnimateLeaveThenEnter(stage, stage));
        }
    }

    protected abstract System.Collections.IEnumerator AnimateLeaveThenEnter(Stages stage, Stages finalStage);

    public abstract void SelectNext();
    public abstract void SelectBack();

    /// <summary>
    /// Several screens share one registration stage; for example, Badge through Decal all map to
    /// BadgeSet. Any stage not listed also maps to BadgeSet.
    /// </summary>
    public RegistrationStages GetRegStage(Stages stage)
    {
        switch (stage)
        {
            case Stages.Badge:
            case Stages.Color1:
            case Stages.Color2:
            case Stages.Decal:
                return RegistrationStages.BadgeSet;
            case Stages.Home:
            case Stages.Away:
                return RegistrationStages.StripsSet;
            case Stages.Manager:
            case Stages.BadgeCol1:
            case Stages.BadgeCol2:
                return RegistrationStages.AvatarSet;
            case Stages.Focus:
                return RegistrationStages.Focus;
            case Stages.PlayersType:
                return RegistrationStages.PlayersType;
            case Stages.KeyPosition:
                return RegistrationStages.KeyPosition;
            case Stages.Draft:
                return RegistrationStages.Drafted;
            case Stages.ReDraft:
            case Stages.Complete:
                return RegistrationStages.ReDrafted;
            case Stages.Finished:
                return RegistrationStages.FullyRegistered;
            default:
                return RegistrationStages.BadgeSet;
        }
    }
}
