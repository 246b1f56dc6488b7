/*
 * Table view data source that lists LeagueManager's teams, one row per team at a fixed height.
 * Start rebuilds at once if standings already exist and subscribes to OnUpdated for later ones.
 * Rebuild sorts the shared list before the base rebuild, and rows are filled by index from that
 * sorted list.
 */
using System;
using UnityEngine;
using Tacticsoft;
using privivan.gameLobbyLib;

public class LeagueTable : TableViewDataSource<LeagueTableRow>
{
    public LeagueTableRow RowPrefab;
    protected System.Comparison<LeagueTeamList> teamComparison;
    protected override LeagueTableRow GetPrefab()
    {
        return RowPrefab;
    }
    protected virtual void Start()
    {
        if (ManualSingleton<LeagueManager>.Instance.LeagueTeams != null)
        {
            RequestRebuild();
        }
        ManualSingleton<LeagueManager>.Instance.OnUpdated += RequestRebuild;
    }
    protected override void Rebuild()
    {
        if (ManualSingleton<LeagueManager>.Instance.LeagueTeams == null)
        {
            return;
        }
        // With no comparison chosen, teams sort by points in ascending order.
        if (teamComparison == null)
        {
            teamComparison = (a, b) =>
            {
                return a.points.CompareTo(b.points);
            };
        }
        // List.Sort reorders LeagueManager's own list in place, so the row index used in FillCell
        // follows this order.
        ManualSingleton<LeagueManager>.Instance.LeagueTeams.Sort(teamComparison);
        base.Rebuild();
    }
    protected override void OnItemInstantiated(LeagueTableRow item)
    {
    }
    public override int GetNumberOfRowsForTableView(TableView tableView)
    {
        if (ManualSingleton<LeagueManager>.Instance.LeagueTeams == null)
        {
            return 0;
        }
        return ManualSingleton<LeagueManager>.Instance.LeagueTeams.Count;
    }
    public override float GetHeightForRowInTableView(TableView tableView, int rowIndex)
    {
        return 40;
    }
    public override TableViewCell GetCellForRowInTableView(TableView tableView, int rowIndex)
    {
        LeagueTableRow cell = tableView.GetReusableCell(typeof(LeagueTableRow).Name) as LeagueTableRow;
        // A recycled cell is reactivated, otherwise a new one comes from NewItem; both are then
        // filled for the row.
        if (cell == null)
        {
            cell = NewItem();
        }
        else
        {
            cell.gameObject.SetActive(true);
        }
        FillCell(cell, rowIndex);
        return cell;
    }
    protected virtual void FillCell(LeagueTableRow row, int rowIndex)
    {
        row.SetTeam(ManualSingleton<LeagueManager>.Instance.LeagueTeams[rowIndex]);
    }
}
