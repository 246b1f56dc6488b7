using UnityEngine;

/// <summary>
/// Multiplies the colour an image style gives this element.
/// </summary>
public class UIStyleModulateColor : MonoBehaviour
{
	public Color color = Color.white;
}
