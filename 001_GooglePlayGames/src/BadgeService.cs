/*
 * Keeps the server's badge list and copies it onto the local badge definitions. Start, when the
 * user is logged in, and each login or register success trigger a fetch from the badges URL
 * through WebRequestHandler. A failed request clears the in-flight marker and tries again two
 * seconds later. A successful reply replaces Badges, unlocks each matching badge the server
 * reports as not locked, copies both prices onto its definition and then raises OnBadgesUpdated.
 */
using System.Collections.Generic;
using UnityEngine;
using privivan.gameLobbyLib;

public class BadgeService : ManualSingleton<BadgeService>
{
	public List<Badge> Badges { get; private set; }
	
	public bool BadgesAvailable
	{
		get { return Badges != null && Badges.Count > 0; }
	}
	
	public System.Action OnBadgesUpdated;
	
	private Coroutine refreshing;
	
	void Start()
	{
		RegisterEvents();
		
		if(ManualSingleton<GameGlobals>.Instance.IsLoggedIn)
		{
			Refresh();
		}
	}
	
	void OnLevelWasLoaded(int level)
	{
		if(Scenes.IsWaiting(level))
		{
			//reset since we have a waiting scene coming up
			OnBadgesUpdated = null;
		}
		else
		{ //otherwise quickly reregister then refresh
			RegisterEvents();
		}
	}
	
	void RegisterEvents()
	{
		ManualSingleton<GameGlobals>.Instance.OnLoginSuccess += ClearAndRefresh;
		ManualSingleton<GameGlobals>.Instance.OnRegisterSuccess += ClearAndRefresh;
	}
	
	/// <summary>
	/// Stopping the coroutine and nulling refreshing lets Refresh start a new request at once.
	/// Otherwise its guard would keep the previous account's fetch as the only one.
	/// </summary>
	void ClearAndRefresh()
	{
		if(refreshing != null)
		{
			StopCoroutine(refreshing);
		}
		refreshing = null;
		Badges = null;
		Refresh();
	}
	
	public void Refresh()
	{
		if(refreshing == null)
		{
			refreshing = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(
				ManualSingleton<GameGlobals>.Instance.GetBadgesURL(),
				OnBadgesRequestSuccessful,
				null,
				(www, param) =>
				{ //retry a couple seconds later
					refreshing = null;
					this.DelayedAction(2,Refresh);
				},
				true,
				true
			);
		}
	}
	
	private void OnBadgesRequestSuccessful(UnityEngine.Networking.UnityWebRequest www, object param)
	{
		// A destroyed Unity object compares equal to null, so a late reply after teardown returns
		// here before it touches any state.
		if(this == null)
		{
			return;
		}
		
		refreshing = null;
		
		BadgeJSONList badgeList = BadgeJSONList.Deserialize<BadgeJSONList>(www.downloadHandler.text);
		Badges = badgeList.List;
		
		// When the reply is empty, Badges is still replaced, but the definitions and listeners are
		// left alone.
		if(BadgesAvailable)
		{
            foreach(var badge in Badges)
            {
            	BadgeDefinition badgeDef = BadgeDefinitions.GetDef(badge.badgeId);
            	// GetDef falls back to the first definition for an unknown id, so the id is compared.
            	if(badgeDef.Id == badge.badgeId)
            	{
            		if(!badge.locked)
            		{
            			BadgeDefinitions.Unlock(badgeDef);
            		}
            		badgeDef.FullPrice = badge.fullPrice;
            		badgeDef.Price = badge.price;
            	}
            }
			
			if(OnBadgesUpdated != null)
			{
				OnBadgesUpdated();
			}
		}
	}
}
