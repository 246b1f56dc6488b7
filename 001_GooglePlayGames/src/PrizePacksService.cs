/*
 * Keeps a cached list of the player's unopened prize packs from the server and announces changes
 * through an event. Login, registration, or a HUD update showing more packs than are cached clears
 * the list and fetches it again. A failed fetch schedules another one through a delayed call.
 * Opening or buying a pack sends a request while a waiting state is held, then shows the returned
 * prizes and refreshes the local team data. A reward countdown is kept from server seconds against
 * real time since startup.
 */
using System;
using UnityEngine;
using privivan.gameLobbyLib;
using UnityEngine.Networking;
using System.Collections.Generic;

public class PrizePacksService : ManualSingleton<PrizePacksService>
{
	/// <summary>
	/// Length of one reward period in seconds, used as the divisor for the progress fraction; it is
	/// replaced only when a response carries a frequency code from 1 to 3.
	/// </summary>
	float rewardFrequency = 28800; // 8 hours
	/// <summary>
	/// Absolute due time of the next reward, measured on the Time.realtimeSinceStartup clock.
	/// </summary>
	float nextRewardAt;
	public event Action OnUnopenedPrizePacksUpdated;
	/// <summary>
	/// Handle of the fetch in flight; while it is non-null, Refresh starts nothing.
	/// </summary>
	Coroutine refreshing;

