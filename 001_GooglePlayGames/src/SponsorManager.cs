/*
 * Holds the current sponsor name and tells listeners when a new one arrives. When MatchGlobals
 * exists, its setup start triggers a web request to the sponsor status URL. The response body
 * becomes Sponsor before OnSponsorReceived fires. A scene load for which Scenes.IsWaiting is true
 * drops every listener, and any other load subscribes again.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class SponsorManager : ManualSingleton<SponsorManager>
{
    public const string DefaultSponsor = "DEFAULT";

    private string sponsor = DefaultSponsor;

    public string Sponsor { get { return sponsor; } }

    public Action OnSponsorReceived;

    private void Start()
    {
        RegisterEvents();
    }

    private void OnLevelWasLoaded(int level)
    {
        if (Scenes.IsWaiting(level))
        {
            OnSponsorReceived = null;
            return;
        }

        RegisterEvents();
    }

    private void RegisterEvents()
    {
        if (ManualSingleton<MatchGlobals>.Instance != null)
        {
            ManualSingleton<MatchGlobals>.Instance.OnSetupBegan += GetSponsorStatus;
        }
    }

    private void GetSponsorStatus()
    {
        AutoSingleton<WebRequestHandler>.Instance.BeginRequest(
            ManualSingleton<MatchGlobals>.Instance.GetSponsorStatusURL(), OnSponsorStatusReceived);
    }

    private void OnSponsorStatusReceived(UnityWebRequest www, object param)
    {
        sponsor = www.downloadHandler.text;

        if (OnSponsorReceived != null)
        {
            OnSponsorReceived();
        }
    }
}
