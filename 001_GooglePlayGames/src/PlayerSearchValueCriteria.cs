/*
 * Lets the user cycle through player value bands plus Any with Next and Previous. It searches for
 * an exact match on the band's enum name and sends an empty value for Any.
 */
using System;
using UnityEngine;

public class PlayerSearchValueCriteria : PlayerSearchCriteria
{
    enum Values
    {
        V10K,
        V10K100K,
        V100K300K,
        V300K750K,
        V750K,// +

        Any,

        /// <summary>
        /// COUNT only marks the end for wrapping and is never selected.
        /// </summary>
        COUNT,
    }

    public UIText UIValueNameText;
	public UIText UIValueText;

    Values selectedValue = Values.V10K;

    public override string Value0
    {
        get
        {
            return selectedValue != Values.Any ? selectedValue.ToString() : string.Empty;
        }
        set
        {
            // Null or empty input, as from Clear, selects Any. Any other text must be one of the
            // enum names, or Enum.Parse throws.
            selectedValue = !string.IsNullOrEmpty( value ) ? (Values)Enum.Parse(typeof(Values), value) : Values.Any;
            RefreshSelectedValue();
        }
    }

    public override privivan.gameLobbyLib.PlayerSearch.SEARCH_CRITERIA Criteria0
    {
        get
        {
            return privivan.gameLobbyLib.PlayerSearch.SEARCH_CRITERIA.EQUAL;
        }
        set
        {
        }
    }

    public override string Value1
    {
        get
        {
            return string.Empty;
        }
        set
        {
        }
    }

    public override privivan.gameLobbyLib.PlayerSearch.SEARCH_CRITERIA Criteria1
    {
        get
        {
            return privivan.gameLobbyLib.PlayerSearch.SEARCH_CRITERIA.EQUAL;
        }
        set
        {
        }
    }

    public override void ShowAs(privivan.gameLobbyLib.PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field)
    {
        UIValueNameText.text = Language.GetEnum(field);
    }
    public void Next()
    {
        // Steps from V10K through Any: Next from Any wraps to V10K, and Previous from V10K wraps
        // to Any.
        selectedValue++;
        if (selectedValue >= Values.COUNT)
        {
            selectedValue = Values.V10K;
        }
        RefreshSelectedValue();
    }

    public void Previous()
    {
        selectedValue--;
        if (selectedValue < Values.V10K)
        {
            selectedValue = Values.Any;
        }
        RefreshSelectedValue();
    }

    private void RefreshSelectedValue()
    {
        UIValueText.text = Language.GetEnum(selectedValue);
    }
}
