/*
 * Squad window with a Menu panel and three content panels. Each Show method records itself as the
 * current view, hides all four panels, then activates Menu plus its own panel. Start opens
 * Formation.
 */
using UnityEngine;

public class SquadNavigation : WindowNavigation {
    public RectTransform Menu;

    public RectTransform Squad;
    public RectTransform Formation;
    public RectTransform Tactics;

    public override System.Collections.Generic.IEnumerable<RectTransform> GetItems() {
        yield return Menu;

        yield return Squad;
        yield return Formation;
        yield return Tactics;
    }

    void Start() {
        ShowFormation();
    }

    /// <summary>
    /// ShowCurrent on the base class can replay this view later, because it was just recorded.
    /// </summary>
    public void ShowOverview() {
        SetCurrentView(ShowOverview);
        HideAllItems();
        Menu.gameObject.SetActive(true);
        Squad.gameObject.SetActive(true);
    }

    public void ShowFormation() {
        SetCurrentView(ShowFormation);
        HideAllItems();

        Menu.gameObject.SetActive(true);
        Formation.gameObject.SetActive(true);
    }

    public void ShowTactics() {
        SetCurrentView(ShowTactics);
        HideAllItems();

        Menu.gameObject.SetActive(true);
        Tactics.gameObject.SetActive(true);
    }
}
