/*
 * Animates a spinning ring and two action icons on a player marker. Three Motion animations are
 * built on first access and then cached. The first fades in and shrinks the ring together with the
 * first icon. The second does the same for the second icon alone. The third fades out whatever is
 * still visible.
 */
using UnityEngine;

public class MatchActionIndicator : PlayerPosition
{
	private const float DegreesPerSecond = 90.0f;
	private const float LargeIconScale = 2.0f;
	private const float SmallIconScale = 1.0f;

	public CanvasGroup Ring;
	public MatchActionIcon Icon1;
	public MatchActionIcon Icon2;

	public const float FadeTime = 0.3f;

	public Motion Icon1InAnimation
	{
		get
		{
			if (icon1InAnimation == null)
			{
				icon1InAnimation = new Motion();
				icon1InAnimation.Name = "MatchActionIndicator Icon1InAnimation";

				// The rate passed is 1 / FadeTime, about 3.33, the reciprocal of the 0.3-second
				// fade.
				icon1InAnimation
					.InNormalizedTime<object>(1.0f / FadeTime)
					.Sample(
						delegate (float time)
						{
							// SmoothStep eases alpha up from 0 to 1, and scale falls from 2 to 1
							// as alpha rises. At time 0.5, alpha is 0.5 and scale is 1.5.
							float alpha = Mathf.SmoothStep (0.0f, 1.0f, time);
							float scale = Mathf.Lerp (LargeIconScale, SmallIconScale, alpha);

							Ring.transform.localScale = new Vector3 (
								scale,
								scale,
								scale);
							Ring.alpha = alpha;

							Icon1.transform.localScale = new Vector3 (
								scale,
								scale,
								scale);
							Icon1.Group.alpha = alpha;

							return time;
						}
					);
			}

			return icon1InAnimation;
		}
	}

	public Motion Icon2InAnimation
	{
		get
		{
			if (icon2InAnimation == null)
			{
				icon2InAnimation = new Motion();
				icon2InAnimation.Name = "MatchActionIndicator Icon2InAnimation";

				icon2InAnimation
					.InNormalizedTime<object>(1.0f / FadeTime)
					.Sample(
						delegate (float time)
						{
							float alpha = Mathf.SmoothStep (0.0f, 1.0f, time);
							float scale = Mathf.Lerp (LargeIconScale, SmallIconScale, alpha);

							Icon2.transform.localScale = new Vector3 (
								scale,
								scale,
								scale);
							Icon2.Group.alpha = alpha;

							return time;
						}
					);
			}

			return icon2InAnimation;
		}
	}

	public Motion OutAnimation
	{
		get
		{
			if (outAnimation == null)
			{
				outAnimation = new Motion();
				outAnimation.Name = "MatchActionIndicator OutAnimation";

				outAnimation
					.InNormalizedTime<object>(1.0f / FadeTime)
					.Sample(
						delegate (float time)
						{
							float alpha = Mathf.SmoothStep (1.0f, 0.0f, time);
							float scale = Mathf.Lerp (LargeIconScale, SmallIconScale, alpha);

							// HACK Only quickout once a certain animation progress has happened
							if (Ring.alpha > 0.0f)
							{
								Ring.alpha = alpha;
							}

							if (Icon1.Group.alpha > 0.0f)
							{
								Icon1.Group.alpha = alpha;
							}

							if (Icon2.Group.alpha > 0.0f)
							{
								Icon2.Group.alpha = alpha;
							}
							
							return time;
						}
					);
			}

			return outAnimation;
		}
	}

	private Motion icon1InAnimation;
	private Motion icon2InAnimation;
	private Motion outAnimation;

	public void Clear()
	{
		Ring.alpha = 0.0f;
		Icon1.Clear();
		Icon2.Clear();
	}

	private void Update()
	{
		// The angle is computed from time since level load instead of being added each frame,
		// which gives 90 degrees per second. After 2 seconds, the ring sits at 180 degrees.
		Ring.transform.localRotation = Quaternion.AngleAxis(Time.timeSinceLevelLoad * DegreesPerSecond, Vector3.forward);
	}
}
