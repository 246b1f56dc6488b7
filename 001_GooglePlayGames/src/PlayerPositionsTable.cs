/*
 * Pooled list that shows one row for each position listed on a player's base data. It uses the
 * player given to SetPlayer, or the globally selected player when none was given. While enabled,
 * it rebuilds whenever the selected player changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Tacticsoft;
using static privivan.MatchSupport.Tactics;

public class PlayerPositionsTable : PooledList<PlayerPositionsTableRow> {
    public PlayerPositionsTableRow ItemPrefab;

    public Player Player {
        get;
        private set;
    }

    public void SetPlayer(Player player) {
        this.Player = player;
        RequestRebuild();
    }

    override protected PlayerPositionsTableRow GetPrefab() {
        return ItemPrefab;
    }

    virtual protected void OnEnable() {
        // Subscribing here means the table only follows selection changes while it is enabled.
        ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected += RequestRebuild;

        // Builds right away if a player is already selected, because the selection event may have
        // fired before this object was enabled.
        if (ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer != null) {
            RequestRebuild();
        }
    }

    virtual protected void OnDisable() {
        // Guards against the singleton no longer existing when this object is disabled.
        if (ManualSingleton<SelectedGlobals>.Instance != null) {
            ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected -= RequestRebuild;
        }
    }

    override protected void Rebuild() {
        var p = Player;

        if (Player == null) {
            p = ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer;
        }

        // With no player, it returns before DiscardAll, so rows from the previous build stay on
        // screen.
        if (p == null)
            return;

        DiscardAll();

        foreach(var pos in p.BasePlayer.position) {
            var player = NextPooledItem();
            player.SetPosition(pos);
        }
    }    
}
