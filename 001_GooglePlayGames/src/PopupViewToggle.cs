/*
 * Starts in step with the toggle's state and follows each change, while subclasses may replace how
 * the styling is done.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A toggle that shows its popup view while on, and styles itself as selected meanwhile.
/// </summary>
[RequireComponent(typeof(Toggle))]
public class PopupViewToggle : MonoBehaviour
{
	public InOutAnimationController PopupView;
	public SelectableStyleProvider StyleProvider;

	protected virtual void Start()
	{
		Toggle toggle = GetComponent<Toggle>();
		toggle.onValueChanged.AddListener(OnValueChanged);
		// Applied once here, since the listener only fires on later changes; a toggle that starts
		// on would otherwise show no popup.
		OnValueChanged(toggle.isOn);
	}

	void OnValueChanged(bool on)
	{
		if (PopupView != null)
		{
			if (on)
				PopupView.Show();
			else
				PopupView.Hide();
		}
		// Looked up on each change; without a SelectableStyler the style methods do nothing.
		SelectableStyler styler = GetComponent<SelectableStyler>();
		if (on)
			ApplySelectedStyle(styler);
		else
			ApplyDeselectedStyle(styler);
	}

	protected virtual void ApplySelectedStyle(SelectableStyler selectableStyler)
	{
		if (selectableStyler != null)
			selectableStyler.Select(StyleProvider);
	}

	protected virtual void ApplyDeselectedStyle(SelectableStyler selectableStyler)
	{
		if (selectableStyler != null)
			selectableStyler.Deselect(StyleProvider);
	}
}
