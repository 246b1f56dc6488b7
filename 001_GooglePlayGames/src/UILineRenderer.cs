using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A textured UI line along the height of its rect; the texture repeats every TileLength units
/// and scrolls by TextureOffset.
/// </summary>
public class UILineRenderer : MonoBehaviour
{
	const float TileLength = 32;

	[SerializeField] float textureOffset;

	public Graphic Graphic
	{
		get { return GetComponent<Graphic>(); }
	}

	public RectTransform rectTransform
	{
		get { return transform as RectTransform; }
	}

	public float TextureOffset
	{
		get { return textureOffset; }
		set
		{
			textureOffset = value;
			if (Graphic != null)
				Graphic.SetVerticesDirty();
		}
	}

	/// <summary>
	/// The line's length in texture repeats.
	/// </summary>
	public float TextureLength
	{
		get { return rectTransform.rect.height / TileLength; }
	}
}
