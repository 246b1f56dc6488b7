using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A gate held shut by any number of locks: WaitForResumeSignal waits until every lock taken with
/// GetPooledLock has been released. Released locks are reused.
/// </summary>
public class CoroutineMultiPauser
{
	public class Lock
	{
		internal CoroutineMultiPauser owner;
		internal bool held;

		public void Release()
		{
			if (!held)
				return;
			held = false;
			owner.heldCount--;
			owner.pool.Push(this);
		}
	}

	int heldCount;
	readonly Stack<Lock> pool = new Stack<Lock>();

	public Lock GetPooledLock()
	{
		Lock l = pool.Count > 0 ? pool.Pop() : new Lock { owner = this };
		l.held = true;
		heldCount++;
		return l;
	}

	public Coroutine WaitForResumeSignal(MonoBehaviour host)
	{
		return host.StartCoroutine(Wait());
	}

	IEnumerator Wait()
	{
		while (heldCount > 0)
			yield return null;
	}
}
