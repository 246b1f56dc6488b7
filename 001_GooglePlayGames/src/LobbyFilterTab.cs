/*
 * Tab that shows the name and icon of the globally selected filter, and keeps a paired tab in step
 * whenever it refreshes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle), typeof(SelectableStyler))]
public class LobbyFilterTab : Tab
{
    public LobbyFilterCollection FilterCollection;
    public LobbyFilterTab otherFilterTab;
    bool dontRefreshOther = false;
    protected override void Start()
    {
        base.Start();
        // On start the collection is synced to the global filter, then the tab shows it.
        FilterCollection.Select(ManualSingleton<SelectedGlobals>.Instance.SelectedFilter);
        Refresh();
    }
    public override void Refresh()
    {
        var styler = GetComponent<SelectableStyler>();
        var filterType = ManualSingleton<SelectedGlobals>.Instance.SelectedFilter;
        styler.SetDisplayName(LobbyFilter.GetValueString(filterType));
        LobbyFilter.LoadValueSprite(filterType, styler.Icon);
        // The other tab refreshes through RefreshOther, which sets its own flag so it does not
        // call back, and the two tabs stop after one refresh each.
        if (!dontRefreshOther && otherFilterTab)
        {
            otherFilterTab.RefreshOther();
        }
    }
    void RefreshOther()
    {
        dontRefreshOther = true;
        Refresh();
        dontRefreshOther = false;
    }
    protected override void ApplyChanges()
    {
    }
}
