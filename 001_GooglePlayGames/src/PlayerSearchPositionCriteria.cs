/*
 * Lets the user step through 16 player positions with Next and Previous, wrapping at both ends. It
 * always searches for an exact match on the chosen position.
 */
using privivan.gameLobbyLib;
using static privivan.MatchSupport.Tactics;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSearchPositionCriteria : PlayerSearchCriteria
{
    public UIText UIValueNameText;
	[SerializeField] private Text ValueNameText;
    
    public UIText UISelectedPositionText;
    [SerializeField] private Text SelectedPositionText;

    const int PlayerPosition_COUNT = 16;

    int selectedIndex = 0;

    /// <summary>
    /// The getter returns the position's enum name, but the setter parses an integer index. An
    /// empty or unparsable value, as from Clear, selects index 0.
    /// </summary>
    public override string Value0
    {
        get
        {
            return ((privivan.MatchSupport.Tactics.PlayerPosition)selectedIndex).ToString();
        }
        set
        {
            int.TryParse(value, out selectedIndex);
            RefreshSelectedText();
        }
    }

    public override privivan.gameLobbyLib.PlayerSearch.SEARCH_CRITERIA Criteria0
    {
        get
        {
            return PlayerSearch.SEARCH_CRITERIA.EQUAL;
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
            return PlayerSearch.SEARCH_CRITERIA.EQUAL;
        }
        set
        {
        }
    }

    public override void ShowAs(PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field)
    {
        UIValueNameText.text = Language.GetEnum(field);
    }
    /// <summary>
    /// Example: Next from 15 wraps to 0, and Previous from 0 wraps to 15.
    /// </summary>
    public void Next()
    {
        selectedIndex++;
        if (selectedIndex >= PlayerPosition_COUNT)
        {
            selectedIndex = 0;
        }
        RefreshSelectedText();
    }

    public void Previous()
    {
        selectedIndex--;
        if (selectedIndex < 0)
        {
            selectedIndex = PlayerPosition_COUNT - 1;
        }
        RefreshSelectedText();
    }

    private void RefreshSelectedText()
    {
        UISelectedPositionText.text = SquadPlayerPositionCell.GetText((privivan.MatchSupport.Tactics.PlayerPosition)selectedIndex);
    }
}
