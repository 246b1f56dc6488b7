using UnityEngine;

/// <summary>
/// The text styles of selected and deselected items, shared by a group of them.
/// </summary>
public class SelectableStyleProvider : MonoBehaviour
{
	public TextStyle SelectedTextStyle;
	public TextStyle DeselectedTextStyle;
}
