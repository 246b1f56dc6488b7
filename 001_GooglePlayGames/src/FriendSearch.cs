/*
 * Searches users by name one page at a time and adds each page to Results. FindFriends resets the
 * search and starts the first page. MoreResults asks for the next page, using the current result
 * count as the offset. An empty page ends paging, and signing out clears the results.
 */
using privivan.gameLobbyLib;
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

public class FriendSearch : AutoSingleton<FriendSearch>
{
    public event Action OnUpdated;

    public List<User> Results
    {
        get
        {
            return results;
        }
    }

    private string NameSearch;
    private List<User> results = new List<User>();
    private bool maxReached;

    private UnityEngine.Coroutine searchRequest;

    private void Start()
    {
        RegisterEvents();
    }

    private void OnLevelWasLoaded(int level)
    {
        if (Scenes.IsWaiting(level))
        {
            OnUpdated = null;
            return;
        }

        RegisterEvents();
    }

    private void RegisterEvents()
    {
        ManualSingleton<GameGlobals>.Instance.OnSignOut += OnSignOut;
    }

    private void OnSignOut()
    {
        results.Clear();
        if (OnUpdated != null)
        {
            OnUpdated();
        }
    }

    public UnityEngine.Coroutine FindFriends(string nameSearch)
    {
        // The search text is URL-escaped once and reused for every page of this search.
        NameSearch = UnityEngine.WWW.EscapeURL(nameSearch);
        results.Clear();
        maxReached = false;

        // The previous search's request coroutine is stopped so that a new page request can start.
        if (searchRequest != null)
        {
            StopCoroutine(searchRequest);
            searchRequest = null;
        }

        Checkpoint.Friends("Friends_FindFriend");

        // MoreResults starts because searchRequest is null and maxReached is false; OnUpdated
        // fires right away so listeners see the cleared list.
        UnityEngine.Coroutine BeginRequest = MoreResults();
        if (OnUpdated != null)
        {
            OnUpdated();
        }

        return BeginRequest;
    }

    public UnityEngine.Coroutine MoreResults()
    {
        // Only one page request runs at a time. The offset is results.Count, so after 20 results
        // the next request passes 20.
        if (searchRequest == null && !maxReached)
        {
            searchRequest = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetFriendsSearchURL(ManualSingleton<GameGlobals>.Instance.LocalUser.id, NameSearch, results.Count), OnFriendSearchSuccessful);
        }

        return searchRequest;
    }

    private void OnFriendSearchSuccessful(UnityWebRequest www, object param)
    {
        if (this == null)
        {
            return;
        }

        UserJSONList list = JSONList<User>.Deserialize<UserJSONList>(www.downloadHandler.text);
        // An empty page ends paging; the "no users found" dialog appears only when the search
        // returned nothing at all.
        if (list.List.Count == 0)
        {
            maxReached = true;

            if (results.Count == 0)
            {
                ManualSingleton<DismissableDialog>.Instance.Show(Language.Get("NO_USERS_FOUND_TITLE"), Language.Get("NO_USERS_FOUND"));
            }
        }
        else
        {
            results.AddRange(list.List);
            if (OnUpdated != null)
            {
                OnUpdated();
            }
        }

        // Cleared last so that the next MoreResults call can start a new page.
        searchRequest = null;
    }
}
