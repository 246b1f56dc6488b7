/*
 * Wraps a readiness check and runs queued actions when PushUpdate is called. DoOnce runs an action
 * now if the check passes, or else once at the next push. DoAlways runs it now if ready and again
 * on every push. AllowOneUntilUpdated hands each caller the same coroutine until a push clears it.
 */
using System;
using UnityEngine;

public class Watcher
{
	private CheckDelegate check;
	private Action OnUpdatedOnce, OnUpdatedAlways;
	private Coroutine coroutine;

	public Watcher(CheckDelegate checkDelegate)
	{
		check = checkDelegate;
	}

	public bool Available
	{
		get
		{
			return check();
		}
	}

	public Coroutine AllowOneUntilUpdated(CoroutineDelegate coroutineDelegate)
	{
		if(coroutine == null)
			coroutine = coroutineDelegate();
		return coroutine;
	}

	public void PushUpdate()
	{
		coroutine = null;
		if(OnUpdatedOnce != null)
		{
			OnUpdatedOnce();
			OnUpdatedOnce = null;
		}
		if(OnUpdatedAlways != null)
		{
			OnUpdatedAlways();
		}
	}

	public void DoOnce(Action action)
	{
		if(Available)
		{
			action();
		}
		else
		{
			OnUpdatedOnce += action;
		}
	}

	public void DoAlways(Action action)
	{
		OnUpdatedAlways += action;
		if(Available)
		{
			action();
		}
	}

	public void ClearActions()
	{
		OnUpdatedOnce = null;
		OnUpdatedAlways = null;
	}

	public delegate bool CheckDelegate();
	public delegate Coroutine CoroutineDelegate();
}
