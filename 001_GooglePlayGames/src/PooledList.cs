using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of instances of GetPrefab() under this transform. Rebuild takes them with
/// NextPooledItem, in display order; discarded ones are hidden and kept for reuse.
/// </summary>
public abstract class PooledList<T> : RebuildableBehaviour where T : Component
{
	readonly SimplePool<T> pool = new SimplePool<T>();

	protected abstract T GetPrefab();

	/// <summary>
	/// Called once for each new instance.
	/// </summary>
	protected virtual void OnItemInstantiated(T item)
	{
	}

	public T NextPooledItem()
	{
		if (pool.IsEmpty())
		{
			T created = Instantiate(GetPrefab(), transform, false);
			OnItemInstantiated(created);
			pool.Add(created);
		}
		T item = pool.Pop();
		item.gameObject.SetActive(true);
		item.transform.SetAsLastSibling();
		return item;
	}

	public IEnumerable<T> GetUsedObjects()
	{
		return pool.GetUsedObjects();
	}

	public void Discard(T item)
	{
		item.gameObject.SetActive(false);
		pool.Discard(item);
	}

	public void DiscardAll()
	{
		foreach (T item in pool.GetUsedObjects())
			item.gameObject.SetActive(false);
		pool.DiscardAll();
	}
}
