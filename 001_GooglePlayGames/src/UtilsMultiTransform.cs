using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Places this transform along its list of positions: position 1.5 is half way between the local
/// positions of positions[1] and positions[2].
/// </summary>
public class UtilsMultiTransform : MonoBehaviour
{
	public Transform[] positions = new Transform[0];
	public float duration = 0.5f;

	float current;
	Coroutine tween;

	public void MoveTo(float pos, bool instant = false)
	{
		if (tween != null)
			StopCoroutine(tween);
		tween = null;
		Place(pos);
	}

	/// <summary>
	/// Moves to pos over duration after delay (a negative duration takes the field); returns the
	/// time until it arrives. onStart runs when the move starts, onComplete when it ends.
	/// </summary>
	public float TweenTo(float pos, Action onStart = null, Action onComplete = null, float delay = 0, GoEaseType ease = default(GoEaseType), float duration = -1)
	{
		if (duration < 0)
			duration = this.duration;
		if (tween != null)
			StopCoroutine(tween);
		tween = null;
		if (!gameObject.activeInHierarchy)
		{
			Place(pos);
			return 0;
		}
		tween = StartCoroutine(Tween(current, pos, onStart, onComplete, delay, duration));
		return delay + duration;
	}

	IEnumerator Tween(float from, float to, Action onStart, Action onComplete, float delay, float duration)
	{
		if (delay > 0)
			yield return new WaitForSeconds(delay);
		if (onStart != null)
			onStart();
		for (float t = 0; t < duration; t += Time.deltaTime)
		{
			Place(Mathf.Lerp(from, to, Mathf.SmoothStep(0, 1, t / duration)));
			yield return null;
		}
		Place(to);
		tween = null;
		if (onComplete != null)
			onComplete();
	}

	void Place(float pos)
	{
		current = pos;
		if (positions.Length == 0)
			return;
		int a = Mathf.Clamp(Mathf.FloorToInt(pos), 0, positions.Length - 1);
		int b = Mathf.Min(a + 1, positions.Length - 1);
		transform.localPosition = Vector3.Lerp(positions[a].localPosition, positions[b].localPosition, pos - a);
	}
}
