using UnityEngine;

/// <summary>
/// Sprites looked up by their path under Resources.
/// </summary>
public class ResourceSprites : ManualSingleton<ResourceSprites>
{
	/// <summary>
	/// Returns null for a missing sprite, with an error when it was required.
	/// </summary>
	public Sprite GetSprite(string path, bool required = true)
	{
		Sprite sprite = Resources.Load<Sprite>(path);
		if (sprite == null && required)
			Debug.LogError("Missing sprite " + path);
		return sprite;
	}

	public Sprite[] GetAll(string path)
	{
		return Resources.LoadAll<Sprite>(path);
	}

	public int GetCount(string path)
	{
		return GetAll(path).Length;
	}
}
