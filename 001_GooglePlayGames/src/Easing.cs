public static class Easing
{
	public enum Types
	{
		Quadratic
	}

	/// <summary>
	/// Eases t (0 to 1) in, then out: slow at both ends, 0.5 at the middle.
	/// </summary>
	public static float EaseInOut(float t, Types type)
	{
		t *= 2;
		if (t < 1)
			return 0.5f * t * t;
		t -= 1;
		return -0.5f * (t * (t - 2) - 1);
	}
}
