/*
 * Searches a text field for an exact match on whatever is typed into one input. The second value
 * is always empty, and the placeholder names the field.
 */
using UnityEngine;

public class PlayerSearchTextCriteria : PlayerSearchCriteria
{
    public Renrivan.UITextInputField TextInput;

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

    public override string Value0
    {
        get
        {
            return TextInput.text;
        }
        set
        {
            // Every write goes straight to the input, so Clear empties it.
            TextInput.text = value;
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

    public override void ShowAs(privivan.gameLobbyLib.PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field)
    {
        // The placeholder is built from the localized PLACEHOLDER_ENTER_X text with the field's
        // localized name.
        TextInput.placeholder.GetComponent<UIText>().text = string.Format(Language.Get("PLACEHOLDER_ENTER_X", Language.GetEnum(field)));
    }
}
