using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The name and icon of a selectable item, styled as selected or not by a style provider.
/// </summary>
public class SelectableStyler : MonoBehaviour
{
	public Image Icon;
	public UIText UINameText;

	public void Select(SelectableStyleProvider provider)
	{
		if (provider != null && provider.SelectedTextStyle != null)
			provider.SelectedTextStyle.Apply(gameObject, true);
	}

	public void Deselect(SelectableStyleProvider provider)
	{
		if (provider != null && provider.DeselectedTextStyle != null)
			provider.DeselectedTextStyle.Apply(gameObject, true);
	}

	public void Toggle(SelectableStyleProvider provider, bool selected)
	{
		if (selected)
			Select(provider);
		else
			Deselect(provider);
	}

	public void SetDisplayName(string name)
	{
		if (UINameText != null)
			UINameText.text = name;
	}

	public void SetIcon(Sprite sprite)
	{
		if (Icon != null)
			Icon.sprite = sprite;
	}
}
