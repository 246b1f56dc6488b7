/*
 * Edits a numeric field as a min/max pair of text inputs: the min is sent as greater-than-or-equal
 * and the max as less-than-or-equal. Each text change is parsed, clamped to the current range and
 * written back. SetRange changes that range per field.
 */
using UnityEngine;

public class PlayerSearchNumericalCriteria : PlayerSearchCriteria
{
    public UIText UIValueNameText;
    public Renrivan.UITextInputField MinInput;
    public Renrivan.UITextInputField MaxInput;
    
    /// <summary>
    /// The default 0–20 range matches what SetRange gives fields other than AGE and TRAINING_PACE.
    /// </summary>
    int MinValue = 0;
    int MaxValue = 20;

    void Start()
    {
        MinInput.onValueChange.AddListener(onMinChange);
        MaxInput.onValueChange.AddListener(onMaxChange);
    }

    void onMinChange(string text)
    {
        Value0 = Clamp(text);
    }

    void onMaxChange(string text)
    {
        Value1 = Clamp(text);
    }

    /// <summary>
    /// A failed parse gives 0, since TryParse sets num to 0. Example with range 0–20: "25" becomes
    /// "20", "-3" becomes "0", and "abc" or "" becomes "0".
    /// </summary>
    string Clamp(string text)
    {
        var num = 0;
        int.TryParse(text, out num);
        num = Mathf.Clamp(num, MinValue, MaxValue);
        return num.ToString();
    }

    public override string Value0
    {
        get
        {
            return MinInput.text;
        }
        set
        {
            // Writes only when the text differs, so clamping a value that is already in range
            // leaves the input unchanged.
            if(!string.Equals(MinInput.text, value))
            {
                MinInput.text = value;
            }
        }
    }

    public override privivan.gameLobbyLib.PlayerSearch.SEARCH_CRITERIA Criteria0
    {
        get
        {
            return privivan.gameLobbyLib.PlayerSearch.SEARCH_CRITERIA.GREATER_THAN_OR_EQUAL;
        }
        // The setter is ignored: the lower bound is always greater-than-or-equal.
        set
        {
        }
    }

    public override string Value1
    {
        get
        {
            return MaxInput.text;
        }
        set
        {
            if (!string.Equals(MaxInput.text, value))
            {
                MaxInput.text = value;
            }
        }
    }

    public override privivan.gameLobbyLib.PlayerSearch.SEARCH_CRITERIA Criteria1
    {
        get
        {
            return privivan.gameLobbyLib.PlayerSearch.SEARCH_CRITERIA.LESS_THAN_OR_EQUAL;
        }
        set
        {
        }
    }

    public override void ShowAs(privivan.gameLobbyLib.PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field)
    {
        UIValueNameText.text = Language.GetEnum(field);
    }

    /// <summary>
    /// AGE and TRAINING_PACE allow 0–100, and every other field allows 0–20. Text already entered is not
    /// re-clamped until it next changes.
    /// </summary>
    public void SetRange(privivan.gameLobbyLib.PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS field)
    {
        switch (field)
        {
            case privivan.gameLobbyLib.PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.AGE:
            case privivan.gameLobbyLib.PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS.TRAINING_PACE:
                MinValue = 0;
                MaxValue = 100;
                break;

            default:
                MinValue = 0;
                MaxValue = 20;
                break;
        }
    }
}
