/*
 * Keeps the server's list of premium avatar pictures and applies it to the local avatar
 * definitions. A fetch starts when the service starts with a logged-in user and again on every
 * login or register success. Requests go through WebRequestHandler, and a failed request is
 * retried two seconds later. On a non-empty reply it unlocks the entries the server marks as not
 * locked, sets both prices and raises OnAvatarsUpdated. The refreshing field holds the running
 * request, so only one fetch is in flight.
 */
using System.Collections.Generic;
using UnityEngine;
using privivan.gameLobbyLib;

public class AvatarService : ManualSingleton<AvatarService>
{
	public List<PremiumPicture> Avatars { get; private set; }

	public bool AvatarsAvailable
	{
		get { return Avatars != null && Avatars.Count > 0; }
	}

	public System.Action OnAvatarsUpdated;

	private Coroutine refreshing;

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
			//reset since we have a waiting scene coming up
			OnAvatarsUpdated = null;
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
	/// A new login or registration stops any running request and drops the old list. Without
	/// clearing refreshing, Refresh would see a request in flight and skip the fetch for the new
	/// account.
	/// </summary>
	void ClearAndRefresh()
	{
		if (refreshing != null)
		{
			StopCoroutine(refreshing);
		}
		refreshing = null;
		Avatars = null;
		Refresh();
	}

	public void Refresh()
	{
		if (refreshing == null)
		{
			refreshing = AutoSingleton<WebRequestHandler>.Instance.BeginRequest(
				   ManualSingleton<GameGlobals>.Instance.GetAvatarsURL(),
					 OnAvatarsRequestSuccessful,
					 null,
					 (www, param) =>
					{
						// retry a couple seconds later
						refreshing = null;
						this.DelayedAction(2, Refresh);
					},
					 true,
					 true
				);
		}
	}

	private void OnAvatarsRequestSuccessful(UnityEngine.Networking.UnityWebRequest www, object param)
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null, so a
		// reply that arrives after this service is destroyed is ignored.
		if (this == null)
		{
			return;
		}

		refreshing = null;

		AvatarJSONList avatarList = AvatarJSONList.Deserialize<AvatarJSONList>(www.downloadHandler.text);
		Avatars = avatarList.List;

		// An empty reply still replaces Avatars, but it leaves the definitions untouched and
		// raises no update.
		if (AvatarsAvailable)
		{
			foreach (var premiumPicture in Avatars)
			{
				AvatarDefinition avatarDef = AvatarDefinitions.GetDef(premiumPicture.pictureId);
				// GetDef falls back to the first definition for an unknown id, so the id is compared.
				if (avatarDef.Id == premiumPicture.pictureId)
				{
					if (!premiumPicture.locked)
					{
						AvatarDefinitions.Unlock(avatarDef);
					}
					AvatarDefinitions.SetPrice(avatarDef, premiumPicture.price, premiumPicture.fullPrice);
				}
			}

			if (OnAvatarsUpdated != null)
			{
				OnAvatarsUpdated();
			}
		}
	}
}
