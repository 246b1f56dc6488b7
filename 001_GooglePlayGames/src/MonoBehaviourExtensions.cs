using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtensions
{
	/// <summary>
	/// Runs the action after the delay in seconds, unless the returned coroutine is stopped first.
	/// </summary>
	public static Coroutine DelayedAction(this MonoBehaviour host, float delay, Action action)
	{
		return host.StartCoroutine(Delay(delay, action));
	}

	static IEnumerator Delay(float delay, Action action)
	{
		yield return new WaitForSeconds(delay);
		action();
	}

	/// <summary>
	/// Shows the text on the component's UIText.
	/// </summary>
	public static void SetText(this Component owner, string text)
	{
		UIText.SetText(owner, text);
	}

	/// <summary>
	/// A new GameObject holding the three components, a child of the host's unless asChild is false.
	/// </summary>
	public static GameObject Create<T1, T2, T3>(this MonoBehaviour host, string name, bool asChild = true)
		where T1 : Component where T2 : Component where T3 : Component
	{
		GameObject created = new GameObject(name);
		if (asChild)
			created.transform.SetParent(host.transform, false);
		created.AddComponent<T1>();
		created.AddComponent<T2>();
		created.AddComponent<T3>();
		return created;
	}

	public static Transform GetRootCanvasTransform(Transform transform)
	{
		return transform.GetRootCanvas().transform;
	}

	/// <summary>
	/// The outermost canvas above the transform, or null outside any canvas.
	/// </summary>
	public static Canvas GetRootCanvas(this Transform transform)
	{
		Canvas[] canvases = transform.GetComponentsInParent<Canvas>();
		return canvases.Length > 0 ? canvases[canvases.Length - 1] : null;
	}

	/// <summary>
	/// The hierarchy path, e.g. "/Canvas/Panel/Button".
	/// </summary>
	public static string Path(this GameObject gameObject)
	{
		string path = string.Empty;
		for (Transform t = gameObject.transform; t != null; t = t.parent)
			path = "/" + t.name + path;
		return path;
	}

	public static float Clamp(this float value, float min, float max)
	{
		return Mathf.Clamp(value, min, max);
	}
}
