/*
 * Tracks substitutions and tactic changes made during a match and drives a countdown, shown as
 * text and a fill image, before they are committed to the server. In open play, the first change
 * queued in TeamTacticQueue starts the countdown. In pre-match, half-time, the extra-time break or
 * penalties, changes are posted at once instead. Substitutions are counted in two stages, prepared
 * and committed, and their sum is capped at MatchSettings.MAX_SUBS. A snapshot of the local team's
 * match tactics is retaken on each team update and after every Apply, and CancelCountdown copies
 * it back onto the live team.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using privivan.MatchSupport;
using privivan.gameLobbyLib;

public class MatchTacticsChangeCountdown : ManualSingleton<MatchTacticsChangeCountdown>
{
	public UIText UIText;

	[SerializeField]
	public Image Image;

	float MaxCountdown = 5;

	float startTime;

	int CommitedSubstitutionCount;

	int PrepSubstitutionCount;

	Team snapshot = new Team();

	bool penaltyChangeMade;

	bool counting;

	static Action pf;

	public static void SubstitutionChangeMade()
	{
		// During penalties or BATTLE_PART4, posting waits for the pause event to end.
		// penaltyChangeMade ensures only one handler is added however many changes arrive. The
		// handler posts only if the state is still Penalities when it runs.
		if(Instance != null && (MatchEvents.Instance.State == MatchEvents.States.Penalities || MatchServerConnection.Instance.BattleStatus == BattleSyncNotice.BATTLE_STATUS.BATTLE_PART4))
		{
			if(!Instance.penaltyChangeMade)
			{
				MatchCountdownCircle.Instance.OnPauseTimeEventEnded += delegate()
				{
					if(MatchEvents.Instance.State == MatchEvents.States.Penalities)
						MatchServerConnection.Instance.PostBattleChanges();
				};
				Instance.penaltyChangeMade = true;
			}
		}
		else if(Instance != null)
			Instance.StartCountdown();
		else
			MatchServerConnection.Instance.PostBattleChanges();
	}

	public void CancelQueuedSub()
	{
		if(PrepSubstitutionCount > 0)
			PrepSubstitutionCount--;
	}

	public bool AllowSubChanges()
	{
		// Only committed substitutions count here, so pending ones do not block further tactic
		// changes.
		return CommitedSubstitutionCount < MatchSettings.MAX_SUBS;
	}
	
	public bool TryBeginSubstitution()
	{
		// Pending and committed substitutions share the cap. For example, with MAX_SUBS 3, two
		// committed and one prepared, a fourth attempt is refused and the notification is shown.
		int total = PrepSubstitutionCount + CommitedSubstitutionCount;
		if(total >= MatchSettings.MAX_SUBS)
		{
			MatchNotification.Instance.Show(string.Empty, Language.Get("BODY_MAX_SUBS"));
			return false;
		}

		Instance.PrepSubstitutionCount++;
		return true;
	}

	void Start()
	{
		TeamTacticQueue.onQueueChanged += OnQueueChanged;
		Switch(false);

		LocalTeamLoader.Instance.OnMatchTeamUpdated += OnMatchTeamUpdated;
		if(LocalTeamLoader.Instance.MatchTeamAvailable)
			OnMatchTeamUpdated();
	}

	private void OnDestroy()
	{
		TeamTacticQueue.onQueueChanged -= OnQueueChanged;
	}

	private void OnQueueChanged()
	{
		// The countdown starts on the first queued change and is not restarted by later ones. It
		// is stopped only once the queue is empty and no substitution is still prepared.
		if(TeamTacticQueue.Changes.Count > 0)
		{
			if(!counting)
				StartCountdown();
		}
		else if(counting && PrepSubstitutionCount == 0)
		{
			Switch(false);
		}
	}

	private void OnMatchTeamUpdated()
	{
		LocalTeamLoader.Instance.OnMatchTeamUpdated -= TakeSnapShot;
		// Each match-team update retakes the snapshot.
		TakeSnapShot();
	}

	void TakeSnapShot()
	{
		LocalTeamLoader.Instance.Team.CloneMatchTactics(snapshot);
	}
	
	void Update()
	{
		if(!MatchServerConnection.Exists)
			return;
		// The countdown only advances while the battle status is between BATTLE_PART1 and
		// BATTLE_PART3.
		if(MatchServerConnection.Instance.BattleStatus < BattleSyncNotice.BATTLE_STATUS.BATTLE_PART1 || MatchServerConnection.Instance.BattleStatus > BattleSyncNotice.BATTLE_STATUS.BATTLE_PART3)
			return;

		if(MatchEvents.Instance.eventFinishTime >= 0)
		{
			float eventStartTime = MatchEvents.Instance.eventStartTime;
			float eventFinishTime = MatchEvents.Instance.eventFinishTime;

			// Match time before the current event counts 1/300 as fast as time inside it. For
			// example, with startTime 100 and an event from 400 to 410: time0 is 300, time1 is 10,
			// and MaxCountdown is 10 + 300/300 = 11. At time 400 calcTime is 1, so 10 shows; at
			// 405 it is 6, so 5 shows.
			if(startTime > eventStartTime)
				eventStartTime = startTime;

			float time0 = eventStartTime - startTime;
			float time1;
			if(time0 < 0)
			{
				time0 = 0;
				time1 = eventFinishTime - startTime;
			}
			else
				time1 = eventFinishTime - eventStartTime;

			MaxCountdown = time1 + time0 / 300;

			float eventTime = GetTime();
			float calcTime;

			if(eventTime < eventStartTime)
				calcTime = (eventTime - startTime) / 300;
			else
				calcTime = time0 / 300 + (eventTime - eventStartTime);

			Refresh(MaxCountdown - calcTime);
		}
		else
			Refresh(MaxCountdown);
	}

	private float GetTime()
	{
		// Match clock in seconds, including injury time.
		return MatchEvents.Instance.CurrentMinute * 60 + MatchEvents.Instance.CurrentSecond + MatchEvents.Instance.CurrentInjuryTime;
	}

	void Refresh(float countdown)
	{
		if(countdown < 0)
			countdown = 0;
		
		if(UIText)
			UIText.text = Mathf.RoundToInt(countdown).ToString();

		// When not counting, the image is shown full.
		Image.fillAmount = counting ? countdown / MaxCountdown : 1;
	}

	public void StartCountdown()
	{
		// Break states post immediately, the two halves start the visual countdown, and any other
		// state does nothing.
		switch(MatchEvents.Instance.State)
		{
		case MatchEvents.States.PreMatch:
		case MatchEvents.States.HalfTime:
		case MatchEvents.States.FullTimeExtraTime:
		case MatchEvents.States.Penalities:
			MatchServerConnection.Instance.PostBattleChanges();
			break;
		case MatchEvents.States.FirstHalf:
		case MatchEvents.States.SecondHalf:
			startTime = GetTime();
			Switch(true);
			Refresh(MaxCountdown);
			break;
		}
	}

	public IEnumerator Apply()
	{
		bool needApply = PrepSubstitutionCount > 0;
		// Prepared substitutions become committed before posting, so the cap check now counts them
		// as used.
		CommitedSubstitutionCount += PrepSubstitutionCount;
		PrepSubstitutionCount = 0;

		needApply |= TeamTacticQueue.ApplyChanges();

		if(needApply)
		{
			Debug.LogError("Apply Tactics");
			// The snapshot is retaken only after the server post finishes, so a later cancel
			// restores the posted tactics.
			yield return MatchServerConnection.Instance.PostBattleChangesASync();
			Debug.LogError("Apply Tactics Done");
			TakeSnapShot();
		}

		Switch(false);
	}

	void Switch(bool on)
	{
		counting = on;
	}

	public void CancelCountdown()
	{
		if(!counting)
			return;

		PrepSubstitutionCount = 0;
		// Reverts the live team's tactics to the last snapshot, discarding uncommitted edits.
		snapshot.CloneMatchTactics(LocalTeamLoader.Instance.Team);
		Switch(false);
	}
}
