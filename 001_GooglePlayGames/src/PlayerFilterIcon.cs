/*
 * Fills one icon's optional text, image and delta-arrow parts with a player's value for a match or
 * lobby filter, then activates the icon. The match path remembers the previous filter type so it
 * can report a changed value under the same filter.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerFilterIcon : MonoBehaviour
{
	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns true only if the text changed, the type equals the previous call's type, and the
	/// text object is active.
	/// </summary>
	public bool ShowMatchFilterValue(MatchFilter.FilterTypes type, Player player)
	{
		bool flag = false;
		if (this.UIValueText != null)
		{
			string valueString = MatchFilter.GetValueString(type, player);
			if (this.UIValueText.text != valueString)
			{
				this.UIValueText.text = valueString;
				if (type == this.lastFilterType && this.UIValueText.gameObject.activeSelf)
				{
					flag = true;
				}
			}
		}
		// Updated even when UIValueText is null, so the next comparison still uses this call's
		// type.
		this.lastFilterType = type;
		if (this.ValueImage != null)
		{
			MatchFilter.LoadValueSprite(type, player, this.ValueImage);
			this.ValueImage.color = MatchFilter.GetValueColor(type, player);
		}
		if (this.DeltaArrow != null)
		{
			if (!MatchFilter.ShouldShowDelta(type))
			{
				this.DeltaArrow.gameObject.SetActive(false);
			}
			else
			{
				this.DeltaArrow.gameObject.SetActive(true);
				float num = MatchFilter.GetDelta(type, player);
				if (num != 0f)
				{
					// Sign reduces the delta to 1 or -1, so only its direction picks the arrow;
					// e.g. 3.7 shows up.
					num = Mathf.Sign(num);
					this.DeltaArrow.sprite = ((num >= 0f) ? ManualSingleton<SelectedGlobals>.Instance.DeltaArrowUp : ManualSingleton<SelectedGlobals>.Instance.DeltaArrowDown);
				}
				else
				{
					this.DeltaArrow.sprite = ManualSingleton<SelectedGlobals>.Instance.DeltaArrowNoChange;
				}
			}
		}
		base.gameObject.SetActive(true);
		return flag;
	}

	public void ShowLobbyFilterValue(LobbyFilter.FilterTypes type, Player player)
	{
		if (this.UIValueText != null)
		{
			this.UIValueText.text = LobbyFilter.GetValueString(type, player);
		}
		if (this.ValueImage != null)
		{
			LobbyFilter.LoadValueSprite(type, player, this.ValueImage);
			this.ValueImage.color = LobbyFilter.GetValueColor(type, player);
		}
		if (this.DeltaArrow != null)
		{
			// The arrow is always hidden for lobby filters.
			this.DeltaArrow.gameObject.SetActive(false);
		}
		base.gameObject.SetActive(true);
	}

	public UIText UIValueText;

	[SerializeField]
	private Text ValueText;

	public Image ValueImage;

	public Image DeltaArrow;

	private MatchFilter.FilterTypes lastFilterType = MatchFilter.FilterTypes.Assists;
}
