/*
 * Sortable players table whose column headers are PlayersTableFilter buttons. Clicking a header
 * makes it the selected filter and flips the sort direction when the same header is clicked again.
 * It then sends the header's comparison to SelectedGlobals and requests a rebuild. The row
 * template is built once, on first use, by cloning the row prefab and adding a cell for each cell
 * prefab; each of the first cells is aligned horizontally with its header.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Tacticsoft;
using static privivan.MatchSupport.Tactics;
using System.Linq;
using System.Collections.Generic;

public class PlayersStatsTable : PlayersTable {
    private bool RowPrefabInitialized = false;
    public PlayersTableFilter SelectedFilter;
    public TextStyle SelectedFilterTextStyle;
    public TextStyle DeselectedFilterTextStyle;
    public List<PlayersTableFilter> Filters;
    public List<GameObject> CellPrefabs;
    /// <summary>
    /// Starts as true, but Start selects the initial SelectedFilter, which toggles this to false,
    /// so the first sort is not reversed.
    /// </summary>
    protected bool filterReversed = true;

    override protected void Start() {
        // Every header starts deselected, so only the one chosen next shows its icon and selected
        // style.
        foreach (var filter in Filters) {
            filter.OnSelected.AddListener(OnFilterSelected);
            Deselect(filter);
        }

        if (SelectedFilter != null) {
            OnFilterSelected(SelectedFilter);
        }

        // The match-wide filter event only exists inside a match, so outside one this table does
        // not listen for it.
        if(ManualSingleton<MatchGlobals>.Instance != null) {
            ManualSingleton<MatchGlobals>.Instance.OnFilterSelected += OnFilterSelected;
        }

        base.Start();
    }

    /// <summary>
    /// Re-sorts only for the SelectedMatchFilter header, because its comparison is built from the
    /// match's currently selected filter when GetComparison is called. A new comparison is needed
    /// when that filter changes.
    /// </summary>
    virtual protected void OnFilterSelected() {
        if (SelectedFilter != null && SelectedFilter.FilterType == PlayersTableFilter.FilterTypes.SelectedMatchFilter) {
            ManualSingleton<SelectedGlobals>.Instance.SelectPlayerSort(SelectedFilter.GetComparison(filterReversed));
        }

        RequestRebuild();
    }

    virtual protected void OnFilterSelected(PlayersTableFilter filter) {
        if (SelectedFilter != null) {
            Deselect(SelectedFilter);
        }

        // Clicking the header that is already selected reverses the order; clicking a different
        // header keeps the current direction.
        filterReversed = SelectedFilter != filter ? filterReversed : !filterReversed;

        SelectedFilter = filter;
        ManualSingleton<SelectedGlobals>.Instance.SelectPlayerSort(filter.GetComparison(filterReversed));
        Select(SelectedFilter);
        RequestRebuild();
    }

    protected void Select(PlayersTableFilter filter) {
        filter.SelectedIcon.gameObject.SetActive(true);
        // A negative Y scale flips the header icon upside down to show reversed order.
        filter.SelectedIcon.transform.localScale = new Vector3(1, filterReversed ? -1 : 1, 1);
        var styler = filter.GetComponent<UIStyler>();
        styler.SwapOrAddDefault(SelectedFilterTextStyle);
        styler.Apply();
    }

    protected void Deselect(PlayersTableFilter filter) {
        filter.SelectedIcon.gameObject.SetActive(false);
        var styler = filter.GetComponent<UIStyler>();
        styler.SwapOrAddDefault(DeselectedFilterTextStyle);
        styler.Apply();
    }

    override protected PlayersTableRow GetPrefab() {
        if (!RowPrefabInitialized) {
            InitializeRowPrefab();
        }
        return RowPrefab;
    }

    /// <summary>
    /// Works on a clone, so the prefab asset stays unchanged. Later calls to GetPrefab return the
    /// clone.
    /// </summary>
    private void InitializeRowPrefab() {
        RowPrefabInitialized = true;
        RowPrefab = Instantiate(RowPrefab);
        for (int i = 0; i < CellPrefabs.Count; i++) {
            var cellPrefab = Instantiate(CellPrefabs[i]);
            cellPrefab.transform.SetParent(RowPrefab.transform, false);
            // Cells with a matching header copy its X placement, which keeps columns under their
            // headers; any cells beyond the header count keep their own layout.
            if (i < Filters.Count) {
                var copier = cellPrefab.gameObject.AddComponent<RectTransformCopier>();
                copier.CopyX = true;
                copier.TransformToCopy = Filters[i].GetComponent<RectTransform>();
            }
        }
        // The template stays inactive; TableViewDataSource creates the visible rows from it.
        RowPrefab.gameObject.SetActive(false);
    }
}
