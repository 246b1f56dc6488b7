using UnityEngine;

/// <summary>
/// Collects rebuild requests and runs Rebuild once, at the end of the frame in which one was made
/// (or of the first frame it is active again).
/// </summary>
public abstract class RebuildableBehaviour : MonoBehaviour
{
	bool rebuildRequested;

	protected virtual RebuildStyles RebuildStyle
	{
		get { return RebuildStyles.OnRequest; }
	}

	public void RequestRebuild()
	{
		rebuildRequested = true;
	}

	protected virtual void Rebuild()
	{
	}

	void OnEnable()
	{
		if (RebuildStyle == RebuildStyles.Always)
			rebuildRequested = true;
	}

	void LateUpdate()
	{
		if (!rebuildRequested)
			return;
		// Cleared first, so Rebuild may ask again for the next frame.
		rebuildRequested = false;
		Rebuild();
	}
}
