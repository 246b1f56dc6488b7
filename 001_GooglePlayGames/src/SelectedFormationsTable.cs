/*
 * Lists every Formation enum value as one row of a table whose rows share a ToggleGroup. The row
 * matching the selected team's current formation is toggled on. Switching a row on calls
 * ChangeFormation on the team, and the table rebuilds whenever SelectedGlobals reports a tactics
 * update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static privivan.MatchSupport.Tactics;
using static privivan.MatchSupport.MatchPlayer;
using Tacticsoft;
using UnityEngine.UI;

public class SelectedFormationsTable : TableViewDataSource<TableViewCell>
{
    private ToggleGroup toggleGroup;
    public TableViewCell RowPrefab;
    private List<TeamFormationGrid> Formations;

    protected override TableViewCell GetPrefab()
    {
        return RowPrefab;
    }

    private void Start()
    {
        Formations = new List<TeamFormationGrid>();
        toggleGroup = GetComponent<ToggleGroup>();

        if (ManualSingleton<SelectedGlobals>.Instance.TacticsAvailable)
        {
            // Builds right away when tactics already exist; later updates come through the
            // subscription below.
            RequestRebuild();
        }

        ManualSingleton<SelectedGlobals>.Instance.OnTacticsUpdated += RequestRebuild;
    }

    protected override void Rebuild()
    {
        // The list is cleared and refilled in enum order before base.Rebuild, which queries the
        // row count and cells from it.
        Formations.Clear();

        foreach (Formation formation in Enum.GetValues(typeof(Formation)))
        {
            Formations.Add(TeamFormationGrid.Get(formation));
        }

        base.Rebuild();
    }

    public override int GetNumberOfRowsForTableView(TableView tableView)
    {
        return Formations.Count;
    }

    public override float GetHeightForRowInTableView(TableView tableView, int rowIndex)
    {
        // Every row has a fixed height of 40 units.
        return 40.0f;
    }

    public override TableViewCell GetCellForRowInTableView(TableView tableView, int rowIndex)
    {
        // Reuse if possible, otherwise allocate a new cell
        TableViewCell item = tableView.GetReusableCell(typeof(TableViewCell).Name);
        if (item == null)
        {
            item = NewItem();
        }
        else
        {
            item.gameObject.SetActive(true);
        }

        TeamFormationGrid Formation = Formations[rowIndex];

        SelectedFormationCell cell = item.GetComponent<SelectedFormationCell>();
        cell.SetFormation(Formation);

        Toggle tableViewCellToggle = item.GetComponent<Toggle>();
        // The toggle reflects the team's live formation each time a cell is bound, including
        // reused cells.
        tableViewCellToggle.isOn = (Formation.Formation == ManualSingleton<SelectedGlobals>.Instance.Team.GetFormation());

        return item;
    }

    protected override void OnItemInstantiated(TableViewCell item)
    {
        SelectedFormationCell cell = item.GetComponent<SelectedFormationCell>();
        // Listeners are attached only when a cell is first created, so reused cells are not
        // subscribed twice.
        cell.OnSelected.AddListener(OnFormationToggled);

        Toggle tableViewCellToggle = item.GetComponent<Toggle>();
        // The shared ToggleGroup keeps at most one formation row switched on.
        tableViewCellToggle.group = toggleGroup;
    }

    private void OnFormationToggled(SelectedFormationCell item, bool selected)
    {
        // Switching a row off, as the group does to the previous row, is ignored; only the newly
        // selected row changes the formation.
        if (selected)
        {
            ManualSingleton<SelectedGlobals>.Instance.Team.ChangeFormation(item.TeamFormation.Formation);
        }
    }
}
