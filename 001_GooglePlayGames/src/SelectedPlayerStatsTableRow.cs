/*
 * Fills one row of a stats table for the globally selected player. SetData takes an Attributes
 * value and writes its localized name and the player's formatted value into whichever text fields
 * are assigned. It also shades alternate rows. The player is read from SelectedGlobals on each
 * call, so a row shows whoever is selected at that moment. The two style methods restyle the row's
 * texts: the state and name texts use the normal provider and the value text uses the bold
 * provider.
 */
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

public class SelectedPlayerStatsTableRow : TableViewCell
{
    public UIText UIState;
    [SerializeField] private Text State;

    public UIText UIName;
    [SerializeField] private Text Name;

    public UIText UIValue;
    [SerializeField] private Text Value;

    public Image Background;

	public void SetData(SelectedPlayerStatsTable.Attributes item)
	{
		if(UIName != null)
        {
			UIName.text = GetItemName(item);
		}

		if (UIValue != null)
		{
			UIValue.text = GetItemValue(item);
        }

        if(Background != null)
        {
            // The background shows only for odd enum values, so rows alternate: the value 1 is
            // shaded, while 0 and 2 are not.
            Background.enabled = ((int)item % 2) == 1;
        }

	}

	private string GetItemName(SelectedPlayerStatsTable.Attributes item)
	{
        return Language.GetEnum(item);
	}

	private string GetItemValue(SelectedPlayerStatsTable.Attributes item)
	{
		// Height and weight pass through UnitsManager to get display units. Counting stats come
		// from the UserPlayer record, and age and personality come from BasePlayer data.
		Player selectedPlayer = ((SelectedGlobals)ManualSingleton<SelectedGlobals>.Instance).SelectedPlayer;

		switch (item)
		{
			case SelectedPlayerStatsTable.Attributes.Age:
				return SquadPlayerAgeCell.GetText(selectedPlayer);
			case SelectedPlayerStatsTable.Attributes.Height:
				return ManualSingleton<UnitsManager>.Instance.GetDistanceString(selectedPlayer.BasePlayer.height);
			case SelectedPlayerStatsTable.Attributes.Weight:
				return ManualSingleton<UnitsManager>.Instance.GetWeightString(selectedPlayer.BasePlayer.weight);
			case SelectedPlayerStatsTable.Attributes.Personality:
				return Language.GetEnum(selectedPlayer.BasePlayer.personality);
			case SelectedPlayerStatsTable.Attributes.Goals:
				return selectedPlayer.UserPlayer.goals.ToString();
			case SelectedPlayerStatsTable.Attributes.Assists:
				return selectedPlayer.UserPlayer.assists.ToString();
			case SelectedPlayerStatsTable.Attributes.YellowCards:
				return selectedPlayer.UserPlayer.yellowCards.ToString();
			case SelectedPlayerStatsTable.Attributes.RedCards:
				return selectedPlayer.UserPlayer.redCards.ToString();
		}

		// Any attribute without a case above shows the localized not-applicable text.
		return Language.Get("NOT_APPLICABLE");
	}

    public void ApplySelectedStyle(SelectableStyleProvider normalStyleProvider, SelectableStyleProvider boldStyleProvider)
    {
        if (UIState != null)
        {
            normalStyleProvider.SelectedTextStyle.Apply(UIState.gameObject, false);
        }

        if (UIName != null)
        {
            normalStyleProvider.SelectedTextStyle.Apply(UIName.gameObject, false);
        }

        if (UIValue != null)
        {
            boldStyleProvider.SelectedTextStyle.Apply(UIValue.gameObject, false);
        }
    }

    public void ApplyDeselectedStyle(SelectableStyleProvider normalStyleProvider, SelectableStyleProvider boldStyleProvider)
    {
        if (UIState != null)
        {
            normalStyleProvider.DeselectedTextStyle.Apply(UIState.gameObject, false);
        }

        if (UIName != null)
        {
            normalStyleProvider.DeselectedTextStyle.Apply(UIName.gameObject, false);
        }

        if (UIValue != null)
        {
            boldStyleProvider.DeselectedTextStyle.Apply(UIValue.gameObject, false);
        }
    }
}
