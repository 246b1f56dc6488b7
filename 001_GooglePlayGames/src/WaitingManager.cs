/*
 * Tracks pending operations, each keyed by a WaitingFor value. Adding or removing one raises
 * OnWaitChanged with the text for the highest-valued pending item. Removing the last one raises
 * OnWaitFinished and then runs the actions queued with Then. AddWhile keeps an item pending for as
 * long as a coroutine runs, hosting the wait on the WebRequestHandler object. When a waiting scene
 * loads, both public events lose all their subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaitingManager : AutoSingleton<WaitingManager>
{
	private Dictionary<WaitingFor, WaitingFor> InProgressOperations = new Dictionary<WaitingFor, WaitingFor>();

	public event Action<string> OnWaitChanged;
	public event Action OnWaitFinished;
	private event Action then;

	public bool IsWaiting
	{
		get { return InProgressOperations.Count > 0; }
	}

	public bool IsWaitingFor(WaitingFor item)
	{
		return InProgressOperations.ContainsKey(item);
	}

	void Start()
	{
		AutoSingleton<ApplicationEvents>.Instance.LevelWasLoaded += OnLevelWasLoadedEvenWhenDisabled;
	}

	/// <summary>
	/// A null coroutine adds nothing, so no wait message appears for it.
	/// </summary>
	public void AddWhile(WaitingFor message, Coroutine coroutine)
	{
		if (coroutine == null)
			return;

		AutoSingleton<WebRequestHandler>.Instance.StartCoroutine(WaitAndRemove(message, coroutine));
	}

	IEnumerator WaitAndRemove(WaitingFor message, Coroutine coroutine)
	{
		Add(message);
		yield return coroutine;
		Remove(message);
	}

	public void Add(WaitingFor message)
	{
		// Duplicates collapse into one entry, so a single Remove clears an item however many times
		// it was added.
		if (!InProgressOperations.ContainsKey(message))
			InProgressOperations.Add(message, message);

		RefreshMessage();
	}

	public void Remove(WaitingFor message)
	{
		if (!InProgressOperations.ContainsKey(message))
			return;

		InProgressOperations.Remove(message);
		if (InProgressOperations.Count == 0)
		{
			if (OnWaitFinished != null)
				OnWaitFinished();

			if (then != null)
			{
				var queued = then;
				then = null;
				// then is cleared before it is invoked, so each queued action runs only once.
				queued();
			}
		}
		else
			RefreshMessage();
	}

	public void Then(Action action)
	{
		if (InProgressOperations.Count == 0)
		{
			action();
			return;
		}

		then += action;
	}

	void RefreshMessage()
	{
		if (OnWaitChanged != null)
			OnWaitChanged(GetMessage());
	}

	void OnLevelWasLoadedEvenWhenDisabled(int level)
	{
		if (Scenes.IsWaiting(level))
		{
			this.OnWaitChanged = null;
			this.OnWaitFinished = null;
		}
	}

	public string GetMessage()
	{
		var message = string.Empty;
		// Starts at -1 so that any pending item wins; for example, items valued 2 and 5 give the
		// text for 5.
		var highestCount = (WaitingFor)(-1);
		foreach (var item in InProgressOperations.Values)
		{
			if ((int)item > (int)highestCount)
			{
				highestCount = item;
			}
		}

		message = Language.GetEnum(highestCount);
		return message;
	}
}
