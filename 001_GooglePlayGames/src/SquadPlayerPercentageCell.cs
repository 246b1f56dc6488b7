/*
 * Base cell for a percentage shown with a quality icon. Subclasses supply the percentage, star
 * level and legend flag, and Refresh draws them. When singleImage is set, it shows the legend
 * sprite or the sprite for the star level, and pins the text's anchors at x 0.5 and that level's
 * centre height.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SquadPlayerPercentageCell : SquadPlayerStatCell
{
    public UIText UIText;
    [UnityEngine.SerializeField] private Text Text;

	public Image[] Images;
    public Image singleImage;

	protected abstract float GetPercentage();
	protected abstract float GetStarCount();

	protected abstract privivan.MatchSupport.MatchPlayer.PlayerStarLevel GetStarLevel();
	protected abstract bool IsLegend();

	public override void Refresh()
    {
		float starCount = GetStarCount();
		privivan.MatchSupport.MatchPlayer.PlayerStarLevel starLevel = GetStarLevel();

        if (singleImage)
        {
            if(IsLegend())
            {
                singleImage.sprite = ((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).GetLegendSprite();
            }
            else
            {
				singleImage.sprite = ((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).GetQualitySprite(starLevel);
            }

            if (UIText != null)
            {
                RectTransform rt = UIText.transform as RectTransform;

                Vector2 center;
                center.x = 0.5f;
                center.y = ((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).GetQualityCenter(starLevel);

                rt.anchorMin = rt.anchorMax = center;
            }
        }

		if(UIText != null)
		{
			// F0 rounds to whole numbers, so 72.6 becomes "73".
			UIText.text = GetPercentage().ToString("F0");
		}
	}
}
