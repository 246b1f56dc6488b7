/*
 * Compares two values, negating the result when reversed to flip the order.
 */
using System;

public static class FilterComparer
{
	public static int Compare<T>(bool reversed, T a, T b) where T : IComparable<T>
	{
		var value = a.CompareTo(b);
		return reversed ? -value : value;
	}
}
