/*
 * Table view data source that lists the players of the team chosen by TeamType. It rebuilds when
 * the team loader reports new base, user or match player data. Rebuild waits until the needed data
 * is loaded, sorts the team by the selected filter, and keeps the players that pass
 * ShouldShowPlayer. The table then asks for a row count, row heights and cells, and each cell is
 * filled from that list.
 */
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;
using static privivan.MatchSupport.Tactics;

public class PlayersTable : TableViewDataSource<PlayersTableRow> {
    public PlayersTableRow RowPrefab;

    public Team.Types TeamType = Team.Types.Selected;

    public float RowHeight = 40f;

    protected List<Player> players;
    
    /// <summary>
    /// Subclasses override this to hide players; by default every player is shown.
    /// </summary>
    virtual protected bool ShouldShowPlayer(Player p) {
        return true;
    }

    override protected PlayersTableRow GetPrefab() {
        return RowPrefab;
    }

    virtual protected void Start() {
        if (players == null) {
            players = new List<Player>();
        }

        var loader = Team.GetLoader(TeamType);

        if (loader != null) {
            // Any of the three player data updates can complete the data set, so each one triggers
            // a rebuild.
            loader.OnBasePlayersUpdated += RequestRebuild;
            loader.OnUserPlayersUpdated += RequestRebuild;
            loader.OnMatchPlayersUpdated += RequestRebuild;
        }

        RequestRebuild();
    }

    override protected void Rebuild() {
        var loader = Team.GetLoader(TeamType);

        if (loader == null) {
            return;
        }

        // If any needed data is not loaded yet, it returns without clearing, so the previous list
        // stays shown until a later update event.
        if (!loader.BasePlayersAvailable) {
            return;
        }

        if (!loader.UserPlayersAvailable) {
            return;
        }

        // Match player data is only required when a MatchGlobals exists.
        if (ManualSingleton<MatchGlobals>.Exists && !loader.MatchPlayersAvailable) {
            return;
        }

        var team = loader.Team;
        team.SortBySelectedFilter();

        if (players == null) {
            players = new List<Player>();
        }

        players.Clear();

        foreach (var p in team.Players) {
            if (ShouldShowPlayer(p))
                players.Add(p);
        }

        base.Rebuild();
    }

    public override int GetNumberOfRowsForTableView(TableView tableView) {
        return players.Count;
    }

    public override float GetHeightForRowInTableView(TableView tableView, int rowIndex) {
        return RowHeight;
    }

    public override TableViewCell GetCellForRowInTableView(TableView tableView, int rowIndex) {
        // Cells are reused under the row type's name; a reused cell may have been deactivated, so
        // it is switched back on.
        var cell = tableView.GetReusableCell(typeof(PlayersTableRow).Name) as PlayersTableRow;

        if (cell == null) {
            cell = NewItem();
        } else {
            cell.gameObject.SetActive(true);
        }

        FillCell(cell, rowIndex);

        return cell;
    }

    virtual protected void FillCell(PlayersTableRow row, int rowIndex) {
        row.SetPlayer(players[rowIndex]);
    }

    /// <summary>
    /// Looks up the player by reference; returns -1 when the player is not in the shown list.
    /// </summary>
    public int GetRow(Player p) {
        for (int i = 0; i < players.Count; i++) {
            if (players[i] == p)
                return i;
        }
        return -1;
    }
}
