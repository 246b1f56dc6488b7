/*
 * Plays back a match from server-supplied event lists. UpdateEvents stores a DripReleaseEvents
 * enumerator, which walks each EventList in turn: it advances the visible match clock to the
 * entry's time, plays triggers, commentary and penalty kicks through the public events, then asks
 * the connection to sync and waits before the next entry. Two pausers gate that coroutine.
 * serverSync is paused by BeginMatch and PauseMatch and resumed by ResumeMatch, and
 * commentaryPauser holds playback while locks from PauseCommentary are out. Update moves
 * CurrentSecond forward each frame at SecondsTimeScale. The match enters PostMatch once
 * FinishMatch has run and either commentary has ended or the opponent has disconnected, and
 * UpdateResults then stores the outcome and records analytics checkpoints.
 */
using UnityEngine;
using System.Collections.Generic;
using privivan.MatchSupport;
using privivan.gameLobbyLib;
using System.Linq;
using System.Collections;
using System;

/// <summary>
/// Globals and Connection are found with GetComponent, so MatchGlobals and MatchServerConnection
/// must sit on this same GameObject.
/// </summary>
public class MatchEvents : ManualSingleton<MatchEvents>
{
    /// <summary>
    /// Raised with an entry's team, player and filter stats after that entry has played, and for
    /// each entry skipped while fast-forwarding.
    /// </summary>
    public event Action<MatchTeamStatTracker[], EventStats, MatchFilterStatTracker[]> OnStatsReceived;
    /// <summary>
    /// Raised by HandleTrigger for every trigger except the send-off ones and a repeated Penalties
    /// trigger.
    /// </summary>
    public event Action<ActionEvent, CommentaryText, CommentaryText.AnimationTrigger> OnAnimationTrigger;
    /// <summary>
    /// An argument pair of (null, null) tells listeners to clear the display; this is sent at the
    /// start of each entry and when a waiting dialog starts or ends. (null, text) carries no-action
    /// filler.
    /// </summary>
    public event Action<ActionEvent, CommentaryText> OnCommentary;
    public event Action<ActionEvent> OnActionEvent;
    public event Action<List<int>, List<int>> OnPenaltyTakersReceived;
    public event Action OnPenaltyShootoutStarted;
    public event Action<ActionEventShootout, PenaltyShootoutAction, ActionEvent> OnPenaltyShootOutActionStarted;
    public event Action<ActionEventShootout, PenaltyShootoutAction> OnPenaltyShootOutActionEnded;
    /// <summary>
    /// Receives a duration constant from MatchSettings whenever a score banner or a period break
    /// stops the clock.
    /// </summary>
    public event Action<float> OnPauseTimeEvent;
    public event Action OnOutcomeReceived;
    /// <summary>
    /// SecondsTimeScale used while skipping between minutes; the coroutine waits (60 -
    /// CurrentSecond) / 300 seconds per minute, so a whole minute passes in 0.2 seconds.
    /// </summary>
    public const float fastSpeed = 300;
    /// <summary>
    /// Declaration order matters: BeginMatch and UpdateEvents compare states with &gt; and &lt;.
    /// </summary>
    public enum States
	{
		NotStarted,
		PreMatch,
		FirstHalf,
		HalfTime,
		SecondHalf,
		FullTimeExtraTime,
		Penalities,
		PostMatch,
	}

	States state = States.NotStarted;
	/// <summary>
	/// ServerFinished and CommentaryFinished are the two flags TryGoToPostMatch checks; the
	/// commentary flag may be bypassed when the opponent disconnects.
	/// </summary>
	bool ServerFinished;
	bool CommentaryFinished;
	float matchStartTime;
	/// <summary>
	/// BeginMatch signals a pause here before any entry plays, so the first entry waits until
	/// ResumeMatch.
	/// </summary>
	CoroutinePauser serverSync = new CoroutinePauser(true, true);
	/// <summary>
	/// Playback waits at each WaitForResumeSignal on this pauser until the locks handed out by
	/// PauseCommentary are released.
	/// </summary>
	CoroutineMultiPauser commentaryPauser = new CoroutineMultiPauser();

	MatchGlobals globals;
	/// <summary>
	/// Cached on first use so GetComponent runs once.
	/// </summary>
	private MatchGlobals Globals
	{
		get
		{
			if (globals == null)
			{
				globals = GetComponent<MatchGlobals>();
			}
			return globals;
		}
	}

	MatchServerConnection connection;
	private MatchServerConnection Connection
	{
		get
		{
			if (connection == null)
			{
				connection = GetComponent<MatchServerConnection>();
			}
			return connection;
		}
	}

	public MatchOutcome MatchOutcome { get; private set; }
	public bool OutcomeAvailable { get { return MatchOutcome != null; } }
	public bool EventsReceived { get { return eventsCoroutine != null; } }
	Coroutine eventsCoroutine;

	public States State { get { return state; } }

	/// <summary>
	/// A value of -1 means the count has not been fetched yet; NoActionCommentaryCount loads it on
	/// first read.
	/// </summary>
	int noActionCommentaryCount = -1;
	/// <summary>
	/// A value of -1 means no cap. While these are set, Update stops CurrentSecond at
	/// MaxTimeAdvanceSecond once CurrentMinute reaches MaxTimeAdvanceMinute, so the fast clock does
	/// not pass the entry's second.
	/// </summary>
	int MaxTimeAdvanceMinute = -1;
	int MaxTimeAdvanceSecond = -1;
	/// <summary>
	/// This flag is set by score-banner triggers and cleared at the start of each drip run; LogTime
	/// prints only while it is set.
	/// </summary>
	bool log;
	public int CurrentMinute { get; private set; }
	public float CurrentSecond { get; private set; }
	public int CurrentInjuryTime { get; private set; }