	public bool UnopenedPrizePacksAvailable
	{
		// Null means not yet loaded; an empty list from the server still counts as available.
		get { return UnopenedPrizePackList != null; }
	}
	public List<PrizePack> UnopenedPrizePackList
	{
		get;
		private set;
	}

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
		if (Scenes.IsWaiting(level))
		{
			// Entering the waiting scene drops every subscriber to the update event; any other
			// scene adds the handlers again.
			OnUnopenedPrizePacksUpdated = null;
		}
		else
		{
			RegisterEvents();
		}
	}

	void RegisterEvents()
	{
		ManualSingleton<GameGlobals>.Instance.OnLoginSuccess += ClearAndRefresh;
		ManualSingleton<GameGlobals>.Instance.OnRegisterSuccess += ClearAndRefresh;
		HUDService.OnUpdated += CheckForPrizes;
	}

	void CheckForPrizes()
	{
		if (!UnopenedPrizePacksAvailable)
		{
			return;
		}
		// Only a HUD count above the cached count reloads; for example, 2 cached and 3 on the HUD
		// triggers it, while fewer on the HUD does nothing.
		if (UnopenedPrizePackList.Count < ManualSingleton<HUDService>.Instance.UnopenedPrizePackCount)
		{
			ClearAndRefresh();
		}
	}

	void ClearAndRefresh()
	{
		// Stops the pending fetch so its response cannot fill the cleared list, and nulls the
		// handle so that Refresh is not blocked.
		if (refreshing != null)
		{
			StopCoroutine(refreshing);
		}
		refreshing = null;
		UnopenedPrizePackList = null;
		Refresh();
	}

	public void Refresh()
	{
		if (refreshing == null)
		{
			refreshing = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<GameGlobals>.Instance.GetUnopenedPrizePacksURL(), OnUnopenedPrizePacksRequestSuccessful, null, (www, param) =>
				{
					// The error path clears the handle and schedules Refresh, so fetching repeats
					// until one succeeds.
					refreshing = null;
					this.DelayedAction(2, Refresh);
				}, true, true);
		}
	}

	void OnUnopenedPrizePacksRequestSuccessful(UnityWebRequest www, object param)
	{
		// Unity reports a destroyed component as equal to null, so a response that arrives after
		// destruction is ignored.
		if (this == null)
		{
			return;
		}
		refreshing = null;
		UnopenendPrizePacks unopenedPacks = JsonManager.Deserialize<UnopenendPrizePacks>(www.downloadHandler.text);
		UnopenedPrizePackList = new List<PrizePack>(unopenedPacks.unopenedPacks);
		// For example, 3600 seconds reported at realtime 100 gives a due time of 3700.
		nextRewardAt = unopenedPacks.secondsToNextReward + Time.realtimeSinceStartup;
		// frequency is a code (1 daily, 2 weekly, 3 monthly); 0 (none) keeps the last interval.
		if (unopenedPacks.frequency > 0 && unopenedPacks.frequency < 4)
			rewardFrequency = new float[] { 0, 86400, 604800, 2592000 }[unopenedPacks.frequency];
		if (UnopenedPrizePacksAvailable && OnUnopenedPrizePacksUpdated != null)
		{
			OnUnopenedPrizePacksUpdated();
		}
	}

	public int GetPrizePackCount(PrizePackQuality prizePackQuality)
	{
		int count = 0;
		if (UnopenedPrizePackList != null)
		{
			foreach (PrizePack unopenedPack in UnopenedPrizePackList)
			{
				if (unopenedPack.quality == prizePackQuality)
				{
					count++;
				}
			}
		}
		return count;
	}

	public void OpenPrizePack(PrizePackQuality prizePackQuality)
	{
		// Requires a loaded list; only the first pack of that quality is opened, and if none
		// matches, nothing is sent.
		foreach (PrizePack unopenedPack in  UnopenedPrizePackList)
		{
			if (unopenedPack.quality == prizePackQuality)
			{
				OpenPrizePack(unopenedPack);
				return;
			}
		}
	}

	public void OpenPrizePack(PrizePack prizePack)
	{
		AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.WAITING_FOR_RESPONSE, AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ManualSingleton<GameGlobals>.Instance.GetOpenPrizePackURL(prizePack.id), (www, param) =>
			{
				// The pack leaves the list only after the server confirms, and listeners hear of
				// it before the result dialog is filled.
				UnopenedPrizePackList.Remove(prizePack);
				if (UnopenedPrizePacksAvailable && OnUnopenedPrizePacksUpdated != null)
				{
					OnUnopenedPrizePacksUpdated();
				}
				OnReceivedPrizeList(www, prizePack);
			}, prizePack, OnError, true, true));
	}

	public void BuyPrizePack(PrizePack prizePack)
	{
		// The null param gives OnError no pack to remove, since a bought pack was never in the
		// unopened list.
		AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.WAITING_FOR_RESPONSE, AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetBuyPrizePackURL(prizePack.id), (www, param) =>
			{
				Checkpoint.Economy("Economy_CoinsSpent", "BuyPack");
				OnReceivedPrizeList(www, prizePack);
			}, null, OnError, true, true));
	}

	void OnReceivedPrizeList(UnityWebRequest www, PrizePack prizePack)
	{
		PrizeList prizeList = JSONList<Prize>.Deserialize<PrizeList>(www.downloadHandler.text);
		ManualSingleton<PrizePackResultDialog>.Instance.SetPrizeList(prizeList, prizePack.quality);
		ManualSingleton<LocalTeamLoader>.Instance.Team.RefreshUser();
		ManualSingleton<LocalTeamLoader>.Instance.Team.RefreshUserPlayers();
		ManualSingleton<LocalTeamLoader>.Instance.Team.RefreshUserTeams();
		// Swapping the dialogs is handed to the WaitingManager instead of being run at once.
		AutoSingleton<WaitingManager>.Instance.Then(delegate
			{
				ManualSingleton<QuestionDialog>.Instance.Hide();
				ManualSingleton<PrizePackResultDialog>.Instance.Show();
			});
	}

	public void DebugAddPack(PrizePack prizePack)
	{
		// The same callback serves success and error, so either way the response is logged and the
		// list is fetched again.
		WebRequestHandler.WebRequestCallback callback = (www, param) =>
		{
			Debug.LogError(www.downloadHandler.text);
			ManualSingleton<QuestionDialog>.Instance.Hide();
			Refresh();
		};
		AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.WAITING_FOR_RESPONSE, AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetAddPackURL(prizePack.id), callback, null, callback, true, true));
	}

	void OnError(UnityWebRequest www, object o)
	{
		// A pack that could not be opened leaves the list; the HUD count brings back one still held.
		if (UnopenedPrizePackList.Remove(o as PrizePack) && OnUnopenedPrizePacksUpdated != null)
			OnUnopenedPrizePacksUpdated();
		// Releases the waiting state taken by AddWhile before the error dialog is shown.
		AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.WAITING_FOR_RESPONSE);
		string message = Language.Get("ERROR_OPENING_PRIZE_PACK");
		ManualSingleton<QuestionDialog>.Instance.Show(message, Language.Get("BUTTON_OK"), null, ManualSingleton<QuestionDialog>.Instance.Hide, Language.Get("TITLE_ERROR"));
	}

	public int SecondsToReward()
	{
		// Rounds up and never goes negative; 0.2 seconds left reports 1.
		return Mathf.CeilToInt(Mathf.Max(0.0f, nextRewardAt - Time.realtimeSinceStartup));
	}

	public float PercentLeftTillNextReward()
	{
		// Fraction of the period still remaining; for example, 43200 seconds left of a daily 86400
		// gives 0.5.
		return Mathf.Max(0.0f, nextRewardAt - Time.realtimeSinceStartup) / rewardFrequency;
	}
}
