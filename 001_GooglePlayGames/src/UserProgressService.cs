/*
 * Fetches the user's progress into a static field and raises OnOnProgressUpdated after each
 * successful load. Login and registration stop any request in flight and fetch again. The
 * refreshing field blocks overlapping requests, and a failure clears it and retries after two
 * seconds through the static Refresh.
 */
using UnityEngine;
using privivan.gameLobbyLib;

/// <summary>
/// User progress service.
/// </summary>
public class UserProgressService : ManualSingleton<UserProgressService> {
	public event System.Action OnOnProgressUpdated;

	private static UserProgressTrack progress;

	public static int GetNumNonPracticeGamesPlayed()
	{
		// Sums the casual, ladder, friend and solo challenge counts, and returns 0 until progress
		// has loaded.
		if(progress !=null)
			return progress.gamesPlayedCasual + progress.gamesPlayedChallengeLadder + progress.gamesPlayedFriend + progress.gamesPlayedSoloChallenge;
		return 0;
	}

	private Coroutine refreshing = null;//AKA Busy
	// Use this for initialization
	void Start () {
		RegisterEvents();
		if(GameGlobals.Instance.IsLoggedIn) 
		{
			DoRefresh();
		}
	}

	void OnLevelWasLoaded( int level )
	{
		if( Scenes.IsWaiting( level ) )
        {
            // Waiting scenes drop all progress listeners and skip registering the login handlers
            // again.
            OnOnProgressUpdated = null;
            return;
        }
			
		RegisterEvents();
	}

	void RegisterEvents()
	{
		GameGlobals.Instance.OnLoginSuccess += ClearAndRefresh;
		GameGlobals.Instance.OnRegisterSuccess += ClearAndRefresh;
	}

	void ClearAndRefresh()
	{
		if(refreshing != null)
		{
			StopCoroutine(refreshing);
		}
		refreshing = null;
		progress = null;
		DoRefresh();
	}

	public static void Refresh()
    {
		if(UserProgressService.Instance!=null)
			UserProgressService.Instance.DoRefresh();
	}

	void DoRefresh()
	{
		//if busy on this service return
		if(refreshing != null)
			return;

		refreshing = WebRequestHandler.Instance.BeginRequest(GameGlobals.Instance.GetProgressURL(), OnProgressSuccessful, null, (www,param)=>
        {
            refreshing = null;
            this.DelayedAction(2f, Refresh);
        }, true, true);
	}

	void OnProgressSuccessful(UnityEngine.Networking.UnityWebRequest www, object param )
	{
		//scene changed while waiting for response
		if(this == null)
			return;

		refreshing = null;
		progress = JsonManager.Deserialize<UserProgressTrack>( www.downloadHandler.text );

		if(OnOnProgressUpdated != null)
			OnOnProgressUpdated();

		CheckAndAskRateUs.CheckSurvey();
	}
}
