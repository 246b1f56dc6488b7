/*
 * Polls a match server for battle status and drives the local match from the replies. Update
 * starts a sync at most every MinSyncTime seconds, and only while webRequestQueue is idle. Each
 * sync URL carries the newest event index, one queued emoji and the latest viewable action.
 * SyncRequestSuccess raises chat and interest events and refetches events when the remote change
 * count rises; otherwise it moves the match through pre-match, play, pauses, finish or
 * disconnection. Local tactic changes, event fetches and the ready-up post share webRequestQueue,
 * so ReadingUp can wait for it to drain before posting readiness.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using UnityEngine;
using UnityEngine.Networking;

public class MatchServerConnection : ManualSingleton<MatchServerConnection>
{
    /// <summary>
    /// Looked up lazily from the same GameObject by the Globals property.
    /// </summary>
    private MatchGlobals globals;
    private MatchEvents events;

    /// <summary>
    /// Filled from each events reply; index 0 is the local team and index 1 the remote team, as
    /// read by GetDeltas.
    /// </summary>
    private TacticsChangeSummary[] teamTacticalChangeSummary;
    /// <summary>
    /// Set when a change is made before BATTLE_IN_PLAY; ReadingUp force-posts those changes before
    /// sending readiness.
    /// </summary>
    private bool prebattleChangesMade;
    /// <summary>
    /// Set once by ReadyUp and never cleared here; it also stops the pre-match screen from being
    /// shown again.
    /// </summary>
    private bool isReady;

    private bool opponentDisconnected;
    /// <summary>
    /// previousBattleStatus is only updated in the non-counter branch of SyncRequestSuccess, after
    /// the switch, so the early returns in PRE_BATTLE leave it unchanged.
    /// </summary>
    private BattleSyncNotice.BATTLE_STATUS currentBattleStatus;
    private BattleSyncNotice.BATTLE_STATUS previousBattleStatus;
    /// <summary>
    /// The server counter covers both sides' changes; localBattleChanges counts this client's
    /// successful posts, and remoteBattleChanges is the highest difference seen so far.
    /// </summary>
    private int totalBattleChanges;
    private int localBattleChanges;
    private int remoteBattleChanges;

    private BattleSyncNotice.VIEWABLE_ACTION recentAction;

    /// <summary>
    /// Non-null while a disconnect countdown is considered running; a successful sync clears it so
    /// a later failure can start a new one.
    /// </summary>
    private Coroutine disconnectCountdown;

    public event Action<int> OnCountdownUpdated;

    public event Action OnRemoteBattleChangeOccurred;

    public event Action OnPlayerReady;

    public event Action<BattleSyncNotice.VIEWABLE_ACTION> OnOpponentInterest;

    public event Action<BattleSyncNotice.MESSAGE_CHAT> OnSentEmoji;

    public event Action<BattleSyncNotice.MESSAGE_CHAT> OnReceivedEmoji;

    /// <summary>
    /// Raised with the reason once an events reply has been applied (the integration tests wait on it).
    /// </summary>
    public event Action<EventRequestReason> OnRequestEventsSuccess;

    private const float MinSyncTime = 2.0f; // prevent mass sync requests

    private MatchGlobals Globals
    {
        get
        {
            if (globals == null)
            {
                globals = this.GetComponent<MatchGlobals>();
            }
            return globals;
        }
    }

    private MatchEvents Events
    {
        get
        {
            // The this != null check uses Unity's destroyed-object comparison, so a destroyed
            // component returns the cached value (possibly null) instead of calling GetComponent.
            if (events == null && this != null)
            {
                events = this.GetComponent<MatchEvents>();
            }
            return events;
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        // Entering a waiting scene drops every subscriber of these two events.
        if (Scenes.IsWaiting(level))
        {
            OnCountdownUpdated = null;
            OnRemoteBattleChangeOccurred = null;
        }

        // Syncs at once on each scene load, without waiting for the Update timer.
        BeginSyncRequest();
    }

    /// <summary>
    /// Highest event index this client has asked the server for; sent with each sync and passed
    /// back as the reply's param.
    /// </summary>
    int newestEventListIndex;
    public int ServerMasterEventPos { get { return serverEventListIndex; } }
    /// <summary>
    /// masterEventPos from the latest sync reply.
    /// </summary>
    int serverEventListIndex;
    bool isDisconnected;
    public List<float> HomePressureBarValues { get { return homePressureBarValues; } }
    List<float> homePressureBarValues = new List<float>();

    private void Update()
    {
        // lastSyncRequestStartTime starts at float.MinValue, so the first Update that reaches here
        // syncs immediately.
        if (Time.realtimeSinceStartup - lastSyncRequestStartTime > MinSyncTime
            && webRequestQueue.IsIdle)
        {
            BeginSyncRequest();
        }
    }

    private readonly WebRequestQueue webRequestQueue = new WebRequestQueue();

    private void TrySyncRequest()
    {
        lastSyncRequestStartTime = Time.realtimeSinceStartup;
        // The index is passed as the callback param so the reply can be matched to the index it
        // was requested for.
        webRequestQueue.Enqueue(lastSyncURL, SyncRequestSuccess, newestEventListIndex, SyncRequestFailure);
    }

    /// <summary>
    /// Emojis wait here and go out one per sync request.
    /// </summary>
    private readonly Queue<privivan.gameLobbyLib.BattleSyncNotice.MESSAGE_CHAT> messageQueue 
        = new Queue<privivan.gameLobbyLib.BattleSyncNotice.MESSAGE_CHAT>();

    public void BeginSyncRequest()
    {
        BeginSyncRequest(newestEventListIndex);
    }

    public void BeginSyncRequest(int eventListIndex)
    {
        if (this == null)
        {
            return;
        }

        if (Globals == null)
        {
            return;
        }

        if (Globals.SetupState == MatchGlobals.SetupStates.NotStarted)
        {
            return;
        }

        // Advancing to a later event pauses playback until a sync reply allows the match to
        // resume.
        if (eventListIndex > newestEventListIndex)
        {
            Events.PauseMatch(BattleSyncNotice.BATTLE_STATUS.BATTLE_IN_PLAY);
        }

        this.newestEventListIndex = eventListIndex;
        // Dequeues at most one emoji per request; later emojis ride on later syncs.
        this.lastSyncURL = Globals.GetSyncRequestURL(eventListIndex,
            (messageQueue.Count > 0) ? messageQueue.Dequeue() : BattleSyncNotice.MESSAGE_CHAT.NONE, recentAction);

        // Don't send if multiple times within a single round.
        recentAction = BattleSyncNotice.VIEWABLE_ACTION.NONE;

        TrySyncRequest();
    }

    private string lastSyncURL = string.Empty;
    private float lastSyncRequestStartTime = float.MinValue;
    private string lastLogText = string.Empty;
    private StringBuilder logText = new StringBuilder();

    private void SyncRequestSuccess(UnityWebRequest www, object param)
    {
        if (this == null)
        {
            return;
        }

        // Clearing isDisconnected makes the running countdown coroutine exit after its current
        // one-second wait.
        if (disconnectCountdown != null)
        {
            isDisconnected = false;
            disconnectCountdown = null;
        }

        logText.Length = 0;

        // A malformed body throws here, before any state changes.
        BattleSyncNotice syncNotice = JsonManager.Deserialize<BattleSyncNotice>(www.downloadHandler.text);
        logText.Append(syncNotice.battleStatus.ToString());
        logText.Append(" ");
        currentBattleStatus = syncNotice.battleStatus;
        serverEventListIndex = syncNotice.masterEventPos;

        if (OnReceivedEmoji != null
            && syncNotice.theChatMessage != BattleSyncNotice.MESSAGE_CHAT.NONE)
        {
            OnReceivedEmoji(syncNotice.theChatMessage);
        }

        if (OnOpponentInterest != null
            && syncNotice.opponentActions != BattleSyncNotice.VIEWABLE_ACTION.NONE)
        {
            OnOpponentInterest(syncNotice.opponentActions);
        }

        // A change is only treated as new when the server counter grows during play; example:
        // counter 5, total 4, local 3 gives change 2, and if remoteBattleChanges was 1 the remote
        // change fires and events are refetched.
        if (syncNotice.battleStatus == BattleSyncNotice.BATTLE_STATUS.BATTLE_IN_PLAY
            && syncNotice.battleChangesCounter > totalBattleChanges)
        {
            logText.Append(" syncNotice.battleChangesCounter=");
            logText.Append(syncNotice.battleChangesCounter.ToString());
            logText.Append(" totalBattleChanges=");
            logText.Append(totalBattleChanges.ToString());

            totalBattleChanges = syncNotice.battleChangesCounter;

            int change = totalBattleChanges - localBattleChanges;

            if (change > remoteBattleChanges)
            {
                remoteBattleChanges = change;

                if (OnRemoteBattleChangeOccurred != null)
                {
                    OnRemoteBattleChangeOccurred();
                }

                RequestEvents(EventRequestReason.RemoteBattleChange);
                Globals.RefreshSetup();
            }
        }
        else
        {
            // The reconnect wait is added on a connection-issue status and removed on every other
            // status outside the counter branch.
            if (syncNotice.battleStatus == BattleSyncNotice.BATTLE_STATUS.HOST_CONNECTION_ISSUE
                || syncNotice.battleStatus == BattleSyncNotice.BATTLE_STATUS.CHALLENGER_CONNECTION_ISSUE)
            {
                WaitingManager.Instance.Add(WaitingFor.WAITING_FOR_OPPONENT_TO_RECONNECT);
            }
            else
            {
                WaitingManager.Instance.Remove(WaitingFor.WAITING_FOR_OPPONENT_TO_RECONNECT);
            }

            switch (syncNotice.battleStatus)
            {
                case BattleSyncNotice.BATTLE_STATUS.PRE_BATTLE_CHALLENGER_READY:
                case BattleSyncNotice.BATTLE_STATUS.PRE_BATTLE_HOST_READY:
                    // Raised only when the ready status differs from the previous one, so repeated
                    // syncs with the same status do not re-raise it.
                    if (previousBattleStatus != syncNotice.battleStatus
                        && OnPlayerReady != null)
                    {
                        OnPlayerReady();
                    }
                    // Ready statuses then run the normal PRE_BATTLE handling.
                    goto case BattleSyncNotice.BATTLE_STATUS.PRE_BATTLE;
                case BattleSyncNotice.BATTLE_STATUS.WAITING_FOR_A_CHALLENGER:
                    {
                        WaitingManager.Instance.Add(WaitingFor.WAITING_FOR_OPPONENT_TO_CONNECT);
                    }
                    break;
                case BattleSyncNotice.BATTLE_STATUS.PRE_BATTLE:
                    {
                        // The first PRE_BATTLE reply starts pre-match and returns, skipping the
                        // log and the previousBattleStatus update.
                        if (Events.State == MatchEvents.States.NotStarted)
                        {
                            WaitingManager.Instance.Remove(WaitingFor.JOINING_MATCH);
                            Events.BeginPreMatch();
                            MatchMakingUI.BeginPreMatch();
                            return;
                        }

                        if (!SceneNavigation.Exists || !(SceneNavigation.Instance is PreMatchNavigation))
                        {
                            return;
                        }

                        // Shows the pre-match screen after pending waits unless this client is
                        // already ready or it has already started.
                        if (!isReady && !((PreMatchNavigation)SceneNavigation.Instance).IsPrematchHasStarted())
                        {
                            WaitingManager.Instance.Then(((PreMatchNavigation)SceneNavigation.Instance).ShowPreMatch);
                        }

                        // Leaving WAITING_FOR_A_CHALLENGER means an opponent joined, so the setup
                        // is refreshed.
                        if (previousBattleStatus == BattleSyncNotice.BATTLE_STATUS.WAITING_FOR_A_CHALLENGER)
                        {
                            WaitingManager.Instance.Remove(WaitingFor.WAITING_FOR_OPPONENT_TO_CONNECT);
                            Globals.RefreshSetup();
                        }

                        if (PreMatchWagerController.Exists)
                        {
                            PreMatchWagerController.Instance.SetWagerStatus(syncNotice.wagerStatus);
                        }

                        if (OnCountdownUpdated != null)
                        {
                            OnCountdownUpdated(syncNotice.countDown);
                        }
                        break;
                    }
                case BattleSyncNotice.BATTLE_STATUS.BATTLE_IN_PLAY:
                // Any status without its own case, including BATTLE_IN_PLAY when the change
                // counter did not grow, lands here.
                default:
                    {
                        // The first in-play reply while still in pre-match readies this client up
                        // and starts the match.
                        if (Events.State == MatchEvents.States.PreMatch)
                        {
                            ReadyUp();
                            Events.BeginMatch();
                        }

                        int syncProgressPosition = (int)param;

                        logText.Append(" pos=");
                        logText.Append(param.ToString());
                        logText.Append(" newestEventListIndex=");
                        logText.Append(newestEventListIndex.ToString());
                        logText.Append(" syncNotice.proceedToNextEvent=");
                        logText.Append(syncNotice.proceedToNextEvent.ToString());

                        // Resumes when the server is ahead, or when the reply is for the current
                        // index and says to proceed; example: newest 6, server 6, param 6 and
                        // proceed true resumes, while a stale reply with param 5 does not.
                        if (newestEventListIndex < serverEventListIndex
                            || syncProgressPosition == newestEventListIndex && syncNotice.proceedToNextEvent)
                        {
                            // update if we are on the last known one, or more importantly proceedToNextEvent is true
                            Events.ResumeMatch();
                        }
                    }
                    break;

                case BattleSyncNotice.BATTLE_STATUS.BATTLE_FINISHED:
                    {
                        int syncProgressPosition = (int)param;
                        logText.Append(" pos=");
                        logText.Append(param.ToString());

                        if (!syncNotice.proceedToNextEvent)
                        {
                            Debug.LogError("BATTLE_FINISHED but !syncNotice.proceedToNextEvent");
                        }

                        if (syncProgressPosition != newestEventListIndex)
                        {
                            Debug.LogError("BATTLE_FINISHED but syncProgressPosition != newestEventListIndex");
                        }

                        // Finishing still resumes first so playback is not left paused.
                        Events.ResumeMatch();
                        Events.FinishMatch();
                    }
                    break;

                case BattleSyncNotice.BATTLE_STATUS.DETERMINING_WHO_GOES_THIRD:
                case BattleSyncNotice.BATTLE_STATUS.PENALTY_SHOOTOUT_PAUSE:
                case BattleSyncNotice.BATTLE_STATUS.PENALTY_NEXT:
                    Events.PauseMatch(syncNotice.battleStatus);

                    if (OnCountdownUpdated != null)
                    {
                        OnCountdownUpdated(syncNotice.countDown);
                    }
                    break;

                case BattleSyncNotice.BATTLE_STATUS.HOST_CONNECTION_ISSUE:
                case BattleSyncNotice.BATTLE_STATUS.CHALLENGER_CONNECTION_ISSUE:
                    // The NeverDisconnect setting suppresses the countdown display.
                    if (!ConfigSettings.Instance.Data.NeverDisconnect && OnCountdownUpdated != null)
                    {
                        OnCountdownUpdated(syncNotice.countDown);
                    }

                    break;


                case BattleSyncNotice.BATTLE_STATUS.TERMINATED_HOST_DISCONNECTED:
                case BattleSyncNotice.BATTLE_STATUS.TERMINATED_CHALLENGER_DISCONNECTED:
                    // Handled once per status change, and not at all when NeverDisconnect is set.
                    if (previousBattleStatus != syncNotice.battleStatus
                        && !ConfigSettings.Instance.Data.NeverDisconnect)
                    {
                        WaitingManager.Instance.Remove(WaitingFor.WAITING_FOR_OPPONENT_TO_CONNECT);
                        WaitingManager.Instance.Remove(WaitingFor.WAITING_FOR_OPPONENT_TO_RECONNECT);
                        WaitingManager.Instance.Remove(WaitingFor.WAITING_FOR_YOU_TO_RECONNECT);

                        opponentDisconnected = true;

                        switch (Events.State)
                        {
                            case MatchEvents.States.NotStarted:
                            case MatchEvents.States.PreMatch:
                                // Before the match starts, the lobby loads when the dialog is
                                // hidden; once running, the match is finished instead.
                                DismissableDialog.Instance.OnHide += () => GameNavigation.Instance.LoadLobby();
                                DismissableDialog.Instance.Show(Language.Get("TITLE_OPPONENT_DISCONNECTED"),
                                    Language.Get("BODY_OPPONENT_DISCONNECTED"),
                                    DialogDisplayStyles.Default);
                                break;

                            default:
                                Events.FinishMatch();
                                break;
                        }
                    }
                    break;

                case BattleSyncNotice.BATTLE_STATUS.CHALLENGER_FAILED_TO_JOIN:
                    WaitingManager.Instance.Remove(WaitingFor.WAITING_FOR_OPPONENT_TO_CONNECT);
                    MatchMaking.Instance.Clear();
                    GameNavigation.Instance.LoadLobby();
                    break;
            }
            previousBattleStatus = syncNotice.battleStatus;
        }
        string logtext = logText.ToString();
        // Logs only when the text differs from the last log, so identical syncs every two seconds
        // are not repeated.
        if (logtext.CompareTo(lastLogText) != 0)
        {
            Debug.LogError(logtext);
            lastLogText = logtext;
        }
    }

    /// <summary>
    /// Cleared by the post's callbacks or by the pre-battle branch of PostBattleChanges;
    /// PostBattleChangesASync waits on it.
    /// </summary>
    bool postingBattleChange;

    /// <summary>
    /// Yields each frame until the post's success or failure callback clears the flag. Before
    /// BATTLE_IN_PLAY the flag is cleared at once, so it ends on the first frame.
    /// </summary>
    public IEnumerator PostBattleChangesASync(bool forcePost = false, WebRequestHandler.WebRequestCallback failureCallback = null)
    {
        postingBattleChange = true;
        PostBattleChanges(forcePost, failureCallback);
        while (postingBattleChange)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    public void PostBattleChanges(bool forcePost = false, WebRequestHandler.WebRequestCallback failureCallback = null)
    {
        // Relies on enum order: statuses below BATTLE_IN_PLAY count as pre-battle. Changes there are
        // only flagged so ReadyUp can post them with forcePost.
        if (previousBattleStatus < BattleSyncNotice.BATTLE_STATUS.BATTLE_IN_PLAY)
        {
            postingBattleChange = false;
            prebattleChangesMade = true;
            if (!forcePost)
            {
                return;
            }
        }

        // The success path replies with LocalBattleChange, so RequestEventsSuccess counts the post
        // in localBattleChanges and it is not mistaken for a remote change.
        webRequestQueue.Enqueue(Globals.GetBattleSetupChangeURL(), Globals.GetBattleChangesForm(),
            (rWww, param) =>
            {
                postingBattleChange = false;
                RequestEventsSuccess(rWww, param);
            },
            EventRequestReason.LocalBattleChange,
            (rWww, param) =>
            {
                postingBattleChange = false;
                if (failureCallback != null)
                {
                    failureCallback(rWww, param);
                }
            }
        );
    }
 
    /// <summary>
    /// OnSentEmoji fires right away, before the emoji has been sent on a sync.
    /// </summary>
    public void SendEmoji(privivan.gameLobbyLib.BattleSyncNotice.MESSAGE_CHAT item)
    {
        messageQueue.Enqueue(item);
        if (OnSentEmoji != null)
        {
            OnSentEmoji(item);
        }
    }

    /// <summary>
    /// Only the latest action between syncs is kept; BeginSyncRequest sends it once and resets it.
    /// </summary>
    public void SendInterest(privivan.gameLobbyLib.BattleSyncNotice.VIEWABLE_ACTION item)
    {
        recentAction = item;
    }

    /// <summary>
    /// The predict and claim methods go through WebRequestHandler rather than webRequestQueue.
    /// </summary>
    public void PredictEventsRequest()
    {
        WebRequestHandler.Instance.PredictRequest(Globals.GetBattleEventsURL(), EventRequestReason.Setup);
    }

    public void ClaimEventsRequest(EventRequestReason reason)
    {
        WebRequestHandler.Instance.ClaimPredictedRequest(Globals.GetBattleEventsURL(),
                                                         RequestEventsSuccess, reason, null);
    }

    public void RequestEvents(EventRequestReason reason)
    {
        webRequestQueue.Enqueue(Globals.GetBattleEventsURL(), RequestEventsSuccess, reason, null);
    }

    public enum EventRequestReason
    {
        Setup,
        RemoteBattleChange,
        LocalBattleChange
    }

    /// <summary>
    /// Reused across replies; DeserializeOverwrite reads each new body into it.
    /// </summary>
    private ReturnData requestEventsReturnData = new ReturnData();

    private void RequestEventsSuccess(UnityWebRequest www, object param)
    {
        if (param != null)
        {
            switch ((EventRequestReason)param)
            {
                // Counted before the null checks, so a local post still increases the local count
                // if the components are gone.
                case EventRequestReason.LocalBattleChange:
                    localBattleChanges++;
                    break;
            }
        }

        if (Events == null)
        {
            return;
        }

        if (Globals == null)
        {
            return;
        }

        if (requestEventsReturnData == null)
        {
            Debug.LogError("Pre requestEventsReturnData is Null");
        }

        try
        {
            requestEventsReturnData = JsonManager.DeserializeOverwrite<ReturnData>(www.downloadHandler.text, requestEventsReturnData, true);

            // An empty event list is not forwarded to Events.
            if (Events && requestEventsReturnData.matchEventData.Count != 0)
            {
                Events.UpdateEvents(requestEventsReturnData.matchEventData);
            }

            // Both values are replaced wholesale by each reply.
            homePressureBarValues = requestEventsReturnData.homePressureBarValues;

            teamTacticalChangeSummary = requestEventsReturnData.teamTacticalChangeSummary;

            // Only raised when a reason was given with the request.
            if (OnRequestEventsSuccess != null && param != null)
            {
                OnRequestEventsSuccess((EventRequestReason)param);
            }
        }
        catch (Exception)
        {
            // Parsing or applying errors are logged with the body and URL, and
            // OnRequestEventsSuccess is not raised.
            if (requestEventsReturnData == null)
            {
                Debug.LogError("requestEventsReturnData is Null");
            }
            Debug.LogError("JSON: '" + www.downloadHandler.text + "' \n" + www.url);
        }
    }

    /// <summary>
    /// Returns null before the first events reply, for a missing team entry, and for substitutions
    /// and player swaps; newChoice indexes the impact array of the chosen tactic type.
    /// </summary>
    public TacticsChangeValues GetDeltas(bool remote, TeamTacticQueue.Types type, int newChoice)
    {
        if (teamTacticalChangeSummary == null)
        {
            return null;
        }

        TacticsChangeSummary choice = teamTacticalChangeSummary[remote ? 1 : 0];

        if (choice != null)
        {
            switch (type)
            {
                case TeamTacticQueue.Types.Aggression:
                    return choice.aggressionImpact[newChoice];
                case TeamTacticQueue.Types.CounterAttack:
                    return choice.counterAttackImpact[newChoice];
                case TeamTacticQueue.Types.Formation:
                    return choice.formationImpact[newChoice];
                case TeamTacticQueue.Types.Mentality:
                    return choice.mentalityImpact[newChoice];
                case TeamTacticQueue.Types.Offside:
                    return choice.offsideImpact[newChoice];
                case TeamTacticQueue.Types.PlayFocus:
                    return choice.playFocusImpact[newChoice];
                case TeamTacticQueue.Types.PlayStyle:
                    return choice.playStyleImpact[newChoice];
                case TeamTacticQueue.Types.Substitution:
                case TeamTacticQueue.Types.PlayerSwap:
                    return null;
            }
        }
        return null;
    }

    public void RequestOutcomeRequest()
    {
        webRequestQueue.Enqueue(Globals.GetBattleOutcomeURL(), RequestOutcomeSuccess, null, null);
    }

    public void PredictOutcomeRequest()
    {
        WebRequestHandler.Instance.PredictRequest(Globals.GetBattleOutcomeURL(), null);
    }

    /// <summary>
    /// Returns the coroutine from the handler so callers can yield on the outcome.
    /// </summary>
    public Coroutine ClaimOutcomeRequest()
    {
        return WebRequestHandler.Instance.ClaimPredictedRequest(Globals.GetBattleOutcomeURL(), RequestOutcomeSuccess, null, null);
    }

    private void RequestOutcomeSuccess(UnityWebRequest www, object param)
    {
        if (Events == null)
        {
            return;
        }

        if (Globals == null)
        {
            return;
        }

        // The parsed outcome goes straight to Events.UpdateResults.
        MatchOutcome matchOutcome = JsonManager.Deserialize<MatchOutcome>(www.downloadHandler.text);
        Events.UpdateResults(matchOutcome);
    }

    public bool IsLocalUserReady
    {
        get
        {
            return isReady;
        }
    }

    public bool OpponentDisconnected
    {
        get
        {
            return opponentDisconnected;
        }
    }

    public BattleSyncNotice.BATTLE_STATUS BattleStatus
    {
        get
        {
            return currentBattleStatus;
        }
    }

    /// <summary>
    /// Returns the running countdown if one exists instead of starting another.
    /// </summary>
    private Coroutine BeginDisconnectCountdown()
    {
        if (disconnectCountdown == null)
        {
            isDisconnected = true;
            disconnectCountdown = StartCoroutine(DisconnectCountdownCoroutine());

            // The reconnect wait lasts as long as the countdown coroutine.
            WaitingManager.Instance.AddWhile(WaitingFor.WAITING_FOR_YOU_TO_RECONNECT, disconnectCountdown);
        }
        return disconnectCountdown;
    }

    private IEnumerator DisconnectCountdownCoroutine()
    {
        // Eleven passes of a sync retry followed by one second; with no success in that time the
        // lobby loads.
        for (int i = 10; i >= 0; --i)
        {
            // Resends the last built sync URL rather than building a new one.
            TrySyncRequest();

            yield return new WaitForSeconds(1.0f);

            if (!isDisconnected)
            {
                yield break;
            }
        }

        GameNavigation.Instance.LoadLobby();
    }

    private void SyncRequestFailure(UnityWebRequest www, object param)
    {
        ErrorMessage failure = null;

        if (!String.IsNullOrEmpty(www.downloadHandler.text))
        {
            try
            {
                failure = JsonManager.Deserialize<ErrorMessage>(www.downloadHandler.text);
            }
            catch (Exception)
            { }
        }

        // A 409 status in the error body does not start the countdown; an empty or unparseable
        // body does.
        if (failure == null || (failure.status != 409 && this))
        {
            BeginDisconnectCountdown();
        }

        // Pushes the next Update sync back by MinSyncTime after a failure.
        lastSyncRequestStartTime = Time.realtimeSinceStartup;
    }

    public void ReadyUp(WebRequestHandler.WebRequestCallback successCallback = null)
    {
        // Repeated calls do nothing, so ReadingUp runs at most once.
        if (isReady)
        {
            return;
        }
        isReady = true;
        StartCoroutine(ReadingUp(successCallback));
    }

    private IEnumerator ReadingUp(WebRequestHandler.WebRequestCallback successCallback)
    {
        // pop battle changes first

        if (prebattleChangesMade)
        {
            // forcePost makes PostBattleChanges send even though the status is still before
            // BATTLE_IN_PLAY.
            PostBattleChanges(true);
        }

        // Waits for the queue to drain so readiness is posted after any pending change.
        while (!webRequestQueue.IsIdle)
        {
            yield return null;
        }



        webRequestQueue.Enqueue(Globals.GetRequestResumeURL(), successCallback);
    }

    /// <summary>
    /// Only the status field is read from an error body.
    /// </summary>
    private class ErrorMessage
    {
        public int status;
    }
}
