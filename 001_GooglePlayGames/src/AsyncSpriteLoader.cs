using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a sprite from Resources on an image.
/// </summary>
public static class AsyncSpriteLoader
{
	public static void Load(string path, Image target)
	{
		target.sprite = Resources.Load<Sprite>(path);
	}
}
