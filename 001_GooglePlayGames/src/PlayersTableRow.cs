/*
 * Player row in the players table. It passes its player to every stat cell under it and selects
 * that player when clicked. It restyles itself whenever the global selection changes, so only the
 * selected player's row uses the selected styles. Outside lobby navigation, the upgrade badge is
 * hidden and ignored.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;
using static privivan.MatchSupport.Tactics;

public class PlayersTableRow : TableViewCell {
    public ImageStyle SelectedImageStyle;
    public TextStyle SelectedTextStyle;
    public ImageStyle DeselectedImageStyle;
    public TextStyle DeselectedTextStyle;
    public UIStyler Styler;
    public GameObject CanUpgrade;

    public Graphic highlight;

    public Player SelectedPlayer {
        get;
        private set;
    }

    virtual public void SetPlayer(Player player) {
        SelectedPlayer = player;

        // The true argument includes inactive children, so hidden cells are also up to date when
        // they are shown.
        foreach (var spsc in GetComponentsInChildren<SquadPlayerStatCell>(true)) {
            spsc.SetPlayer(player);
        }

        RefreshStyle();
    }

    virtual public void OnClick() {
        ManualSingleton<SelectedGlobals>.Instance.SelectPlayer(SelectedPlayer, true);
    }

    virtual protected void Start() {
        // Clearing the reference after hiding the badge makes RefreshStyle skip it outside the
        // lobby.
        if (CanUpgrade != null && !(ManualSingleton<SceneNavigation>.Instance is LobbyNavigation)) {
            CanUpgrade.SetActive(false);
            CanUpgrade = null;
        }

        RefreshStyle();
        ManualSingleton<SelectedGlobals>.Instance.OnPlayerSelected += RefreshStyle;
    }

    virtual protected void RefreshStyle() {
        if (Styler == null) {
            return;
        }

        // Compares by reference with the globally selected player.
        if (SelectedPlayer == ManualSingleton<SelectedGlobals>.Instance.SelectedPlayer) {
            Styler.SwapOrAddDefault(SelectedTextStyle);
            Styler.SwapOrAddPair(gameObject, SelectedImageStyle);
        } else {
            Styler.SwapOrAddDefault(DeselectedTextStyle);
            Styler.SwapOrAddPair(gameObject, DeselectedImageStyle);
        }

        Styler.Apply();

        if (CanUpgrade) {
            if (SelectedPlayer != null) {
                // Shown only when user data is loaded and at least one training upgrade point is
                // available.
                CanUpgrade.SetActive(SelectedPlayer.UserPlayerAvailable && SelectedPlayer.UserPlayer.calcTrainingUpgradePointAvailable(SelectedPlayer.BasePlayer) > 0);
                // The last sibling draws on top of the other children in Unity UI, so the badge is
                // not covered.
                CanUpgrade.transform.SetAsLastSibling();
            }
        }
    }
}