	private int NoActionCommentaryCount
	{
		get
		{
			if(noActionCommentaryCount < 0)
			{
				noActionCommentaryCount = MatchCommentaryUtility.GetStringCount(NoActionCommentary);
			}
			return noActionCommentaryCount;
		}
	}

	CommentaryText noActionCommentary;
	/// <summary>
	/// One shared instance is reused for all filler lines. Only its id changes before each showing,
	/// so every listener receives the same object.
	/// </summary>
	private CommentaryText NoActionCommentary
	{
		get
		{
			if(noActionCommentary == null)
			{
				noActionCommentary = new CommentaryText();
				noActionCommentary.category = "Summary";
				noActionCommentary.subcategory = "NoAction";
				noActionCommentary.outcome = "Waiting";
				noActionCommentary.id = "0";
			}
			return noActionCommentary;
		}
	}

	/// <summary>
	/// Non-null while a waiting dialog is holding commentary; it guards OnWaitChanged and
	/// OnWaitFinished so each takes effect only once per dialog.
	/// </summary>
	CoroutineMultiPauser.Lock waitingDialogLock;
	/// <summary>
	/// Holds the clock speed from before the waiting dialog, and OnWaitFinished restores it.
	/// </summary>
	float secondsTimeScaleCopy;
	const float LastCommentaryDisplayTime = 2.5f;

