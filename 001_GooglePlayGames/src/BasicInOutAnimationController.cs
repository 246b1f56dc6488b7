using UnityEngine;

/// <summary>
/// Shows at once and hides HideDelay seconds after Hide, read when the delay runs, so it may be
/// set just after Hide.
/// </summary>
public class BasicInOutAnimationController : InOutAnimationController
{
	public float HideDelay;

	float hideStart;

	protected override void Init()
	{
	}

	protected override void OnShow()
	{
	}

	protected override void OnHide()
	{
		hideStart = Time.time;
	}

	protected override States Refresh()
	{
		if (IsShowing())
			return States.Showing;
		return Time.time - hideStart >= HideDelay ? States.Hidden : States.TransitioningToHidden;
	}
}
