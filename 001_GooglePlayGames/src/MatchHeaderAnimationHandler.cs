/*
 * Drives the match header animations: an intro, a commentary panel, an event panel with icon, text
 * and optional player card, and a lens flare. Start plays the intro while holding a commentary
 * pause lock from MatchEvents. IntroEnded or PlayCommentaryIn releases the lock, and
 * PlayCommentaryOut takes it again, so commentary stays paused while its panel is hidden.
 * OnAnimationTrigger fills and plays in the event panel, which first sends commentary out. Child
 * handlers forward animator callbacks back here, and OnEventOut brings commentary back once the
 * event has gone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using privivan.MatchSupport;
using privivan.gameLobbyLib;

public class MatchHeaderAnimationHandler : MonoBehaviour {

    public MatchHeaderChildAnimationHandler LensFlare;
    public MatchHeaderChildAnimationHandler Commentary;
    public MatchHeaderChildAnimationHandler Event;
    public UIText UIEventMessage;
    public MatchActionIcon EventIcon;
    public Image EventBackground;

    public PlayerCard PlayerCard;
    public Transform PlayerCardPosition;

    [HideInInspector]
    public Animator Animator;

    /// <summary>
    /// Set by OnActionEvent from the team in possession and read by PlayLensFlare; it starts as
    /// local.
    /// </summary>
    private bool lensFlareLocal = true;

    /// <summary>
    /// Guards PlayCommentaryIn and PlayCommentaryOut so each trigger fires only on a real change of
    /// visibility.
    /// </summary>
    private bool commentaryVisible;

    /// <summary>
    /// Non-null while this handler holds commentary paused; it is always released and nulled
    /// together.
    /// </summary>
    private CoroutineMultiPauser.Lock myLock = null;

    private IEnumerable<MatchHeaderChildAnimationHandler> GetChildren() {
        if (LensFlare != null) {
            yield return LensFlare;
        }
        if (Commentary != null) {
            yield return Commentary;
        }
        if (Event != null) {
            yield return Event;
        }
    }

    /// <summary>
    /// Editor-time wiring: caches the Animator and points each assigned child back at this parent
    /// so their forwarded calls reach it.
    /// </summary>
    void OnValidate() {
        Animator = GetComponent<Animator>();
        foreach (MatchHeaderChildAnimationHandler child in GetChildren()) {
            child.Parent = this;
        }
    }

    /// <summary>
    /// Works on a fresh copy of the assigned card at 0.7 scale under PlayerCardPosition, with its
    /// grey-out overlay hidden and dropped; the card stays hidden until a trigger needs it.
    /// </summary>
    void Start() {
        PlayerCard = Instantiate(PlayerCard);
        PlayerCard.transform.SetParent(PlayerCardPosition, false);
        PlayerCard.transform.localPosition = Vector3.zero;
        PlayerCard.transform.localRotation = Quaternion.identity;
        PlayerCard.transform.localScale = Vector3.one * 0.7f;
        PlayerCard.GreyOutOverlay.gameObject.SetActive(false);
        PlayerCard.GreyOutOverlay = null;
        PlayerCard.gameObject.SetActive(false);

        // Commentary is held paused until IntroEnded runs or the commentary panel is first shown.
        myLock = MatchEvents.Instance.PauseCommentary();
        Animator.SetTrigger("Intro");

        MatchEvents.Instance.OnAnimationTrigger += OnAnimationTrigger;
        MatchEvents.Instance.OnActionEvent += OnActionEvent;
        MatchEvents.Instance.OnCommentary += OnCommentary;
        MatchEvents.Instance.OnPauseTimeEvent += OnPauseTimeEvent;
        MatchCountdownCircle.Instance.OnPauseTimeEventEnded += OnPauseTimeEventEnded;
    }

    void OnPauseTimeEventEnded()
    {
        PlayEventOut();
    }

    /// <summary>
    /// Set by a pause-time event so the next trigger keeps its event panel up instead of playing it
    /// out at once.
    /// </summary>
    bool isPauseTimeEvent;
    void OnPauseTimeEvent(float length)
    {
        isPauseTimeEvent = true;
    }

    /// <summary>
    /// Only the first non-null commentary matters: it unsubscribes itself and shows the panel, and
    /// later panel changes come from OnEventOut.
    /// </summary>
    void OnCommentary(ActionEvent ae, CommentaryText ct) {
        if(ct == null)
        {
            return;
        }
        if (myLock != null) {
            Debug.LogError("Unexpected Commentary");
        }
        // Clear the Commentary animation
        MatchEvents.Instance.OnCommentary -= OnCommentary;
        PlayCommentaryIn();
    }

    /// <summary>
    /// Team colour and remote flag come from the commentary's display team when that index is zero
    /// or above; otherwise the colour is white and the team is treated as local.
    /// </summary>
    void OnAnimationTrigger(ActionEvent ae, CommentaryText ct, CommentaryText.AnimationTrigger trigger) {
        Color color = Color.white;
        bool isRemote = false;
        if(ct != null && ct.displayTeamColour >= 0)
        {
            Team team = MatchGlobals.Instance.GetTeam(ct.displayTeamColour);
            color = team.GetPrimaryColor();
            isRemote = team != LocalTeamLoader.Instance.Team;
        }

        PlayerCard.gameObject.SetActive(false);
        EventBackground.color = ShouldUseTeamBackgroundColor(trigger) ? color : Color.white;
        EventBackground.enabled = ShouldShowEventBackground(trigger);
        UIEventMessage.text = Language.GetEnum(trigger);
        EventIcon.Set(trigger, color, isRemote);
        if (ShouldShowPlayerCard(trigger)) {

            if (ae == null) {
                Debug.LogError("Unexpected Trigger - Action was Null");
            }
            else {
                int teamIndex = -1;
                int playerIndex = -1;
                // Injury shows the acting player (teamOne, playerOne); Booking shows the opposing
                // player. Other triggers never reach here because ShouldShowPlayerCard rejects
                // them.
                switch (trigger) {
                    case CommentaryText.AnimationTrigger.Injury:
                        teamIndex = (int)ae.teamOne;
                        playerIndex = (int)ae.playerOne;
                        break;
                    case CommentaryText.AnimationTrigger.Booking:
                        teamIndex = ae.teamInOppossion;
                        playerIndex = ae.playerOppossing;
                        break;
                }
                // NOTE: These will always match for the injured player, but not necessarily for the booked player
                Player player = GetPlayer(MatchGlobals.Instance.GetTeam(teamIndex), playerIndex);
                // Injury marks the player injured and Booking adds one red card; listeners then
                // refresh through PushStatRefresh.
                if (player != null) {
                    switch (trigger) {
                        case CommentaryText.AnimationTrigger.Injury:
                            player.MatchPlayer.playerStats.injured = true;
                            break;
                        case CommentaryText.AnimationTrigger.Booking:
                            player.MatchPlayer.playerStats.redCards += 1;
                            break;
                    }
                }
                    
                PlayerCard.SetPlayer(player);
                PlayerCard.gameObject.SetActive(true);
                MatchGlobals.Instance.PushStatRefresh();
            }
        }
        PlayEventIn();

        // After a pause-time event the panel stays in until MatchCountdownCircle's
        // OnPauseTimeEventEnded calls PlayEventOut; clearing the flag holds only this one trigger.
        if (isPauseTimeEvent)
        {
            isPauseTimeEvent = false;
            return;
        }

        PlayEventOut();
    }

    static Player GetPlayer(Team team, int teamPlayerID) {
        return team.Players.Find(a => a.GetID() == teamPlayerID);
    }

    /// <summary>
    /// Six triggers tint the background with the team colour; all others use white.
    /// </summary>
    bool ShouldUseTeamBackgroundColor(CommentaryText.AnimationTrigger trigger) {
        switch (trigger) {
            case CommentaryText.AnimationTrigger.Goal:
            case CommentaryText.AnimationTrigger.Injury:
            case CommentaryText.AnimationTrigger.Booking:
            case CommentaryText.AnimationTrigger.OwnGoal:
            case CommentaryText.AnimationTrigger.YellowCard:
            case CommentaryText.AnimationTrigger.RedCard:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Wider than the tint list: PenaltySave and Saved also show a background, but in white.
    /// </summary>
    bool ShouldShowEventBackground(CommentaryText.AnimationTrigger trigger) {
        switch (trigger) {
            case CommentaryText.AnimationTrigger.Goal:
            case CommentaryText.AnimationTrigger.PenaltySave:
            case CommentaryText.AnimationTrigger.Injury:
            case CommentaryText.AnimationTrigger.Booking:
            case CommentaryText.AnimationTrigger.Saved:
            case CommentaryText.AnimationTrigger.OwnGoal:
            case CommentaryText.AnimationTrigger.YellowCard:
            case CommentaryText.AnimationTrigger.RedCard:
                return true;
        }
        return false;
    }

    bool ShouldShowPlayerCard(CommentaryText.AnimationTrigger trigger) {
        switch (trigger) {
            case CommentaryText.AnimationTrigger.Injury:
            case CommentaryText.AnimationTrigger.Booking:
                return true;

            default:
                return false;
        }
    }


    void OnActionEvent(ActionEvent ae) {
        if (ae == null) {
            return;
        }
        Team team = MatchGlobals.Instance.GetTeam((int)ae.teamInPossession);
        lensFlareLocal = team == LocalTeamLoader.Instance.Team;
    }

    /// <summary>
    /// Releases the intro's pause lock unless PlayCommentaryIn already did; the null check makes a
    /// second call harmless.
    /// </summary>
    void IntroEnded() {
        if (myLock != null) {
            myLock.Release();
            myLock = null;
        }
    }

    public void PlayLensFlare() {
        if (lensFlareLocal) {
            LensFlare.Animator.SetTrigger("Local");
        }
        else {
            LensFlare.Animator.SetTrigger("Remote");
        }
    }

    public void PlayCommentaryIn() {
        if (commentaryVisible) {
            return;
        }
        if(myLock != null)
        {
            myLock.Release();
            myLock = null;
        }
        commentaryVisible = true;
        Commentary.Animator.SetTrigger("In");
    }

    /// <summary>
    /// Takes a new pause lock only when none is held, so repeated calls never stack locks; the Out
    /// trigger fires only if the panel was visible.
    /// </summary>
    public void PlayCommentaryOut() {
        if (myLock == null) {
            myLock = MatchEvents.Instance.PauseCommentary();
        }
        if (commentaryVisible) {
            commentaryVisible = false;
            Commentary.Animator.SetTrigger("Out");
        }
    }

    public void PlayEventIn() {
        PlayCommentaryOut();
        Event.Animator.SetTrigger("In");
    }

    /// <summary>
    /// If layer 0 is in the Event In state and its clip has played through (normalized time 1 or
    /// more), Out Now is triggered instead of Out.
    /// </summary>
    public void PlayEventOut() {

        AnimatorStateInfo state = Event.Animator.GetCurrentAnimatorStateInfo(0);
        string trigger = "Out";
        if (state.IsName("Event In") && state.normalizedTime >= 1) {
            trigger = "Out Now";
        }
        Event.Animator.SetTrigger(trigger);
    }

    /// <summary>
    /// Commentary returns only while the Event animator's In bool is false.
    /// </summary>
    public void OnEventOut() {
        if (!Event.Animator.GetBool("In")) {
            PlayCommentaryIn();
        }
    }
}
