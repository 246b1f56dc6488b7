/*
 * Debug buttons that send pause, resume or match-event requests to URLs from MatchGlobals through
 * WebRequestHandler. Each request disables the Button on the same GameObject until its success
 * callback runs. That callback re-enables it and applies the result to MatchEvents: pausing with
 * MATCH_PAUSED, resuming, or passing the fetched event data.
 */
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class MatchDebug : MonoBehaviour
{
    // Methods
    public void RequestPause()
    {
        GetComponent<Button>().interactable = false;
        AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<MatchGlobals>.Instance.GetPauseRequestURL(), OnPauseRequestSuccessful);
    }

    public void RequestResume()
    {
        GetComponent<Button>().interactable = false;
        AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<MatchGlobals>.Instance.GetRequestResumeURL(), OnResumeRequestSuccessful);
    }

    public void RequestCommentary()
    {
        GetComponent<Button>().interactable = false;
        AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<MatchGlobals>.Instance.GetBattleEventsURL(), OnCommentaryRequestSuccessful);
    }

    private void OnPauseRequestSuccessful(UnityWebRequest www, object param)
    {
        GetComponent<Button>().interactable = true;
        ManualSingleton<MatchEvents>.Instance.PauseMatch(BattleSyncNotice.BATTLE_STATUS.MATCH_PAUSED);
    }

    private void OnResumeRequestSuccessful(UnityWebRequest www, object param)
    {
        GetComponent<Button>().interactable = true;
        ManualSingleton<MatchEvents>.Instance.ResumeMatch();
    }

    private void OnCommentaryRequestSuccessful(UnityWebRequest www, object param)
    {
        GetComponent<Button>().interactable = true;
        // The response body is parsed as ReturnData, and only its matchEventData is forwarded.
        ReturnData returnData = JsonManager.Deserialize<ReturnData>(www.downloadHandler.text, true);
        ManualSingleton<MatchEvents>.Instance.UpdateEvents(returnData.matchEventData);
    }
}
