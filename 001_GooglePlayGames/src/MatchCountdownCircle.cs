/*
 * Shows a countdown number and a radial fill, and Start chooses how it behaves from the match
 * state. In pre-match it counts down from the pre-match start and follows server countdown
 * updates. In the first half it hides and subscribes to pause-time events; each event shows it,
 * takes a commentary pause lock and counts down. In post-match it counts down locally. Update
 * ticks every frame, and on expiry CheckState either releases the lock, raises
 * OnPauseTimeEventEnded and hides, or asks navigation to leave post-match.
 */
using privivan.gameLobbyLib;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MatchCountdownCircle : ManualSingleton<MatchCountdownCircle>
{
    // Events
    public event Action OnPauseTimeEventEnded;

    // Variables
    public UIText UIText;
    public Image Image;

    // Private Variables
    private float PreMatchCountdownStart = 30;
    private float PostMatchCountdownStart = 30;
    private float PenalitesCountdownStart = 30;
    /// <summary>
    /// Denominator of the fill amount. It is reset for each countdown.
    /// </summary>
    private float MaxCountdown;
    private float countdownTime;
    private CoroutineMultiPauser.Lock myLock;
    private BattleSyncNotice.BATTLE_STATUS previousBattleStatus;

    // Methods
    private void Start()
    {
        if (ManualSingleton<VersionInfoLoader>.Instance.VersionInfoAvailable)
        {
            OnVerisonInfoUpdated();
        }
        switch (ManualSingleton<MatchEvents>.Instance.State)
        {
            case MatchEvents.States.PreMatch:
                MaxCountdown = PreMatchCountdownStart;
                ManualSingleton<MatchServerConnection>.Instance.OnCountdownUpdated += OnCountdownUpdated;
                break;
            case MatchEvents.States.FirstHalf:
                ManualSingleton<MatchEvents>.Instance.OnPauseTimeEvent += OnPauseTimeEvent;
                // This subscription is made only when Start runs in the first half, and it stays
                // in place through the later match states.
                gameObject.SetActive(false);
                break;
            case MatchEvents.States.PostMatch:
                MaxCountdown = PostMatchCountdownStart;
                break;
        }
        countdownTime = MaxCountdown;
        // Server values replace the 30-second defaults; MaxCountdown was set above from them when
        // available, and a later change only affects later pause events.
        ManualSingleton<VersionInfoLoader>.Instance.OnVerisonInfoUpdated += OnVerisonInfoUpdated;
        if (ManualSingleton<VersionInfoLoader>.Instance.VersionInfoAvailable)
        {
            OnVerisonInfoUpdated();
        }
    }

    private void OnVerisonInfoUpdated()
    {
        PreMatchCountdownStart = ManualSingleton<VersionInfoLoader>.Instance.VerisonInfo.preMatchTimerStart;
        PostMatchCountdownStart = ManualSingleton<VersionInfoLoader>.Instance.VerisonInfo.postMatchTimerStart;
        PenalitesCountdownStart = ManualSingleton<VersionInfoLoader>.Instance.VerisonInfo.penaltyShootoutLineUpTimerStart;
    }

    /// <summary>
    /// During penalties the length passed in is ignored in favor of the penalty line-up start, and
    /// server countdown updates are followed from then on. The lock taken here is held until
    /// CheckState releases it.
    /// </summary>
    private void OnPauseTimeEvent(float length)
    {
        if(ManualSingleton<MatchEvents>.Instance.State == MatchEvents.States.Penalities)
        {
            length = PenalitesCountdownStart;
            ManualSingleton<MatchServerConnection>.Instance.OnCountdownUpdated += OnCountdownUpdated;
        }
        gameObject.SetActive(true);
        enabled = true;
        MaxCountdown = length;
        countdownTime = length;
        myLock = ManualSingleton<MatchEvents>.Instance.PauseCommentary();
        Refresh();
    }

    private void Update()
    {
        // Runs only while the component is enabled. CheckState disables it on expiry, which stops
        // the ticking.
        countdownTime -= Time.deltaTime;
        Refresh();
        CheckState();
    }

    private void CheckState()
    {
        // Expiry in pre-match matches no case, so the only effect is that ticking stops.
        if (countdownTime < 0)
        {
            switch (ManualSingleton<MatchEvents>.Instance.State)
            {
                case MatchEvents.States.FirstHalf:
                case MatchEvents.States.HalfTime:
                case MatchEvents.States.SecondHalf:
                case MatchEvents.States.FullTimeExtraTime:
                case MatchEvents.States.Penalities:
                    if (myLock != null)
                    {
                        myLock.Release();
                        myLock = null;
                    }
                    if (OnPauseTimeEventEnded != null)
                    {
                        OnPauseTimeEventEnded();
                    }
                    gameObject.SetActive(false);
                    break;
                case MatchEvents.States.PostMatch:
                    ((PostMatchNavigation)((ManualSingleton<SceneNavigation>)ManualSingleton<SceneNavigation>.Instance)).TryExitPostMatch(false);
                    break;
            }
            enabled = false;
        }
    }

    private void OnCountdownUpdated(int value)
    {
        if (!enabled) { return; } //Do not do anything.. that often... if you set this info before this is set to active... things will breakdown
        // Takes the server value when the battle status has changed since the last update, or when
        // the server value is lower than the local time. With local time at 12.4, a server value
        // of 10 sets it to 8, while 15 with the same status is ignored.
        if (previousBattleStatus != ManualSingleton<MatchServerConnection>.Instance.BattleStatus || value < countdownTime)
        {
            countdownTime = value - 2; // subtract x amount from server to account for time latency
            Refresh();
            CheckState();
        }
        previousBattleStatus = ManualSingleton<MatchServerConnection>.Instance.BattleStatus;
    }

	private void Refresh()
    {
        // The cast truncates, so 4.7 shows as 4. A negative value is shown as 0, and with a
        // 30-second maximum, 15 fills half the circle.
        int countdownTimeValue = (int)countdownTime;
        if (countdownTimeValue < 0)
        {
            countdownTimeValue = 0;
        }
        UIText.text = countdownTimeValue.ToString();
        Image.fillAmount = countdownTimeValue / (float)MaxCountdown;
    }
}
