using UnityEngine;

public static class Tween
{
	/// <summary>
	/// Unclamped: t outside 0..1 extrapolates.
	/// </summary>
	public static float Lerp(float from, float to, float t)
	{
		return from + (to - from) * t;
	}

	public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
	{
		return from + (to - from) * t;
	}
}
