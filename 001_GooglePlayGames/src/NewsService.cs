/*
 * Loads news when the user is logged in at Start, or later on login or registration. It requests a
 * cycle time and the article list, merges the returned articles and keeps them sorted by ascending
 * ID, then raises OnUpdated. The ticker and headline read from that sorted list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using privivan.gameLobbyLib;

using UnityEngine.Networking;

public class NewsService : ManualSingleton<NewsService>
{
    private const float RetryTime = 5;

    /// <summary>
    /// Starts at RetryTime and is replaced by the server's value once the cycle-time request
    /// succeeds.
    /// </summary>
    private float cycleTime = RetryTime;

    public bool NewsArticlesAvailable { get { return NewsArticles != null && NewsArticles.Count > 0; } }
    public List<NewsArticlesResponse.NewsArticle> NewsArticles { get; private set; }
    public float CycleTime { get { return cycleTime; } }

    public event Action OnUpdated;

    void Start()
    {
        RegisterEvents();

        if (ManualSingleton<GameGlobals>.Instance.IsLoggedIn)
        {
            Refresh();
        }
    }

    void OnLevelWasLoaded(int level)
    {
        // The waiting scene drops the login listeners; every other scene adds them again.
        if (Scenes.IsWaiting(level)) return;

        // Handlers are added again after each non-waiting scene load.
        RegisterEvents();
    }

    void RegisterEvents()
    {
        ManualSingleton<GameGlobals>.Instance.OnLoginSuccess += Refresh;
        ManualSingleton<GameGlobals>.Instance.OnRegisterSuccess += Refresh;
    }

    void Refresh()
    {
        AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetNewsCycleTimeURL(), OnNewsCycleTimeRequestSuccessful, null);

        if (!NewsArticlesAvailable)
        {
            AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<GameGlobals>.Instance.GetNewsArticlesURL(), OnNewsArticlesRequestSuccessful, null);
        }else{
            // After the ascending sort, the last article has the highest ID, and that ID is passed
            // when building the articles URL.
            AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<GameGlobals>.Instance.GetNewsArticlesURL(NewsArticles[NewsArticles.Count - 1].articleID), OnNewsArticlesRequestSuccessful, null);
        }
        
    }

    private void OnNewsCycleTimeRequestSuccessful(UnityWebRequest www, object param)
    {
        // Unity reports a destroyed object as null, so a reply that arrives after destruction is
        // ignored.
        if (this == null) return; //prevention of async issues
        float.TryParse(www.downloadHandler.text, out cycleTime);
    }

    private void OnNewsArticlesRequestSuccessful(UnityWebRequest www, object param)
    {
        if (this == null) return; //prevention of async issues
        var response = JsonManager.Deserialize<NewsArticlesResponse>(www.downloadHandler.text);

        if (NewsArticles == null) NewsArticles = new List<NewsArticlesResponse.NewsArticle>();

        NewsArticles.AddRange(response.theNewsArticles);
        NewsArticles.Sort((NewsArticlesResponse.NewsArticle a, NewsArticlesResponse.NewsArticle b) => { return a.articleID.CompareTo(b.articleID); });
        if(NewsArticlesAvailable && OnUpdated != null) OnUpdated();
    }

    public NewsArticlesResponse.NewsArticle GetNextTickerArticle(int lastArticleID)
    {
        int index = NewsArticles.FindIndex((NewsArticlesResponse.NewsArticle item) => { return item.articleID == lastArticleID; });

        // An ID that isn't found gives -1, which becomes the first article, and the last article
        // wraps to the first. For example, with IDs [3, 7, 9], passing 9 returns the article with
        // ID 3.
        index++;
        if(index >= NewsArticles.Count) index = 0;

        return NewsArticles[index];
    }

    public NewsArticlesResponse.NewsArticle GetHeadlineArticle()
    {
        // Because the list is sorted, this returns the article with the lowest ID.
        return NewsArticles[0];
    }
}
