using System;
using System.Collections.Generic;

/// <summary>
/// A cache that computes the value of a key with the given function on first access.
/// </summary>
public class Lookup<K, V>
{
	readonly Func<K, V> compute;
	readonly Dictionary<K, V> values = new Dictionary<K, V>();

	public Lookup(Func<K, V> compute)
	{
		this.compute = compute;
	}

	public V this[K key]
	{
		get
		{
			V value;
			if (!values.TryGetValue(key, out value))
			{
				value = compute(key);
				values[key] = value;
			}
			return value;
		}
	}
}
