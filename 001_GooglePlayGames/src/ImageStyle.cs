/*
 * Applies a configured sprite and color to the Image components on a target object, or on all its
 * descendants including inactive ones, optionally tweening the color over a duration.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ImageStyle : UIStyle {
	[Header("Image")]
	[SerializeField] private bool UseSprite = true;
	[SerializeField] private Sprite Sprite;
	[SerializeField] private bool UseColor = true;
	[SerializeField] private bool UseAlpha = true;
	[SerializeField] private Color Color = Color.white;

	[SerializeField]
	private bool applyToChildren = false;

	[SerializeField]
	private float duration = 0;

	public override void Apply(GameObject gameObject, bool applyToChildren)
	{
		Image[] images;
		if (this.applyToChildren || applyToChildren)
		{
			images = gameObject.GetComponentsInChildren<Image>(true);
		}
		else
		{
			images = gameObject.GetComponents<Image>();
		}

		foreach(var image in images)
		{	
			UIStyledElement styledElement = image.GetComponent<UIStyledElement>();

			// Images whose UIStyledElement sets IgnoreImageStyle keep their sprite and color.
			if (styledElement != null && styledElement.IgnoreImageStyle) continue;

			if (UseSprite)
				image.sprite = Sprite;

			if (UseColor || UseAlpha)
			{
				// Channels that are switched off keep the image's current values, so with UseAlpha
				// off only RGB changes.
				Color tweenedColor = Color;
				if (!UseAlpha)
				{
					tweenedColor.a = image.color.a;
				}
				if (!UseColor)
				{
					tweenedColor.r = image.color.r;
					tweenedColor.g = image.color.g;
					tweenedColor.b = image.color.b;
				}

				// Look for modulate color component
				UIStyleModulateColor modulate = image.GetComponent<UIStyleModulateColor>();
				// A UIStyleModulateColor tints the result channel by channel, e.g. white times
				// (0.5,0.5,0.5,1) gives (0.5,0.5,0.5,1).
				if (modulate)
					tweenedColor *= modulate.color;

				// Set the color
				if (duration > 0)
				{
					// The duplicate rule is relaxed for this tween alone so it replaces any color
					// tween already on the image, then set to forbid duplicates.
					Go.duplicatePropertyRule = GoDuplicatePropertyRuleType.ReplacePropertyWithAnyEquivelant;
					Go.to(image, duration, new GoTweenConfig().colorProp("color", tweenedColor));
					Go.duplicatePropertyRule = GoDuplicatePropertyRuleType.ForbidDuplicateProperties;
				} else
				{
					image.color = tweenedColor;
				}
			}
		}
	}
}
