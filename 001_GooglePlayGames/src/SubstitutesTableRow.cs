/*
 * Substitute row that shows the player's short name and raises OnSubstituteSelected when clicked.
 * It styles itself as selected only while its player is the player of SelectedGlobals' selected
 * position. Start applies the style once and then repeats it on every position selection.
 */
using UnityEngine;
using UnityEngine.UI;
using privivan.gameLobbyLib;
using Tacticsoft;
using privivan.MatchSupport;

public class SubstitutesTableRow : PlayersTableRow
{
    [SerializeField]
    private Text NameText;

    public UIText UINameText;

    public event System.Action<Player> OnSubstituteSelected;

    public override void SetPlayer(Player value)
    {
        base.SetPlayer(value);
        UINameText.text = SelectedPlayer.BasePlayer.GetShortName();
        RefreshStyle();
    }

    public override void OnClick()
    {
        if (OnSubstituteSelected != null)
            OnSubstituteSelected(SelectedPlayer);
    }

    protected override void Start()
    {
        RefreshStyle();
        SelectedGlobals.Instance.OnPlayerPositionSelected += RefreshStyle;
    }

    protected override void RefreshStyle()
    {
        // With no position selected, every row shows as deselected.
        if (SelectedGlobals.Instance.SelectedPlayerPosition == null)
        {
            Deselect();
            return;
        }

        if (SelectedPlayer == SelectedGlobals.Instance.SelectedPlayerPosition.Player)
        {
            Select();
        }
        else
        {
            Deselect();
        }
    }

    void Select()
    {
        // Both Select and Deselect swap in the text and image styles first, then call Apply once
        // to show them.
        Styler.SwapOrAddDefault(SelectedTextStyle);
        Styler.SwapOrAddPair(gameObject, SelectedImageStyle);
        Styler.Apply();
    }

    void Deselect()
    {
        Styler.SwapOrAddDefault(DeselectedTextStyle);
        Styler.SwapOrAddPair(gameObject, DeselectedImageStyle);
        Styler.Apply();
    }
}