	/// <summary>
	/// On the waiting scene, every event subscriber is dropped so handlers from objects of the
	/// previous scene are not called. On other scenes the action depends on state. FirstHalf means
	/// BeginMatch has just loaded the match scene, so the code hooks the waiting dialog and claims
	/// events. PostMatch stops playback and claims the outcome.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		if(Scenes.IsWaiting(level))
		{
			OnStatsReceived = null;
			OnAnimationTrigger = null;
			OnCommentary = null;
			OnActionEvent = null;
			OnPauseTimeEvent = null;
			OnOutcomeReceived = null;
			OnPenaltyTakersReceived = null;
			OnPenaltyShootoutStarted = null;
			OnPenaltyShootOutActionStarted = null;
			OnPenaltyShootOutActionEnded = null;
		}
		else
		{
			switch (state)
			{
			case States.PreMatch:
				break;

			case States.FirstHalf:

				// Subscription is deferred through WaitingManager.Then rather than made at once.
				AutoSingleton<WaitingManager>.Instance.Then(() => 
				{
					AutoSingleton<WaitingManager>.Instance.OnWaitChanged += OnWaitChanged;
					AutoSingleton<WaitingManager>.Instance.OnWaitFinished += OnWaitFinished;
				});


				Connection.ClaimEventsRequest(MatchServerConnection.EventRequestReason.Setup);
				break;

			case States.PostMatch:
				StopCoroutine(eventsCoroutine);
				ManualSingleton<LocalTeamLoader>.Instance.Team.RefreshUserPlayers();
				Connection.ClaimOutcomeRequest();
				break;
			}
		}
	}

	/// <summary>
	/// Only the first message of a dialog takes a lock and freezes the clock. Later messages change
	/// nothing, so the saved speed is never overwritten with 0.
	/// </summary>
	void OnWaitChanged(string message)
	{
		if(waitingDialogLock == null)
		{
			waitingDialogLock = PauseCommentary();
			secondsTimeScaleCopy = SecondsTimeScale;
			SecondsTimeScale = 0;
			if(OnCommentary != null)
			{
				OnCommentary(null, null);
			}
		}
	}

	/// <summary>
	/// Clears the display, restores the saved speed and releases the lock. When no lock is held, a
	/// repeated finish does nothing.
	/// </summary>
	void OnWaitFinished()
	{
		if(waitingDialogLock != null)
		{
			if(OnCommentary != null)
			{
				OnCommentary(null, null);
			}
			SecondsTimeScale = secondsTimeScaleCopy;
			waitingDialogLock.Release();
			waitingDialogLock = null;
		}
	}

	/// <summary>
	/// Records the minute reached when the app quits, and the same checkpoint is recorded when the
	/// app is backgrounded.
	/// </summary>
	void OnApplicationQuit()
	{
		Checkpoint.MatchEngine("MatchEngine_EarlyExit", CurrentMinute.ToString());
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			Checkpoint.MatchEngine("MatchEngine_EarlyExit", CurrentMinute.ToString());
		}
	}

	/// <summary>
	/// Measured against the Time.timeSinceLevelLoad value saved in BeginMatch.
	/// </summary>
	public float GetTimeSinceMatchStart()
	{
		return Time.timeSinceLevelLoad - matchStartTime;
	}

	public void BeginPreMatch()
	{
		state = States.PreMatch;
	}

	/// <summary>
	/// A second call after PreMatch is refused. Otherwise the call enters FirstHalf and pauses
	/// serverSync so the first entry waits for ResumeMatch. It then requests events and loads the
	/// match scene, where OnLevelWasLoaded's FirstHalf branch runs.
	/// </summary>
	public void BeginMatch()
	{
		if (state > States.PreMatch)
		{
			Debug.LogError("Attempted To Start Match Multiple Times");
			return;
		}
		state = States.FirstHalf;
		matchStartTime = Time.timeSinceLevelLoad;
		serverSync.SignalPause();
		Connection.PredictEventsRequest();

    Checkpoint.Match("Played", string.Empty);

    AutoSingleton<GameNavigation>.Instance.LoadMatch(0.333f);
	}

	public void PauseMatch(BattleSyncNotice.BATTLE_STATUS reason)
	{
		// A PENALTY_SHOOTOUT_PAUSE pause is ignored unless the shootout has already begun locally.
		if (reason == BattleSyncNotice.BATTLE_STATUS.PENALTY_SHOOTOUT_PAUSE && state != States.Penalities)
		{
			return;
		}
		serverSync.SignalPause();
	}

	public void ResumeMatch()
	{
		serverSync.SignalResume();
	}

	/// <summary>
	/// The caller owns the returned lock and must Release it, or commentary playback stays held.
	/// </summary>
	public CoroutineMultiPauser.Lock PauseCommentary()
	{
		return commentaryPauser.GetPooledLock();
	}

	/// <summary>
	/// A null list is ignored. A new list always becomes the pending enumerator. It starts directly
	/// only when no run has ever started and the match is between PreMatch and PostMatch; otherwise
	/// the running coroutine hands over to it at its next sync point via TryReceiveNewEvents.
	/// </summary>
	public void UpdateEvents(List<EventList> eventList)
	{
		if (eventList == null)
			return;

		nextDripReleaseEventsEnumerator = DripReleaseEvents(eventList);

		if (eventsCoroutine == null && state > States.PreMatch && state < States.PostMatch)
		{
			eventsCoroutine = StartCoroutine(nextDripReleaseEventsEnumerator);
		}
	}

    /// <summary>
    /// Match seconds per real second fed to Update: 0 stops the clock, 1 is normal speed and
    /// fastSpeed skips ahead.
    /// </summary>
    float SecondsTimeScale;
	/// <summary>
	/// A value of -2 means the countdown-circle handler is not subscribed yet, and -1 means there
	/// is nothing to restore. Any other value is the speed OnPauseTimeEventEnded puts back.
	/// </summary>
	float RestoreTimeScalePostPause = -2;
	int eventStartMinute = 0;
	/// <summary>
	/// Predicted clock time, in seconds, at which the current entry ends; it is -1 between entries.
	/// </summary>
	public float eventFinishTime;
	public float eventStartTime;
	/// <summary>
	/// Index of the next entry to play. It survives across runs so that a replacement list resumes
	/// where the previous run stopped.
	/// </summary>
	int nextEventListIndex;
	IEnumerator nextDripReleaseEventsEnumerator;

	/// <summary>
	/// For example, 125.4 seconds gives minutes 2 and secondsInt round(5.4) = 5, so the result is
	/// "2:05".
	/// </summary>
	string ConvertSecondsToTime(float seconds)
	{
		var minutes = Mathf.FloorToInt(seconds / 60f);
		var secondsInt = Mathf.RoundToInt(seconds - minutes * 60);
		if (secondsInt < 10)
		{
			return minutes + ":0" + secondsInt;
		}
		return minutes + ":" + secondsInt;
	}
    
    /// <summary>
    /// Predicts how long an entry's playback lasts by summing the same parts DripReleaseEvents
    /// plays; waits on the pausers are not counted. For a shootout entry only the pre-commentary
    /// trigger is counted. Example: a HalfTime pre-trigger (4.8333) plus one line with displayTime
    /// 3 and CommentaryTimeScale 1.5 gives 6.8333.
    /// </summary>
    float GetDurationOfEvent(privivan.MatchSupport.EventList eList)
    {
        float length = 0f;

        if (eList.preCommentaryAnimationTrigger != CommentaryText.AnimationTrigger.None)
        {
            length += GetTriggerDuration(eList.matchStatus, null, null, eList.preCommentaryAnimationTrigger);
        }

        if (eList.penaltyShootout)
        {
            //penalty shootout
        }
        else
        {
            length += GetEventsDuration(eList, eList.preCommentaryText);
            length += GetEventsDuration(eList, eList.matchEvents);
            length += GetEventsDuration(eList, eList.postCommentaryText);
        }

        return length;
    }

    IEnumerator DripReleaseEvents(List<EventList> eventList)
	{
		// Cleared first, so TryReceiveNewEvents restarts only when UpdateEvents supplies a newer
		// list during this run.
		nextDripReleaseEventsEnumerator = null;
		// Stats are seeded once from the first entry, and only when playback starts from the
		// beginning and MatchGlobals has no stats yet.
		if(!ManualSingleton<MatchGlobals>.Instance.statsInitialised && eventList.Count > 0 && nextEventListIndex == 0)
		{
			ManualSingleton<MatchGlobals>.Instance.OnStatsReceived(eventList[0].teamStats, eventList[0].playerStats, eventList[0].filterStats);
		}

		// Commentary strings must be loaded before any line is shown.
		if(!MatchCommentaryStrings.Loaded)
		{
			yield return ManualSingleton<MatchCommentaryStrings>.Instance.Load();
		}

		// Wait at least one frame
		yield return new WaitForEndOfFrame();

        log = false;
		int eventListIndex = 0;
		while (eventListIndex < eventList.Count)
		{
			// Before the first entry of each run, the code waits on both pausers; if a newer list
			// arrived meanwhile, playback hands over to it and this run ends.
			if(eventListIndex == 0)
			{
				yield return commentaryPauser.WaitForResumeSignal(this);
				yield return serverSync.WaitForResumeSignal(this);

				if (TryReceiveNewEvents())
				{
					yield break;
				}
			}
            // A replacement list resumes where the previous run stopped instead of replaying
            // earlier entries; one that arrives after the last entry has begun has none left.
            if(eventListIndex < nextEventListIndex)
            {
                eventListIndex = nextEventListIndex;
                continue;
            }
			// Entries the server has already passed are skipped and only their stats are emitted.
			// Example: index 2 with ServerMasterEventPos 5 emits stats for 2, 3 and 4, then plays
			// entry 5.
			while(eventListIndex < Connection.ServerMasterEventPos)
			{
				Debug.LogError("Fast forward past event " + eventListIndex + " going to " + Connection.ServerMasterEventPos);
				var eList = eventList[eventListIndex];
				OnStatsReceived(eList.teamStats, eList.playerStats, eList.filterStats);				
				eventListIndex++;
			}
			var evElist = eventList[eventListIndex];
			Debug.LogError("Process event " + eventListIndex);
			// Reports the entry now starting, then records the next index so that a replacement
			// run resumes after this entry.
			Connection.BeginSyncRequest(eventListIndex);
			eventListIndex++;
            nextEventListIndex = eventListIndex;
			if (OnCommentary != null)
			{
				OnCommentary(null, null);
			}

			if(OnActionEvent != null)
			{
				OnActionEvent(null);
			}

			float duration = GetDurationOfEvent(evElist);

			// Example: minute 23, second 40, injury 0 gives 1420. With a duration of 6.83,
			// CeilToInt adds 7, so eventFinishTime is 1427.
			eventStartTime = evElist.matchMinute * 60 + evElist.matchSecond + evElist.injuryTime;
			eventStartMinute = evElist.matchMinute;
			eventFinishTime = eventStartTime + Mathf.CeilToInt(duration);

			// A shootout freezes the clock at EXTRA_TIME:00 and announces the takers before any
			// kick.
			if (evElist.penaltyShootout)
			{
				SecondsTimeScale = 0;
				CurrentSecond = 0;
				CurrentMinute = MatchSettings.EXTRA_TIME;

				if (OnPenaltyTakersReceived != null)
				{
					OnPenaltyTakersReceived(evElist.actionEventShootout.homeTakers, evElist.actionEventShootout.awayTakers);
				}

				if (OnPenaltyShootoutStarted != null)
				{
					OnPenaltyShootoutStarted();
				}
			}
			else
			{
				// When the entry is in the current minute, the second jumps straight to it and the
				// clock stays stopped. Otherwise the clock runs at fastSpeed one minute per loop,
				// capped at the target second.
				if (CurrentMinute == evElist.matchMinute)
				{
					CurrentSecond = evElist.matchSecond;
					SecondsTimeScale = 0;
				}
				else
				{
					MaxTimeAdvanceMinute = evElist.matchMinute;
					MaxTimeAdvanceSecond = evElist.matchSecond;
					SecondsTimeScale = fastSpeed;
				

					var noCommentaryTime = 0;

					while (CurrentMinute < evElist.matchMinute)
					{
                        // Filler appears once per skip, on the third minute step, so only skips of
                        // three or more minutes show it. Example: going from 10 to 14, the filler
                        // shows while the clock is at 12.
                        if(noCommentaryTime == 2)
                        {
                            NoActionCommentary.id = UnityEngine.Random.Range(0, NoActionCommentaryCount-1).ToString();
                            if (OnCommentary != null)
                            {
                                OnCommentary(null, NoActionCommentary);
                            }
                        }
						yield return new WaitForSeconds((60 - CurrentSecond) / SecondsTimeScale);
						CurrentMinute++;
						CurrentSecond = 0;
						noCommentaryTime++;
						// A commentary pause is honoured between skipped minutes.
						yield return commentaryPauser.WaitForResumeSignal(this);
					}

					// Waits out the last partial minute up to the entry's second, then sets it
					// exactly in case of frame drift.
					yield return new WaitForSeconds((evElist.matchSecond - CurrentSecond) / SecondsTimeScale);
					CurrentSecond = evElist.matchSecond;
				}

				// In the Penalities state the clock stays stopped instead of running at normal
				// speed.
				if (state != States.Penalities)
				{
					SecondsTimeScale = 1;
				}
			}

			// Removes the Update cap, because the clock has reached the entry.
			MaxTimeAdvanceSecond = MaxTimeAdvanceMinute = -1;

			CurrentInjuryTime = evElist.injuryTime;
			ErrorCheck(evElist.matchStatus);
			// The pre-commentary trigger fires before any commentary, and commentary locks taken
			// by listeners are respected before playback goes on.
			if (evElist.preCommentaryAnimationTrigger != CommentaryText.AnimationTrigger.None)
			{
				HandleTrigger(evElist.matchStatus, null, null, evElist.preCommentaryAnimationTrigger);
				yield return commentaryPauser.WaitForResumeSignal(this);
			}

			if (evElist.penaltyShootout)
			{
				// Yielding a started coroutine waits until it has finished, so the parts play
				// strictly in order.
				yield return StartCoroutine(PerformPenaltyShootout(evElist));
			}
			else
			{
				yield return StartCoroutine(PerformEvents(evElist, evElist.preCommentaryText));
				yield return StartCoroutine(PerformEvents(evElist, evElist.matchEvents));
				yield return StartCoroutine(PerformEvents(evElist, evElist.postCommentaryText));
			}

			// The takers come from the list after the current entry, at eventListIndex, which was
			// already advanced past it.
			if(evElist.postCommentaryAnimationTrigger == CommentaryText.AnimationTrigger.Penalties)
			{
				var penaltyEventList = eventList[eventListIndex];
				OnPenaltyTakersReceived(penaltyEventList.actionEventShootout.homeTakers, penaltyEventList.actionEventShootout.awayTakers);
			}

            // The post-commentary trigger fires after all commentary, so a period break shows once
            // the entry has been played.
            if (evElist.postCommentaryAnimationTrigger != CommentaryText.AnimationTrigger.None)
			{
				HandleTrigger(evElist.matchStatus, null, null, evElist.postCommentaryAnimationTrigger);
			}

			// Once stats are emitted, the clock stops until the next entry sets its speed.
			OnStatsReceived(evElist.teamStats, evElist.playerStats, evElist.filterStats);
			SecondsTimeScale = 0;
			eventFinishTime = -1;

			// Any pending tactics change is applied between entries, before the next sync.
			yield return ManualSingleton<MatchTacticsChangeCountdown>.Instance.Apply();

			Debug.LogError("BeginSyncRequest(" + nextEventListIndex + "), event count = " + eventList.Count);
			// Asks the server to sync at the next index, then waits on both pausers. A list that
			// arrived during the wait replaces this run.
			Connection.BeginSyncRequest(nextEventListIndex);
			yield return commentaryPauser.WaitForResumeSignal(this);
			yield return serverSync.WaitForResumeSignal(this);
			Debug.LogError("End Wait for SyncRequest " + nextEventListIndex);

			if (TryReceiveNewEvents())
			{
				Debug.LogError("New Events Received");
				yield break;
			}
		}

		// After the last entry, the final whistle plays and a three-second hold follows before
		// commentary is marked finished. The post-match move happens here only if the server has
		// also finished.
		Debug.LogError("End Of Events");
		AutoSingleton<AudioManager>.Instance.PlayEffect(ManualSingleton<MatchAudioClips>.Instance.WhistleEnd);
		yield return new WaitForSeconds(3f);
		CommentaryFinished = true;
		TryGoToPostMatch();
	}

	/// <summary>
	/// Starts the pending enumerator and returns true, and the caller must then yield break so only
	/// one run walks the entries. eventsCoroutine then tracks the new run.
	/// </summary>
	bool TryReceiveNewEvents()
	{
		if (nextDripReleaseEventsEnumerator != null)
		{
			eventsCoroutine = StartCoroutine(nextDripReleaseEventsEnumerator);
			return true;
		}
		return false;
	}

	/// <summary>
	/// A null list plays nothing. Each event is announced and logged, then its commentary plays in
	/// full before the next event.
	/// </summary>
	IEnumerator PerformEvents(EventList eList, List<ActionEvent> events)
	{
		if(events == null)
		{
			yield break;
		}
		foreach (var e in events)
		{
			if (OnActionEvent != null)
			{
				OnActionEvent(e);
			}
			RecordEvents(e);
			yield return StartCoroutine( ReadCommentary(eList, e, e.commentaryText) );
		}
	}

	/// <summary>
	/// Follows PerformEvents so that duration predictions match playback; a null list counts as 0.
	/// </summary>
	float GetEventsDuration(privivan.MatchSupport.EventList eList, List<ActionEvent> events)
	{
		if (events == null)
		{
			return 0;
		}

		float sum = 0;
		foreach (var e in events)
		{
			sum += GetCommentaryDuration(eList, e, e.commentaryText);
		}

		return sum;
	}

	/// <summary>
	/// Each kick is turned into a synthetic ActionEvent: the taker is in possession, the keeper is
	/// opposing, the shot comes from the PENALTY position and the kick's outcome is the
	/// actionResult. The started and ended events bracket the kick's commentary, and a frame passes
	/// between kicks.
	/// </summary>
	IEnumerator PerformPenaltyShootout(EventList eList)
	{
		foreach (var action in eList.actionEventShootout.penaltyActions)
		{
			var ae = new ActionEvent();
			ae.playerOppossing = action.gkID;
			ae.teamInOppossion = action.gkTeam;
			ae.playerInPossession = action.playerTaking;
			ae.teamInPossession = action.teamTaking;
			ae.attemptedAction = MatchPlayer.PlayerAction.Shot;
			ae.ballPosition = Tactics.PlayerPosition.PENALTY;
			ae.receivingPosition = Tactics.PlayerPosition.NONE;
			ae.receiveResult = MatchPlayer.ChallengeResult.goal;
			ae.actionResult = action.outcome;


			if (OnPenaltyShootOutActionStarted != null)
			{
				OnPenaltyShootOutActionStarted(eList.actionEventShootout, action, ae);
			}

			yield return StartCoroutine( ReadCommentary(eList, ae, action.commentaryText) );

			if (OnPenaltyShootOutActionEnded != null)
			{
				OnPenaltyShootOutActionEnded(eList.actionEventShootout, action);
			}

			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// A line with a trigger counts only its trigger duration, even if it has a displayTime. Other
	/// lines count displayTime / CommentaryTimeScale. Example: a ScoreBannerOn line plus a 4-second
	/// line at scale 2 gives 0.6667 + 2 = 2.6667.
	/// </summary>
	float GetCommentaryDuration(EventList eList, ActionEvent e, List<CommentaryText> commentaryList)
	{
		float sum = 0;
		for (int i = 0; i < commentaryList.Count; i++)
		{
			if (commentaryList[i].animationTrigger != CommentaryText.AnimationTrigger.None)
			{
				var duration = GetTriggerDuration(eList.matchStatus, e, commentaryList[i], commentaryList[i].animationTrigger);
				Debug.LogError("Predict " + commentaryList[i].animationTrigger + " " + duration);
				sum += duration;
			}
			else if (commentaryList[i].displayTime > 0)
			{
				sum += commentaryList[i].displayTime / ManualSingleton<ConfigSettings>.Instance.Data.CommentaryTimeScale;
			}
		}
		return sum;
	}

	/// <summary>
	/// A line with a trigger shows its text only when HandleTrigger returns true, which happens
	/// only for the send-off triggers. A shown line is held for displayTime / CommentaryTimeScale.
	/// After every line, shown or not, the commentary pauser is checked.
	/// </summary>
	IEnumerator ReadCommentary(EventList eList, ActionEvent e, List<CommentaryText> commentaryList)
	{
		for (int i = 0; i < commentaryList.Count; i++)
		{
            bool showCommentary = true;
            if (commentaryList[i].animationTrigger != CommentaryText.AnimationTrigger.None)
			{
				showCommentary = HandleTrigger(eList.matchStatus, e, commentaryList[i], commentaryList[i].animationTrigger);
			}
			if (showCommentary)
			{
                if (OnCommentary != null)
				{
					OnCommentary(e, commentaryList[i]);
				}

				if (commentaryList[i].displayTime > 0)
				{
                    yield return new WaitForSeconds(commentaryList[i].displayTime/ManualSingleton<ConfigSettings>.Instance.Data.CommentaryTimeScale);
				}
			}

            yield return commentaryPauser.WaitForResumeSignal(this);
		}
	}

	/// <summary>
	/// The result depends only on trigger: score banners take 2/3 of a second and every other
	/// trigger takes 4.8333 seconds.
	/// </summary>
	float GetTriggerDuration(MatchSettings.MatchStatus matchStatus, ActionEvent ae, CommentaryText ct, CommentaryText.AnimationTrigger trigger)
	{
		var duration = 4.8333333f;
		switch(trigger)
		{
		case CommentaryText.AnimationTrigger.ScoreBannerOn:
		case CommentaryText.AnimationTrigger.ScoreBannerOff:
			duration = 2/3f;
			break;
		}
		return duration;
	}

	/// <summary>
	/// Prints the clock as m:ss, and only while the log flag is set.
	/// </summary>
	public void LogTime(string prefix)
	{
		if (!log)
		{
			return;
		}
		Debug.LogError(prefix + " at " + ConvertSecondsToTime(CurrentMinute * 60 + CurrentSecond));
	}

	/// <summary>
	/// The handler is subscribed on the first call only, while the value is still -2. Each call
	/// then saves the current speed, which overwrites any saved value not yet restored.
	/// </summary>
	void StoreResumeScale()
	{
		if (RestoreTimeScalePostPause == -2)
		{
			Debug.LogError("Setup OnPauseTimeEventEnded");
			ManualSingleton<MatchCountdownCircle>.Instance.OnPauseTimeEventEnded += OnPauseTimeEventEnded;
		}
		RestoreTimeScalePostPause = SecondsTimeScale;
	}

	/// <summary>
	/// Restores the saved speed once. The value -1 keeps later end notifications, with nothing
	/// stored, from changing the speed.
	/// </summary>
	void OnPauseTimeEventEnded()
	{
		if (RestoreTimeScalePostPause != -1)
		{
			SecondsTimeScale = RestoreTimeScalePostPause;
			RestoreTimeScalePostPause = -1;
		}
	}

	/// <summary>
	/// The first switch snaps the clock minute to a period boundary and updates state for some
	/// phases. Send-off triggers return true at once: OnAnimationTrigger is not raised, and
	/// ReadCommentary shows their text. The second switch stops the clock for banners and breaks.
	/// All other paths return false, which hides the accompanying commentary text.
	/// </summary>
	bool HandleTrigger(MatchSettings.MatchStatus matchStatus, ActionEvent ae, CommentaryText ct, CommentaryText.AnimationTrigger trigger)
	{
		switch (trigger)
		{
		case CommentaryText.AnimationTrigger.HalfTime:
			CurrentMinute = MatchSettings.FIRST_HALF;
			state = States.HalfTime;
			break;
		case CommentaryText.AnimationTrigger.SecondHalfBegin:
			CurrentMinute = MatchSettings.FIRST_HALF;
			state = States.SecondHalf;
			break;
		case CommentaryText.AnimationTrigger.FullTime:
			CurrentMinute = MatchSettings.SECOND_HALF;
			break;
		case CommentaryText.AnimationTrigger.ExtraTimeBegin:
			CurrentMinute = MatchSettings.SECOND_HALF;
			break;
		case CommentaryText.AnimationTrigger.SecondHalfExtraTimeBegin:
			CurrentMinute = MatchSettings.HALF_TIME_EXTRA_TIME;
			break;
		case CommentaryText.AnimationTrigger.HalfTimeExtraTime:
			CurrentMinute = MatchSettings.HALF_TIME_EXTRA_TIME;
			break;
		case CommentaryText.AnimationTrigger.FullTimeExtraTime:
			CurrentMinute = MatchSettings.EXTRA_TIME;
			state = States.FullTimeExtraTime;
			break;
		case CommentaryText.AnimationTrigger.Penalties:
			CurrentMinute = MatchSettings.EXTRA_TIME;
			break;
		case CommentaryText.AnimationTrigger.SendOffNotification:
		case CommentaryText.AnimationTrigger.SendOffSetSize:
		case CommentaryText.AnimationTrigger.SendOffBannerOn:
			return true;
		}

		switch (trigger)
		{
		case CommentaryText.AnimationTrigger.ScoreBannerOn:
		case CommentaryText.AnimationTrigger.ScoreBannerOff:
			log = true;
			// The current speed is saved before the clock stops, so it can be restored when the
			// countdown circle ends.
			StoreResumeScale();
            SecondsTimeScale = 0;
			if(OnPauseTimeEvent != null)
			{
				OnPauseTimeEvent(MatchSettings.COMMENTARY_RESPOND);
			}
			break;
		case CommentaryText.AnimationTrigger.HalfTime:
		case CommentaryText.AnimationTrigger.FullTime:
		case CommentaryText.AnimationTrigger.HalfTimeExtraTime:
		case CommentaryText.AnimationTrigger.FullTimeExtraTime:
		case CommentaryText.AnimationTrigger.Penalties:
			SecondsTimeScale = 0;
			CurrentSecond = 0;

			// Only the first Penalties trigger enters the shootout and opens the setup screen. A
			// repeat returns false before OnAnimationTrigger, so it raises nothing.
			if (trigger == CommentaryText.AnimationTrigger.Penalties)
			{
				if (state != States.Penalities)
				{
					state = States.Penalities;
					if (ManualSingleton<SceneNavigation>.Exists)
					{
						((MatchNavigation)ManualSingleton<SceneNavigation>.Instance).ShowPenaltiesSetup();
					}
				}
				else
				{
					return false;
				}
			}

			// A FullTime trigger in a match already won or abandoned does not start the break
			// countdown.
			if(trigger == CommentaryText.AnimationTrigger.FullTime && IsMatchFinished(matchStatus))
			{
				break;
			}

			if(OnPauseTimeEvent != null)
			{
				OnPauseTimeEvent(MatchSettings.COMMENTARY_HALFTIME);
			}

			break;
		}

		if(OnAnimationTrigger != null)
		{
			OnAnimationTrigger(ae, ct, trigger);
		}

		return false;
	}

	/// <summary>
	/// Only regular-time wins and BOTH_ABANDONED count; the extra-time, penalty and walkover
	/// statuses return false.
	/// </summary>
	bool IsMatchFinished(MatchSettings.MatchStatus matchStatus)
	{
		switch(matchStatus)
		{
		case MatchSettings.MatchStatus.homeWin:
		case MatchSettings.MatchStatus.awayWin:
		case MatchSettings.MatchStatus.BOTH_ABANDONED:
			return true;
		}
		return false;
	}

	/// <summary>
	/// Nothing happens until config data is available. Example: speed 1, deltaTime 0.02 and
	/// CommentaryTimeScale 2 add 0.01 per frame. The second is capped at 59, or at the target
	/// second on the target minute.
	/// </summary>
	void Update()
	{
		if (!ManualSingleton<ConfigSettings>.Instance.DataAvailable)
		{
			return;
		}
		var maxSeconds = 59f;
		if (MaxTimeAdvanceMinute != -1 && MaxTimeAdvanceMinute == CurrentMinute)
		{
			maxSeconds = MaxTimeAdvanceSecond;
		}

		CurrentSecond += (SecondsTimeScale * Time.deltaTime) / ManualSingleton<ConfigSettings>.Instance.Data.CommentaryTimeScale;
		if (CurrentSecond > maxSeconds)
		{
			CurrentSecond = maxSeconds;
		}
	}

	/// <summary>
	/// Records a checkpoint with the current minute for goals, penalties, cards and injuries; other
	/// results are ignored.
	/// </summary>
	void RecordEvents(ActionEvent ae)
	{
		switch (ae.actionResult)
		{
			case MatchPlayer.ChallengeResult.goal:
            Checkpoint.MatchEngine("MatchEngine_GoalScored", CurrentMinute.ToString());
				break;
			case MatchPlayer.ChallengeResult.penalty:
                Checkpoint.MatchEngine("MatchEngine_PenaltyScored", CurrentMinute.ToString());
                break;
			case MatchPlayer.ChallengeResult.foulRed:
			case MatchPlayer.ChallengeResult.SECOND_YELLOW_CARD:
                Checkpoint.MatchEngine("MatchEngine_RedCard", CurrentMinute.ToString());
                break;
			case MatchPlayer.ChallengeResult.YELLOW_CARD:
			case MatchPlayer.ChallengeResult.foulYellow:
                Checkpoint.MatchEngine("MatchEngine_YellowCard", CurrentMinute.ToString());
                break;
			case MatchPlayer.ChallengeResult.seriousInjury:
                Checkpoint.MatchEngine("MatchEngine_SeriousInjury", CurrentMinute.ToString());
                break;
			case MatchPlayer.ChallengeResult.nonSeriousInjury:
                Checkpoint.MatchEngine("MatchEngine_MinorInjury", CurrentMinute.ToString());
                break;
		}
	}

	/// <summary>
	/// Repeat calls are ignored. The call resumes serverSync so that a coroutine waiting to sync is
	/// released, then tries the post-match move.
	/// </summary>
	public void FinishMatch()
	{
		if (ServerFinished)
		{
			return;
		}
		ServerFinished = true;
		ResumeMatch();
		TryGoToPostMatch();
	}

	/// <summary>
	/// This runs from both FinishMatch and the end of playback, and only the call that finds both
	/// conditions met moves on. When the opponent disconnects, the move happens as soon as the
	/// server has finished.
	/// </summary>
	void TryGoToPostMatch()
	{
		if (ServerFinished)
		{
			if (Connection.OpponentDisconnected || CommentaryFinished)
			{
				StopCoroutine(eventsCoroutine);
				state = States.PostMatch;

				Connection.PredictOutcomeRequest();
				AutoSingleton<GameNavigation>.Instance.LoadPostMatch(0.333f);
			}
		}
	}

	/// <summary>
	/// Stores the outcome first, so OutcomeAvailable and LocalWinStatus work for listeners. In solo
	/// ladder mode the result checkpoint depends on goals and ranks, but only when globals, teams
	/// and the connection exist.
	/// </summary>
	public void UpdateResults(MatchOutcome matchOutcome)
	{
		MatchOutcome = matchOutcome;

        if (AutoSingleton<MatchMaking>.Instance.SelectedMatchType == MatchRules.MatchType.SoloLadderMode)
        {
            if (ManualSingleton<MatchGlobals>.Exists && Globals.TeamsAvailable && ManualSingleton<MatchServerConnection>.Exists == true)
            {
				if(Connection.OpponentDisconnected)
				{
					Checkpoint.Match("Result", "OpponentDisconnected");
				}
				else
				{
					var yourRank = Globals.HomeTeam.User.GetRankInt();
					var opponentRank = Globals.AwayTeam.User.GetRankInt();

					var homeTeamGoals = Globals.HomeTeam.MatchTeam.teamStats.goals;
					var awayTeamGoals = Globals.AwayTeam.MatchTeam.teamStats.goals;

					if (homeTeamGoals == awayTeamGoals)
					{
						if (yourRank == opponentRank)
						{
							Checkpoint.Match("Result", "EqualRankDraw");
						}
						else
						{
							Checkpoint.Match("Result", "UnequalRankDraw");
						}
					}
					else
					{
						// For a decided match, higherRank holds the winner's rank and lowerRank
						// the loser's. Example: home 2, away 1, your rank 5, opponent 3 gives 5 >
						// 3, so the result is HighRankWin.
						var higherRank = homeTeamGoals <= awayTeamGoals ? opponentRank : yourRank;
						var lowerRank = homeTeamGoals <= awayTeamGoals ? yourRank : opponentRank;

						if (yourRank == opponentRank)
						{
							Checkpoint.Match("Result", "EqualRankWin");
						}
						else if (higherRank > lowerRank)
						{
							Checkpoint.Match("Result", "HighRankWin");
						}
						else
						{
							Checkpoint.Match("Result", "LowRankWin");
						}
					}
				}
            }
        }
		else
		{
            Checkpoint.Match("Result", string.Empty);
		}

		// For a logged-in user, the three achievement lists are filtered to the local user or
		// active team. Funds are summed across them into a single MatchFundsReward checkpoint.
		if(ManualSingleton<GameGlobals>.Instance.IsLoggedIn)
		{
			int matchFunds = 0;

			foreach (var achievement in MatchOutcome.levelAchievements)
			{
				if (achievement.userID != ManualSingleton<GameGlobals>.Instance.LocalUser.id)
				{
					continue;
				}

				if (achievement.coinsEarned > 0)
				{
                    Checkpoint.Economy("Economy_CoinsEarned", "UserAchievement", 0L);
				}

				if (achievement.fundsEarned > 0)
				{
					Checkpoint.Economy("Economy_ClubFundsEarned", "UserAchievement", 0L);
				}

				// Promotion is recorded when the reached rank is above the stored rank and
				// relegation when it is below; an equal rank is recorded as unexpected.
				if(ManualSingleton<GameGlobals>.Instance.LocalUser.userRank < achievement.rankReached)
				{
					Checkpoint.Competitions("Competitions_TeamPromoted", achievement.rankReached);
				}
				else if(ManualSingleton<GameGlobals>.Instance.LocalUser.userRank > achievement.rankReached)
				{
					Checkpoint.Competitions("Competitions_TeamRelegated", achievement.rankReached);
				}
				else
				{
					Checkpoint.Competitions("Competitions_UnexpectedRankAchievement", achievement.rankReached);
				}

				matchFunds += achievement.fundsEarned;
			}

			foreach (var achievement in MatchOutcome.matchAchievements)
			{
				if (achievement.userTeamID != ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam.id)
				{
					continue;
				}

				var a = achievement.earnedAcheivement;

				if (a.coinsEarned > 0)
				{
                    Checkpoint.Economy("Economy_CoinsEarned", "UserAchievement", 0L);
				}

				if (a.fundsEarned > 0)
				{
					Checkpoint.Economy("Economy_ClubFundsEarned", "UserAchievement", 0L);
				}

                Checkpoint.Achievements("Achievements_MatchAchievement", a.achievementName);

				matchFunds += a.fundsEarned;
			}

			foreach (var achievement in MatchOutcome.userAchievements)
			{
				if (achievement.userID != ManualSingleton<GameGlobals>.Instance.LocalUser.id)
				{
					continue;
				}

				var a = achievement.earnedAcheivement;

				if (a.coinsEarned > 0)
				{
                    Checkpoint.Economy("Economy_CoinsEarned", "UserAchievement", 0L);
				}

				if (a.fundsEarned > 0)
				{
					Checkpoint.Economy("Economy_ClubFundsEarned", "UserAchievement", 0L);
				}

                Checkpoint.Achievements("Achievements_UserAchievement", a.achievementName);

				matchFunds += a.fundsEarned;
			}

            Checkpoint.Economy("Economy_MatchFundsReward", "MatchReward", matchFunds);
		}

		if(OnOutcomeReceived != null)
		{
			OnOutcomeReceived();
		}

		// The post-match screen opens through WaitingManager.Then, and only when the current
		// navigation is PostMatchNavigation.
		if(ManualSingleton<SceneNavigation>.Instance is PostMatchNavigation)
		{
			AutoSingleton<WaitingManager>.Instance.Then(((PostMatchNavigation)ManualSingleton<SceneNavigation>.Instance).ShowPostMatch);
		}
	}

	void ErrorCheck(MatchSettings.MatchStatus matchStatus)
	{
		switch (matchStatus)
		{
			case MatchSettings.MatchStatus.NO_START_SCORE:
				break;
			case MatchSettings.MatchStatus.RESUMED_MATCH:
				break;
			case MatchSettings.MatchStatus.extraTimeRequired:
				break;
			case MatchSettings.MatchStatus.RESUMED_EXTRA_TIME:
				break;
		}
	}

	/// <summary>
	/// Returns 1 for a local win, -1 for a loss and 0 for an abandoned match or an unexpected
	/// status; MatchOutcome must already be set. localValue flips the sign when the local team is
	/// not home. Example: the local team is away and the status is awayWin, so localValue is -1 and
	/// the result is 1.
	/// </summary>
	public int LocalWinStatus()
	{
		var localValue = (ManualSingleton<LocalTeamLoader>.Instance.Team != Globals.HomeTeam) ? -1 : 1;
		switch (MatchOutcome.matchStatus)
		{
			case MatchSettings.MatchStatus.homeWin:
			case MatchSettings.MatchStatus.homeWinET:
			case MatchSettings.MatchStatus.homeWinPen:
			case MatchSettings.MatchStatus.HOME_WON_ON_WALK_OV:
				return localValue;
			case MatchSettings.MatchStatus.awayWin:
			case MatchSettings.MatchStatus.awayWinET:
			case MatchSettings.MatchStatus.awayWinPen:
			case MatchSettings.MatchStatus.AWAY_WON_ON_WALK_OV:
				return -localValue;
			case MatchSettings.MatchStatus.BOTH_ABANDONED:
				return 0;
		}
		Debug.LogError("Unexpected win status " + MatchOutcome.matchStatus);
		return 0;
	}
}
