/*
 * League table sorted by clicking header filters. Start wires each filter's OnSelected to
 * OnFilterSelected, shows all of them as deselected, then selects the initial one. A selection
 * stores the filter's comparison in teamComparison and requests a rebuild, where LeagueTable does
 * the sorting. The row template is built once, on the first GetPrefab call.
 */
using System.Collections.Generic;
using UnityEngine;
using Tacticsoft;
using privivan.gameLobbyLib;

public class LeagueStatsTable : LeagueTable
{
    bool RowPrefabInitialized = false;
    /// <summary>
    /// Starts true because Start selects the filter that is already selected, which flips this
    /// flag, so the first sort runs with reversed false.
    /// </summary>
    bool filterReversed = true;
    public LeagueTableFilter SelectedFilter;
    public TextStyle SelectedFilterTextStyle;
    public TextStyle DeselectedFilterTextStyle;
    public List<LeagueTableFilter> Filters;
    public List<GameObject> CellPrefabs;
    protected override void Start()
    {
        foreach (LeagueTableFilter filter in Filters)
        {
            filter.OnSelected.AddListener(OnFilterSelected);
            Deselect(filter);
        }
        OnFilterSelected(SelectedFilter);
        base.Start();
    }
    protected void OnFilterSelected(LeagueTableFilter filter)
    {
        Deselect(SelectedFilter);
        // Reselecting the active filter toggles the direction; picking another filter keeps the
        // current direction.
        if (SelectedFilter == filter)
        {
            filterReversed = !filterReversed;
        }
        SelectedFilter = filter;
        teamComparison = filter.GetComparison(filterReversed);
        Select(SelectedFilter);
        RequestRebuild();
    }
    protected void Select(LeagueTableFilter filter)
    {
        filter.SelectedIcon.gameObject.SetActive(true);
        // A y-scale of -1 turns the icon upside down to show reversed order.
        filter.SelectedIcon.transform.localScale = new Vector3(1, (filterReversed ? -1 : 1), 1);
        var styler = filter.GetComponent<UIStyler>();
        styler.SwapOrAddDefault(SelectedFilterTextStyle);
        styler.Apply();
    }
    protected void Deselect(LeagueTableFilter filter)
    {
        filter.SelectedIcon.gameObject.SetActive(false);
        filter.SelectedIcon.transform.localScale = new Vector3(1, (filterReversed ? -1 : 1), 1);
        var styler = filter.GetComponent<UIStyler>();
        styler.SwapOrAddDefault(DeselectedFilterTextStyle);
        styler.Apply();
    }
    protected override LeagueTableRow GetPrefab()
    {
        if (!RowPrefabInitialized)
        {
            InitializeRowPrefab();
        }
        return RowPrefab;
    }
    void InitializeRowPrefab()
    {
        RowPrefabInitialized = true;
        // Cells are added to a clone, so the assigned RowPrefab object itself is left unchanged.
        RowPrefab = Instantiate(RowPrefab);
        for (int i = 0; i < CellPrefabs.Count; i++)
        {
            var cell = Instantiate(CellPrefabs[i]);
            cell.transform.SetParent(RowPrefab.transform, false);
            // Only the first Filters.Count cells copy the X placement of their header filter, so
            // cell i sits under filter i.
            if (i < Filters.Count)
            {
                var copier = cell.gameObject.AddComponent<RectTransformCopier>();
                copier.CopyX = true;
                copier.TransformToCopy = Filters[i].GetComponent<RectTransform>();
            }
        }
        RowPrefab.gameObject.SetActive(false);
    }
}
