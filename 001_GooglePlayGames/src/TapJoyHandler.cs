/*
 * Connects the Tapjoy SDK and shows a "PostMatch" placement when asked. Start hooks the connect
 * and dismiss events and connects. A successful connection creates and requests the placement and
 * sends the logged-in user's name and rank. TryShow either shows ready content, pausing music and
 * queuing the caller's action, or runs the action at once. On dismissal, the handler resumes
 * music, runs and clears the queued actions, and requests new content.
 */
using System;
using UnityEngine;
using TapjoyUnity;

public class TapJoyHandler : ManualSingleton<TapJoyHandler>
{
    /// <summary>
    /// Callbacks added by TryShow with +=; they run together on the next dismissal and are then
    /// cleared.
    /// </summary>
    private Action OnPlacementContentDismiss;

    void Start()
    {
        Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        Tapjoy.OnConnectFailure += HandleConnectFailure;

        // A static event, so the dismissal of any placement reaches this handler.
        TJPlacement.OnContentDismiss += OnPlacementContentDismiss_Internal;

        if (!Tapjoy.IsConnected)
        {
            Tapjoy.Connect();
        }
    }

    void OnPlacementContentDismiss_Internal(TJPlacement placement)
    {
        // Content is requested again for the dismissed placement only while connected.
        if (Tapjoy.IsConnected)
        {
            placement.RequestContent();
        }

        AutoSingleton<AudioManager>.Instance.ResumeMusic();

        if (OnPlacementContentDismiss != null)
        {
            OnPlacementContentDismiss();
        }

        // Cleared after running, so each queued action fires once.
        OnPlacementContentDismiss = null;
    }

    void OnLevelWasLoaded(int level)
    {
        // Waiting scenes are skipped; every other scene load reconnects if needed.
        if (Scenes.IsWaiting(level))
        {
            return;
        }

        //Reconnect to Tapjoy if not already connected
        if (!Tapjoy.IsConnected)
        {
            Tapjoy.Connect();
        }
    }

    private void HandleConnectSuccess()
    {
        // Reuses an existing placement, so repeated connect successes do not create duplicates.
        PostMatchPlacement = TryCreateAndRequestPlacement(this.PostMatchPlacement, "PostMatch");
        UpdateUserInfo();
    }

    /// <summary>
    /// Indicates whether Tapjoy is connected or not
    /// </summary>
    public bool IsConnected
    {
        get
        {
            return Tapjoy.IsConnected;
        }
    }

    public TJPlacement PostMatchPlacement
    {
        get;
        private set;
    }

    public void HandleConnectFailure()
    {
    }

    void UpdateUserInfo()
    {
        if(ManualSingleton<GameGlobals>.Instance.IsLoggedIn)
        {
            Tapjoy.SetUserID(ManualSingleton<GameGlobals>.Instance.LocalUser.userName);
            // userRank is floored to an int level, so 4.9 becomes 4.
            Tapjoy.SetUserLevel(Mathf.FloorToInt(ManualSingleton<GameGlobals>.Instance.LocalUser.userRank));
        }
    }

    private TJPlacement TryCreateAndRequestPlacement(TJPlacement p, string name)
    {
        if (p == null)
        {
            p = TJPlacement.CreatePlacement(name);

            if (p != null)
            {
                if (Tapjoy.IsConnected)
                {
                    p.RequestContent();
                }
            }
        }

        return p;
    }

    public void TryShow(TJPlacement placement, Action action)
    {
        if (placement == null)
        {
            if (action != null)
            {
                action();
            }
            return;
        }

        // Content is shown only if the user is logged in, displayAdverts is exactly "On" (ordinal
        // and case-sensitive), and content is ready. Otherwise the action runs immediately.
        if (ManualSingleton<GameGlobals>.Instance.IsLoggedIn
            && string.Equals(ManualSingleton<GameGlobals>.Instance.LocalUser.displayAdverts, "On", StringComparison.Ordinal)
            && placement != null && placement.IsContentReady())
        {
            AutoSingleton<AudioManager>.Instance.PauseMusic();
            OnPlacementContentDismiss += action;
            placement.ShowContent(); 
        }
        else if (action != null)
        {
            action();
        }
    }
}
