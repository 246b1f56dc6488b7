/*
 * Loads the leaderboard for one category page by page, appending rows to Results and raising
 * OnUpdated when the list is cleared and after each page. Changing Choice or calling
 * GetLeaderboard starts over. MoreResults asks for the next page at offset Results.Count unless a
 * request is running or the end was reached. A page shorter than 25 rows, or an empty one, ends
 * paging.
 */
using System.Collections.Generic;
using UnityEngine;
using privivan.gameLobbyLib;

using LSC = privivan.gameLobbyLib.LeaderBoardChoices;

public class Leaderboards : AutoSingleton<Leaderboards>
{
  public event System.Action OnUpdated;

  bool maxReached = false;
  public bool MaxReached { get { return maxReached; } }

  int pageSize = 25;
  List<User> results = new List<User>();
  public List<User> Results { get { return results; } }

  Coroutine leaderboardRequest;

  LSC.SELECTION_CHOICE choice;
  public LSC.SELECTION_CHOICE Choice
  {
    get
    {
      return choice;
    }
    set
    {
      // Assigning the current value does nothing; a new value reloads through GetLeaderboard,
      // which stores it.
      if (this.choice != value)
      {
        GetLeaderboard(value);
      }
    }
  }

  void OnLevelWasLoaded(int level)
  {
    if (Scenes.IsWaiting(level))
    {
      OnUpdated = null;
    }
  }

  public Coroutine GetLeaderboard(LSC.SELECTION_CHOICE newChoice)
  {
    choice = newChoice;
    results.Clear();
    maxReached = false;
    if (OnUpdated != null)
    {
      OnUpdated();
    }

    // Stopping and nulling the running request lets MoreResults start one for the new choice.
    if (leaderboardRequest != null)
    {
      StopCoroutine(leaderboardRequest);
      leaderboardRequest = null;
    }

    Checkpoint.Friends("Leaderboard_" + choice.ToString());
    return MoreResults();
  }

  public Coroutine MoreResults()
  {
    if (leaderboardRequest == null && !maxReached)
    {
      // The offset is the rows kept so far: after one full page of 25 with the user's own row
      // removed, the next request starts at 24.
      leaderboardRequest = WebRequestHandler.Instance.BeginRequest(ServerInfo.GetLeaderboardsURL(GameGlobals.Instance.LocalUser.id, choice, results.Count, pageSize), OnLeaderboardsSuccessful);
    }
    return leaderboardRequest;
  }

  void OnLeaderboardsSuccessful(UnityEngine.Networking.UnityWebRequest www, object param)
  {
    // Unity's equality treats a destroyed component as null, so a late page is dropped.
    if (this == null) { return; }

    var response = UserJSONList.Deserialize<UserJSONList>(www.downloadHandler.text);
    if (response.List.Count == 0)
    {
      maxReached = true;
    }
    else
    {
      // Measured before the user's own row is removed, so a full page keeps paging.
      maxReached = response.List.Count < pageSize;
      // the first entry carries the local user's own leaderboard info
      if (!string.IsNullOrEmpty(response.List[0].leaderboardPosition))
      {
        GameGlobals.Instance.LocalUser.leaderboardPosition = response.List[0].leaderboardPosition;
        GameGlobals.Instance.LocalUser.leaderboardScore = response.List[0].leaderboardScore;
        response.List.RemoveAt(0);
      }
      results.AddRange(response.List);
    }

    if (OnUpdated != null)
    {
      OnUpdated();
    }
    // Cleared last, so the next MoreResults can page again.
    leaderboardRequest = null;
  }
}
