/*
 * A popup toggle whose label shows the localized name of the manager's SelectedField, kept current
 * through OnFieldSelected. Its icon is an up arrow while selected and a down arrow otherwise.
 */
using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSearchFieldsDropdown : PopupViewToggle
{
    public UIText UISelectedFilterText;
    [SerializeField] private Text SelectedFilterText;

    public Sprite UpArrowSprite;
    public Sprite DownArrowSprite;

    protected override void Start()
    {
        OnFieldSelected();
        // The label is already filled before base.Start runs.
        AutoSingleton<PlayerSearchManager>.Instance.OnFieldSelected += OnFieldSelected;

        base.Start();
    }

    void OnFieldSelected()
    {
        UISelectedFilterText.text = Language.GetEnum(AutoSingleton<PlayerSearchManager>.Instance.SelectedField);
    }

    protected override void ApplySelectedStyle(SelectableStyler selectableStyler)
    {
        selectableStyler.SetIcon(UpArrowSprite);
    }

    protected override void ApplyDeselectedStyle(SelectableStyler selectableStyler)
    {
        selectableStyler.SetIcon(DownArrowSprite);
    }
}
