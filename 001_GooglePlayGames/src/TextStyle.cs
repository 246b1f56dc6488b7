/*
 * Apply sets the colour (when UseColor is on) and the capitals flag of each UIText on the object,
 * or on its children as well, inactive ones included.
 */
using UnityEngine;

/// <summary>
/// Colour and capitals of the UITexts it is applied to.
/// </summary>
public class TextStyle : UIStyle
{
	[Header("Text")]
	[SerializeField] private bool UseColor = true;
	[SerializeField] private Color Color = Color.white;
	[SerializeField] private bool AllCaps = false;

	public override void Apply(GameObject gameObject, bool applyToChildren)
	{
		UIText[] texts = applyToChildren ? gameObject.GetComponentsInChildren<UIText>(true) : gameObject.GetComponents<UIText>();
		foreach (UIText text in texts)
		{
			if (UseColor)
				text.color = Color;
			if (AllCaps != text.AllCaps)
			{
				text.AllCaps = AllCaps;
				// Reassigning runs UIText's setter, which uppercases the text when AllCaps is now
				// on.
				text.text = text.text;
			}
		}
	}
}
