/*
 * Fetches the monthly challenge list from the server and keeps the active selection by challenge
 * ID across refreshes. A failed fetch is retried through DelayedAction. After a successful fetch
 * it sends award requests, one at a time, for every progress item marked PENDING. Listeners are
 * cleared when a waiting scene loads, and the login and register hooks are added again on other
 * scene loads. A second list of practice challenges has its own response handler and event.
 */
using privivan.gameLobbyLib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ChallengeService : ManualSingleton<ChallengeService>
{
    public event Action OnChallengesUpdated;
    public event Action OnActiveChallengeSelected;
    public event Action OnPracticeChallengesUpdated;
    public bool ChallengesAvailable
    {
        get
        {
            // False while a refresh is in flight, because RefreshChallenges sets Challenges to
            // null.
            return Challenges != null && Challenges.Count > 0;
        }
    }

    public DateTime LastRefreshTime { get; private set; }

    public MonthlyChallenge ActiveChallenge
    {
        get
        {
            return activeChallenge;
        }

        set
        {
            // Each assignment raises OnActiveChallengeSelected, even when the same challenge is
            // assigned again.
            activeChallenge = value;
            OnActiveChallengeSelected?.Invoke();
        }
    }

    public bool ActiveChallengeSelected
    {
        get
        {
            return ActiveChallenge != null;
        }
    }

    public int ChallengeCount
    {
        get
        {
            // Only valid once ChallengesAvailable is true, because Challenges is null before the
            // first response and during a refresh.
            return Challenges.Count;
        }
    }

    private List<MonthlyChallenge> Challenges;
    private MonthlyChallenge activeChallenge;
    private Coroutine refreshingChallenges;
    private Coroutine refreshingPracticeUsers;

    public List<PracticeChallenge> PracticeChallenges { get; private set; }
    public bool PracticeChallengesAvailable
    {
        get
        {
            return PracticeChallenges != null && PracticeChallenges.Count > 0;
        }
    }

    public MonthlyChallenge GetChallenge(int index)
    {
        // Any negative index, such as -1, selects the active challenge instead of a list entry.
        if (index < 0)
        {
            return ActiveChallenge;
        }
        return Challenges[index];
    }

    private void Start()
    {
        RegisterEvents();

        if (ManualSingleton<GameGlobals>.Instance.IsLoggedIn)
        {
            RefreshAll();
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        if (Scenes.IsWaiting(level))
        {
            OnChallengesUpdated = null;
            OnActiveChallengeSelected = null;
            OnPracticeChallengesUpdated = null;
            return;
        }

        RegisterEvents();
    }

    private void RegisterEvents()
    {
        ManualSingleton<GameGlobals>.Instance.OnLoginSuccess += RefreshAll;
        ManualSingleton<GameGlobals>.Instance.OnRegisterSuccess += RefreshAll;
    }

    public void RefreshAll()
    {
        RefreshChallenges();
        RefreshPracticeChallenges();
    }

    /// <summary>
    /// When the app resumes, it refreshes only if GameGlobals and ConfigSettings exist and a local
    /// user is set.
    /// </summary>
    public void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            if (ManualSingleton<GameGlobals>.Exists && ManualSingleton<ConfigSettings>.Exists)
            {
                if (ManualSingleton<GameGlobals>.Instance.LocalUser != null)
                {
                    RefreshAll();
                }
            }
        }
    }

    public void RefreshChallenges()
    {
        if (refreshingChallenges != null)
        {
            // Any request still running is stopped, so only one challenge fetch is active at a
            // time.
            StopCoroutine(refreshingChallenges);
        }
        refreshingChallenges = null;

        // Clearing the list makes ChallengesAvailable false until the new response arrives.
        Challenges = null;
        refreshingChallenges = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<GameGlobals>.Instance.GetChallengesURL(), OnChallengesRequestSuccessful, failureCallback: delegate (UnityWebRequest www, object param)
        {
            refreshingChallenges = null;
            // Each failure schedules another RefreshChallenges, so retries continue until a
            // request succeeds.
            this.DelayedAction(2, RefreshChallenges);
        });
    }

    private void OnChallengesRequestSuccessful(UnityWebRequest www, object param)
    {
        // Unity's overloaded equality reports a destroyed component as null, so a response that
        // arrives after destruction is ignored.
        if (this == null)
        {
            return;
        }
        refreshingChallenges = null;

        LastRefreshTime = System.DateTime.UtcNow;

        MonthlyChallengeJSONList list = JSONList<MonthlyChallenge>.Deserialize<MonthlyChallengeJSONList>(www.downloadHandler.text);
        Challenges = list.List;
        // The active selection is replaced by the new object with the same challengeId; if none
        // matches, the old object stays selected.
        if (ActiveChallenge != null)
        {
            MonthlyChallenge found = list.List.Find(delegate (MonthlyChallenge challenge)
            {
                return challenge.challengeId == activeChallenge.challengeId;
            });

            if (found != null)
            {
                ActiveChallenge = found;
            }
        }

        // The event and the award step run only when the list has at least one challenge.
        if (ChallengesAvailable)
        {
            OnChallengesUpdated?.Invoke();
            StartCoroutine(UpdateProgress());
        }
    }

    /// <summary>
    /// Each request is yielded on, so PENDING items are sent one after another. An item becomes
    /// AWARDED locally only in the success callback.
    /// </summary>
    private IEnumerator UpdateProgress()
    {
        foreach (MonthlyChallenge challenge in Challenges)
        {
            foreach (ChallengeProgress item in challenge.userProgress)
            {
                if (item.awardStatus == AchievementAwardStatus.PENDING)
                {
                    yield return AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<GameGlobals>.Instance.GetChallengesUpdateURL(challenge.challengeId, item.id),
                        delegate (UnityWebRequest www, object param)
                        {
                            item.awardStatus = AchievementAwardStatus.AWARDED;
                            Checkpoint.ChallengeMatch("MonthlyChallenge_AchievementEarned", item.challengeInfo.title);
                        });
                }
            }
        }
    }

    /// <summary>
    /// This and the two methods below use ActiveChallenge's ID, so a challenge must be selected
    /// first.
    /// </summary>
    public void SetAchievementPending(ChallengeProgress item)
    {
        AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<GameGlobals>.Instance.GetChallengesSetAchievementPendingURL(ActiveChallenge.challengeId, item.id));
    }

    public void SetAchievementUnawarded(ChallengeProgress item)
    {
        AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<GameGlobals>.Instance.GetChallengesSetAchievementUnawardedURL(ActiveChallenge.challengeId, item.id));
    }

    public void Reset()
    {
        // The challenge list is fetched again only after the reset request succeeds.
        AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<GameGlobals>.Instance.GetChallengeResetURL(ActiveChallenge.challengeId), delegate (UnityWebRequest www, object param)
        {
            RefreshChallenges();
        });
    }

    public void RefreshPracticeChallenges()
    {
    }

    /// <summary>
    /// Replaces the practice list and raises its event only when the new list has entries; the null
    /// check skips destroyed instances.
    /// </summary>
    private void OnPracticeUsersRequestSuccessful(UnityWebRequest www, object param)
    {
        if (this == null)
        {
            return;
        }
        refreshingPracticeUsers = null;

        PracticeChallengeJSONList list = JSONList<PracticeChallenge>.Deserialize<PracticeChallengeJSONList>(www.downloadHandler.text);
        PracticeChallenges = list.List;

        if (PracticeChallengesAvailable)
        {
            OnPracticeChallengesUpdated?.Invoke();
        }
    }
}
