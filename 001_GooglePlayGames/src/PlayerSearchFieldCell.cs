/*
 * A list cell for one searchable field. SetField stores the field and shows its localized name.
 * The toggle and styles follow whether the field equals the manager's SelectedField, refreshed on
 * Start, on SetField and on every OnFieldSelected event.
 */
using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSearchFieldCell : TogglableBehaviour<PlayerSearchFieldCell>
{
    public PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS Field { get; private set; }

    public UIText UIFormationNameText;
	[SerializeField] private Text FormationNameText;

    public ImageStyle SelectedImageStyle;
    public TextStyle SelectedTextStyle;

    public ImageStyle DeselectedImageStyle;
    public TextStyle DeselectedTextStyle;

    public UIStyler Styler;

	// Use this for initialization
	void Start()
    {
        OnFieldSelected();
        AutoSingleton<PlayerSearchManager>.Instance.OnFieldSelected += OnFieldSelected;
    }

    public void SetField(PlayerSearch.SEARCHABLE_BASEPLAYER_FIELDS value)
    {
        Field = value;
        // name is the GameObject's name, so the object is renamed to the localized label as well.
        name = Language.GetEnum(value);
        UIFormationNameText.text = name;

        OnFieldSelected();
    }

    void OnFieldSelected()
    {
        // Image and text styles are swapped as a pair, and Apply must follow the swaps for them to
        // show.
        Toggle.isOn = (Field == AutoSingleton<PlayerSearchManager>.Instance.SelectedField);
        if (Toggle.isOn)
        {
            Styler.SwapOrAddDefault(SelectedImageStyle);
            Styler.SwapOrAddDefault(SelectedTextStyle);
        }
        else
        {
            Styler.SwapOrAddDefault(DeselectedImageStyle);
            Styler.SwapOrAddDefault(DeselectedTextStyle);
        }
        Styler.Apply();
    }
}
