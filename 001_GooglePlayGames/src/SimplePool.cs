using System.Collections.Generic;

/// <summary>
/// Free and used objects: Add puts a new object in the free list, Pop moves one to used, Discard
/// and DiscardAll move used ones back.
/// </summary>
public class SimplePool<T>
{
	readonly Stack<T> free = new Stack<T>();
	readonly List<T> used = new List<T>();

	public bool IsEmpty()
	{
		return free.Count == 0;
	}

	public void Add(T item)
	{
		free.Push(item);
	}

	public T Pop()
	{
		T item = free.Pop();
		used.Add(item);
		return item;
	}

	public void Discard(T item)
	{
		if (used.Remove(item))
			free.Push(item);
	}

	public void DiscardAll()
	{
		for (int i = used.Count - 1; i >= 0; i--)
			free.Push(used[i]);
		used.Clear();
	}

	public IEnumerable<T> GetUsedObjects()
	{
		return used;
	}
}
