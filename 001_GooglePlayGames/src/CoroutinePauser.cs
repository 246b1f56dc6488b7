using System.Collections;
using UnityEngine;

/// <summary>
/// A gate for coroutines: WaitForResumeSignal waits while paused. With waitOneFrame it also waits
/// at least one frame when not paused.
/// </summary>
public class CoroutinePauser
{
	bool paused;
	readonly bool waitOneFrame;

	public CoroutinePauser(bool startPaused, bool waitOneFrame)
	{
		paused = startPaused;
		this.waitOneFrame = waitOneFrame;
	}

	public void SignalPause()
	{
		paused = true;
	}

	public void SignalResume()
	{
		paused = false;
	}

	public Coroutine WaitForResumeSignal(MonoBehaviour host)
	{
		return host.StartCoroutine(Wait());
	}

	IEnumerator Wait()
	{
		if (waitOneFrame)
			yield return null;
		while (paused)
			yield return null;
	}
}
