/*
 * Loads the league of the user's active team and then that league's standings through two chained
 * web requests, and raises OnUpdated once the standings are stored. Start refreshes at once when
 * user teams are already available and subscribes so each later team update repeats the chain.
 * RefreshLeagueTeams builds its URL from LeagueID, so the league request must succeed first; its
 * callback sets LeagueID before calling it.
 */
using System.Collections.Generic;
using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.Networking;

public class LeagueManager : ManualSingleton<LeagueManager>
{
    public long LeagueID
    {
        get; private set;
    }
    public List<LeagueTeamList> LeagueTeams
    {
        get; private set;
    }

    public event System.Action OnUpdated;

    void Start()
    {
        if (ManualSingleton<SelectedGlobals>.Instance.UserTeamsAvailable)
        {
            RefreshLeague();
        }
        ManualSingleton<SelectedGlobals>.Instance.OnUserTeamsUpdated += RefreshLeague;
    }

    public void RefreshLeague()
    {
        AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetLeagueURL(ManualSingleton<SelectedGlobals>.Instance.Team.ActiveUserTeam.id), OnLeagueRequestSuccessful);
    }

    void OnLeagueRequestSuccessful(UnityWebRequest www, object param)
    {
        // long.Parse throws FormatException when the response body is not a whole number, and the
        // standings request is then not made.
        long leagueID = long.Parse(www.downloadHandler.text);
        LeagueID = leagueID;
        RefreshLeagueTeams();
    }

    public void RefreshLeagueTeams()
    {
        AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetLeagueTeamsURL(LeagueID), OnLeagueTeamsRequestSuccessful);
    }

    void OnLeagueTeamsRequestSuccessful(UnityWebRequest www, object param)
    {
        LeagueTeams = JSONList<LeagueTeamList>.Deserialize<LeagueTeamJSONList>(www.downloadHandler.text, false).List;
        if (OnUpdated != null)
        {
            OnUpdated();
        }
    }
}
