using UnityEngine;

/// <summary>
/// Per-element opt-outs from styles applied to its parents.
/// </summary>
public class UIStyledElement : MonoBehaviour
{
	public bool IgnoreImageStyle;
}
