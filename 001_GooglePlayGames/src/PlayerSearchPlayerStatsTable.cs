/*
 * Shows PlayerSearchManager's results as a players table with two extra rows after the players: a
 * loading row and a no-results row. The manager's search events switch those rows on and off,
 * selecting a column becomes a server-side sort request, and rendering the row right after a full
 * block of players asks for the next page.
 */
using System;
using Tacticsoft;
using UnityEngine;

public class PlayerSearchPlayerStatsTable : PlayersStatsTable {

    public TableViewCell LoadingRow;

    public TableViewCell NoResultsRow;

    protected override void Start()
    {
        base.Start();

        LoadingRow.gameObject.SetActive(false);
        NoResultsRow.gameObject.SetActive(false);

        AutoSingleton<PlayerSearchManager>.Instance.OnPlayerSearchStarted += OnPlayerSearchStarted;
        AutoSingleton<PlayerSearchManager>.Instance.OnPlayerSearchAvailable += OnPlayerSearchAvailable;
    }

    protected override void OnFilterSelected(PlayersTableFilter filter)
    {
        base.OnFilterSelected(filter);
        // filterReversed is read after the base call, and the sort restarts the search from page
        // 0.
        AutoSingleton<PlayerSearchManager>.Instance.RequestSortBy(filter.FilterType, filterReversed);
    }

    private void OnPlayerSearchStarted()
    {
        LoadingRow.gameObject.SetActive(true);

        NoResultsRow.gameObject.SetActive(false);
    }

    private void OnPlayerSearchAvailable()
    {
        LoadingRow.gameObject.SetActive(false);
        // After a next page that returns nothing, the count is still above zero from earlier
        // pages, so no-results stays hidden.
        NoResultsRow.gameObject.SetActive(AutoSingleton<PlayerSearchManager>.Instance.Players.Count == 0);
    }

    public override int GetNumberOfRowsForTableView(TableView tableView)
    {
        if (AutoSingleton<PlayerSearchManager>.Instance.Players == null)
        {
            return 2;
        }

        // Index Count is the loading row and Count + 1 the no-results row.
        return AutoSingleton<PlayerSearchManager>.Instance.Players.Count + 2;
    }

    protected override void Rebuild()
    {
        // Only reassigns the data source; the base Rebuild is not called.
        TableView.dataSource = this;
    }

    public override TableViewCell GetCellForRowInTableView(TableView tableView, int rowIndex)
    {
        if (AutoSingleton<PlayerSearchManager>.Instance.Players == null || rowIndex >= AutoSingleton<PlayerSearchManager>.Instance.Players.Count)
        {
            // True for rowIndex 10, 20, 30 and so on. With 20 players the loading row is index 20,
            // so showing it requests page 1; with 25 players it is index 25 and nothing is
            // requested. With no players, -1 % 10 is -1 in C#, so no page is asked for.
            if ((rowIndex - 1) % 10 == 9)
            {
                AutoSingleton<PlayerSearchManager>.Instance.RequestNextPage();
            }

            if (AutoSingleton<PlayerSearchManager>.Instance.Players != null)
            {
                // Turns the index into an offset among the trailing rows: 0 for loading, 1 for
                // no-results.
                rowIndex -= AutoSingleton<PlayerSearchManager>.Instance.Players.Count;
            }

            switch (rowIndex)
            {
                case (0):
                    {
                        // The fixed row objects are returned rather than pooled cells; their
                        // visibility comes from the search event handlers.
                        tableView.GetReusableCell(LoadingRow.name);
                        return LoadingRow;
                    }
                case (1):
                    {
                        tableView.GetReusableCell(NoResultsRow.name);
                        return NoResultsRow;
                    }
                default:
                    break;
            }
        }

        return base.GetCellForRowInTableView(tableView, rowIndex);
    }

    protected override void FillCell(PlayersTableRow row, int rowIndex)
    {
        if (rowIndex > AutoSingleton<PlayerSearchManager>.Instance.Players.Count)
        {
            return;
        }

        row.SetPlayer(AutoSingleton<PlayerSearchManager>.Instance.Players[rowIndex]);
    }
}
