using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A reusable animation step run as a coroutine: First runs at the start, Sample each frame with
/// the normalized time (0 to 1, advancing at the InNormalizedTime rate, per second), While may end
/// it early, Then runs at the end. Each setter replaces the earlier one. What Sample returns is
/// yielded when it is a yield instruction, so a step without a rate can tick forever.
/// </summary>
public class Motion
{
	public string Name;

	Action first;
	Func<float, object> sample;
	Func<float, object, bool> whileCondition;
	Action then;
	float rate;

	MonoBehaviour host;
	Coroutine running;

	public Motion First(Action action)
	{
		first = action;
		return this;
	}

	public Motion Sample<T>(Func<float, T> sampler)
	{
		sample = time => sampler(time);
		return this;
	}

	public Motion Sample(Func<float, object> sampler)
	{
		sample = sampler;
		return this;
	}

	public Motion While(Func<float, object, bool> condition)
	{
		whileCondition = condition;
		return this;
	}

	public Motion Then(Action action)
	{
		then = action;
		return this;
	}

	/// <summary>
	/// rate is 1 over the duration in seconds; it also changes a running step.
	/// </summary>
	public Motion InNormalizedTime(float rate)
	{
		this.rate = rate;
		return this;
	}

	public Motion InNormalizedTime<T>(float rate)
	{
		return InNormalizedTime(rate);
	}

	/// <summary>
	/// Starts on host after delay seconds, stopping a run still going.
	/// </summary>
	public Motion Run(MonoBehaviour host, float delay = 0)
	{
		Cancel();
		this.host = host;
		running = host.StartCoroutine(Play(delay));
		return this;
	}

	public void Cancel()
	{
		if (running != null && host != null)
			host.StopCoroutine(running);
		running = null;
	}

	IEnumerator Play(float delay)
	{
		if (delay > 0)
			yield return new WaitForSeconds(delay);
		if (first != null)
			first();
		float time = 0;
		while (true)
		{
			object result = sample != null ? sample(time) : null;
			if (whileCondition != null && !whileCondition(time, result))
				break;
			if (time >= 1)
				break;
			yield return result is YieldInstruction || result is IEnumerator ? result : null;
			time = Mathf.Min(1, time + Time.deltaTime * rate);
		}
		running = null;
		if (then != null)
			then();
	}
}
