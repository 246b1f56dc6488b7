/*
 * Keeps a static list of tips fetched from the server and returns a random one, or a localized
 * default when none are loaded. Fetching starts at Start if the user is already logged in, and
 * after each login. The static refreshing field blocks overlapping requests, and a failure clears
 * it and retries after two seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

public class TipOfTheDayService : ManualSingleton<TipOfTheDayService> {
	public static List<string> tips = new List<string>();
	public static string Tip{ 
		get{
			if(tips.Count == 0){
				return Language.Get("DEFAULT_TIP"); 
			}
			// Integer Random.Range excludes the maximum, so three tips give index 0, 1 or 2.
			return tips[Random.Range(0,tips.Count)]; 
		}}
	// Use this for initialization
	void Start () {
		RegisterEvents();
		if(GameGlobals.Instance.IsLoggedIn)
		{
			Refresh();
		}
	}

	void OnLevelWasLoaded( int level )
	{
		if(Scenes.IsWaiting(level))
            return;

        RegisterEvents();
	}

	void RegisterEvents()
	{
		GameGlobals.Instance.OnLoginSuccess += Refresh;
	}

	static Coroutine refreshing = null;
	public void Refresh()
	{
		if(refreshing!=null)
			return;

		refreshing = WebRequestHandler.Instance.BeginRequest( 
			ServerInfo.GetTipsOfTheDayURL(), 
			OnTipsRecieved, 
			null,
			(www,param)=>
			{
				refreshing = null;
				this.DelayedAction( 2f, Refresh );
				return;
			}, 
			true, 
			true );
	}

	private void OnTipsRecieved(UnityEngine.Networking.UnityWebRequest www, object param)
	{
		refreshing = null;

		object[] result = JsonReader.Deserialize(www.downloadHandler.text) as object[];
		// An empty array leaves the previous tips in place.
		if(result.Length>0)
        {
            tips.Clear(); 
			for(int i=0;i<result.Length;i++)
            {tips.Add(result[i].ToString()); }            
        }
	}
}
