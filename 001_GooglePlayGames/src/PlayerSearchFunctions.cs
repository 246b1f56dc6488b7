/*
 * Button handlers that forward to PlayerSearchManager: storing the filter from the selected
 * criteria panel for the selected field, starting a fresh search, doing both in that order,
 * clearing filters, and opening the buy dialog for the selected player.
 */
using UnityEngine;

public class PlayerSearchFunctions : MonoBehaviour {

    public void ApplyFilter()
    {
        AutoSingleton<PlayerSearchManager>.Instance.ApplyFilter(PlayerSearchCriteria.Selected.GetFilter(AutoSingleton<PlayerSearchManager>.Instance.SelectedField));
    }

    public void RequestPlayerSearch()
    {
        AutoSingleton<PlayerSearchManager>.Instance.RequestNewPlayerSearch();
    }

    public void ApplyFitlerAndSearch()
    {
        // The filter must be stored first so the search URL built next includes it.
        ApplyFilter();
        RequestPlayerSearch();
    }

    public void ClearFilters()
    {
        AutoSingleton<PlayerSearchManager>.Instance.ClearFilters();
    }

    public void ShowBuyPlayerDialog()
    {
        if (ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer == null)
        {
            return;
        }

        BuyPlayer.Show(ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer, null);
    }
}
