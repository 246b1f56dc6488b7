/*
 * Shows a team's quality as a star-level sprite plus a whole-number rating.
 */
using UnityEngine;
using UnityEngine.UI;
using privivan.gameLobbyLib;
using static privivan.MatchSupport.MatchPlayer;

public class TeamQuality : MonoBehaviour
{
	public Image[] Images;
	public Image singleImage;
	public UIText UIText;

	public void Show(Team team)
	{
		Show(team.calcTeamStarLevel(), team.calcDisplayRating());
	}

	public void Show(PlayerStarLevel starValue, float percentage)
	{
		if (singleImage)
		{
			singleImage.sprite = ManualSingleton<SelectedGlobals>.Instance.GetQualitySprite(starValue);

			// check if anchors need to be changed
			if (this.UIText != null)
			{
				// The text is re-anchored, centred horizontally, at the height the globals give
				// for this star level.
				RectTransform textRect = (RectTransform)this.UIText.transform;
				float y = ManualSingleton<SelectedGlobals>.Instance.GetQualityCenter(starValue);

				Vector2 anchor = new Vector2(0.5f, y);

				textRect.anchorMax = anchor;
				textRect.anchorMin = anchor;
			}
		}

		if (this.UIText != null)
		{
			// F0 rounds to a whole number, so 72.6 shows as 73.
			this.UIText.text = percentage.ToString("F0");
		}
	}
}
