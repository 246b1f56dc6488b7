/*
 * Fetches the local user's daily challenge progress and counts the completed items. It turns the
 * server's seconds-until-reset into a time on realtimeSinceStartup. One request runs at a time; a
 * failure retries through DelayedAction. After a login or registration, the in-flight request is
 * stopped and progress is cleared before refetching.
 */
using UnityEngine;
using privivan.gameLobbyLib;
using System;
using UnityEngine.Networking;

public class DailyChallengeService : ManualSingleton<DailyChallengeService>
{
    public event Action OnStatusUpdated;

    [System.NonSerialized]
    public DailyUserChallengeProgress progress;

    /// <summary>
    /// An absolute time on Time.realtimeSinceStartup's clock, in seconds, at which the daily
    /// challenges reset.
    /// </summary>
    private float resetAt;
    private int numCompleted;

    public System.Collections.Generic.List<privivan.gameLobbyLib.PrizePack> UnopenedPrizePackList { get; private set; }

    private Coroutine refreshing;

    #region LoadData

    private void Start()
    {
        RegisterEvents();

        if (ManualSingleton<GameGlobals>.Instance.IsLoggedIn)
        {
            Refresh();
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        if (Scenes.IsWaiting(level))
        {
            OnStatusUpdated = null;
            return;
        }

        RegisterEvents();
    }

    private void RegisterEvents()
    {
        ManualSingleton<GameGlobals>.Instance.OnLoginSuccess += ClearAndRefresh;
        ManualSingleton<GameGlobals>.Instance.OnRegisterSuccess += ClearAndRefresh;
    }

    /// <summary>
    /// The running request is stopped and progress cleared, so the new user's data is fetched from
    /// scratch.
    /// </summary>
    private void ClearAndRefresh()
    {
        if (refreshing != null)
        {
            StopCoroutine(refreshing);
        }
        refreshing = null;
        progress = null;

        Refresh();
    }

    public void Refresh()
    {
        // Does nothing while a request is pending or when no local user is set.
        if (refreshing == null && ManualSingleton<GameGlobals>.Instance.LocalUser != null)
        {
            refreshing = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<GameGlobals>.Instance.GetDailyChallengeProgressURL(), OnGetDailyChallengeProgressSuccesful, null, delegate (UnityWebRequest www, object param)
            {
                refreshing = null;
                this.DelayedAction(2, Refresh);
            }, true, true);
        }
    }
    private void OnGetDailyChallengeProgressSuccesful(UnityWebRequest www, object param)
    {
        if (this == null)
        {
            return;
        }
        Debug.LogError(www.downloadHandler.text);
        refreshing = null;

        progress = JsonManager.Deserialize<DailyUserChallengeProgress>(www.downloadHandler.text);
        numCompleted = 0;

        // When progressItems is null, numCompleted stays 0.
        if (progress.progressItems != null)
        {
            foreach (DailyUserChallengeProgressItem item in progress.progressItems)
            {
                if (item.completed)
                {
                    ++numCompleted;
                }
            }
        }

        // For example, secondsTillReset 3600 received at realtimeSinceStartup 100 gives resetAt
        // 3700.
        resetAt = progress.secondsTillReset + Time.realtimeSinceStartup;

        if (OnStatusUpdated != null)
        {
            OnStatusUpdated();
        }
    }
    #endregion

    public int GetNumCompleted()
    {
        return numCompleted;
    }

    public int GetCount()
    {
        // For example, with 1 item completed this returns 2.
        return 3 - GetNumCompleted();
    }

    public int SecondsToReset()
    {
        // The remaining time is clamped at zero and rounded up, so 12.2 seconds left reports 13.
        return Mathf.CeilToInt(Mathf.Max(0f, resetAt - Time.realtimeSinceStartup));
    }

    public DailyUserChallengeProgressItem GetDailyChallengeItem(int i)
    {
        // Returns null when no progress has loaded yet or when i is past the end of the items.
        if (progress != null && progress.progressItems != null && progress.progressItems.Length > i)
        {
            return progress.progressItems[i];
        }

        return null;
    }
}
