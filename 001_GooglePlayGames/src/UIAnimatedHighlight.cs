/*
 * Highlight and Off both go through MoveTo, which drives a UtilsVelocityEase in local-position
 * mode. It either snaps at once when instant is set, or starts an ease from the current position
 * that carries on with the ease's existing velocity. Flash keeps one blink coroutine, stopping any
 * earlier one first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A highlight that glides (posEase) to the selected item and takes its backdrop's size; Flash
/// blinks an icon for a while.
/// </summary>
public class UIAnimatedHighlight : MonoBehaviour
{
	public UtilsVelocityEase posEase;
	/// <summary>
	/// The next move jumps instead of gliding.
	/// </summary>
	public bool instant;
	const float flashInterval = 0.2f;

	Coroutine flash;

	UtilsVelocityEase Ease
	{
		get
		{
			// The ease is found on this GameObject or added to it on first use.
			if (posEase == null)
				posEase = GetComponent<UtilsVelocityEase>() ?? gameObject.AddComponent<UtilsVelocityEase>();
			return posEase;
		}
	}

	public void Highlight(RectTransform target, RectTransform background)
	{
		RectTransform rt = (RectTransform)transform;
		rt.sizeDelta = background.rect.size;
		// The backdrop's world position is turned into the parent's local space because the ease
		// moves localPosition.
		Vector3 local = rt.parent != null ? rt.parent.InverseTransformPoint(background.position) : background.position;
		MoveTo(local);
	}

	public void Off(Vector2 target)
	{
		MoveTo(target);
	}

	void MoveTo(Vector2 position)
	{
		UtilsVelocityEase ease = Ease;
		ease.mode = UtilsVelocityEase.Modes.LocalPosition;
		if (instant)
		{
			// Clearing the flag here means only the next move jumps.
			instant = false;
			ease.current = position;
			ease.velocity = Vector2.zero;
			ease.target = position;
			transform.localPosition = new Vector3(position.x, position.y, transform.localPosition.z);
			ease.enabled = false;
			return;
		}
		ease.current = transform.localPosition;
		// The velocity passed in is the ease's current one, so retargeting mid-glide keeps its
		// speed.
		ease.Begin(position, ease.velocity);
	}

	public void Flash(float duration, Image icon)
	{
		if (icon == null)
			return;
		if (flash != null)
			StopCoroutine(flash);
		flash = StartCoroutine(Blink(duration, icon));
	}

	IEnumerator Blink(float duration, Image icon)
	{
		// Toggles every 0.2 s, so a duration of 1 gives five toggles.
		for (float t = 0; t < duration; t += flashInterval)
		{
			icon.enabled = !icon.enabled;
			yield return new WaitForSeconds(flashInterval);
		}
		// The icon ends visible whatever the number of toggles.
		icon.enabled = true;
		flash = null;
	}
}
