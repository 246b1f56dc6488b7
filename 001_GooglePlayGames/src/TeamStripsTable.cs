/*
 * Lists one pooled strip for each sprite in the Strips resource set, each tinted with the chosen
 * team's active kit. When that team's user teams update, it recolors the existing strips.
 */
using UnityEngine;

public class TeamStripsTable : PooledList<TeamStrip> {
    public TeamStrip ItemPrefab;
    public SwipeController SwipeController;

    public Team.Types TeamType = Team.Types.Local;

    protected override TeamStrip GetPrefab() {
        return ItemPrefab;
    }
 
    Sprite[] sprites;

    void Start() {
        var loader = Team.GetLoader( TeamType);

        loader.OnUserTeamsUpdated += RefreshColors;

        RequestRebuild();
    }

    protected override void Rebuild() {

        // The sprites are loaded once and reused, and an empty result is loaded again on the next
        // rebuild.
        if(sprites == null || sprites.Length == 0) 
            sprites = ManualSingleton<ResourceSprites>.Instance.GetAll("Strips");

        DiscardAll();

        var team = Team.Get(TeamType);

        for (int i = 0; i < sprites.Length; i++) {
            var strip = NextPooledItem();
            strip.SetPattern(sprites[i]);

            strip.SetColors(team.ActiveUserTeam, true);
        }

        // Each rebuild moves the swipe view back to the first pattern.
        SwipeController.FocusOn(0);

    }

    void RefreshColors() {
        var team = Team.Get(TeamType);

        foreach(var strip in GetUsedObjects()) {
            strip.SetColors(team.ActiveUserTeam, true);
        }

    }
}
