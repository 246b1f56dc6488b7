/*
 * Renders a team kit swatch: a tinted pattern sprite over a background image, with optional
 * surname and squad number labels. Show picks the home or away pattern, SetColors tints both
 * layers from the team colours, and SetPlayer fills the labels. Pattern and colours are set by
 * separate calls. Pattern sprites are looked up by index in the shared ResourceSprites store.
 */
using UnityEngine;
using UnityEngine.UI;

using privivan;
using privivan.MatchSupport;
using privivan.gameLobbyLib;

using Tactics = privivan.MatchSupport.Tactics;
using Formation = privivan.MatchSupport.Tactics.Formation;
using Mentality = privivan.MatchSupport.Tactics.Mentality;
using PlayStyle = privivan.MatchSupport.Tactics.PlayStyle;
using PlayFocus = privivan.MatchSupport.Tactics.PlayFocus;
using Aggression = privivan.MatchSupport.Tactics.Aggression;
using Offside = privivan.MatchSupport.Tactics.Offside;
using CounterAttack = privivan.MatchSupport.Tactics.CounterAttack;

[DisallowMultipleComponent]
public class TeamStrip : MonoBehaviour {

  public Image Background;
  public Image Pattern;
  public UIText Name;
  public UIText Number;

  public void Show(UserTeam team, bool home = true) {
    SetPattern(GetSprite(home ? team.stripID : team.stripAwayID));
  }

  public void SetPattern(Sprite pattern) {
    // The sprite is assigned only when it differs from the current one.
    if (Pattern.sprite != pattern) {
      Pattern.sprite = pattern;
    }
  }

  /// <summary>
  /// Home kits put the secondary colour on the background and the main colour on the pattern. Away
  /// kits swap them.
  /// </summary>
  public void SetColors(UserTeam team, bool home = true, Color[] lerpCols = null, float ratio = 1f) {
    Color main = team.mainColour.ToUnityColor();
    Color sec = team.secondColour.ToUnityColor();

    // Blends from lerpCols toward the team colours, so ratio 0.25 gives a colour a quarter of the
    // way from lerpCols[0] to the main colour. This needs at least two entries and a ratio below
    // 1; otherwise the team colours are used unchanged.
    if (lerpCols != null && lerpCols.Length > 1 && ratio < 1f) {
      main = Color.Lerp(lerpCols[0], main, ratio);
      sec = Color.Lerp(lerpCols[1], sec, ratio);
    }

    if (home) {
      Background.color = sec;
      Pattern.color = main;
    } else {
      Background.color = main;
      Pattern.color = sec;
    }
  }

  public void SetPlayer(Player player) {
    if (player == null) return;

    // Each label is filled only when it is assigned and the matching player data is available.
    if (Name != null && player.BasePlayerAvailable) {
      Name.text = player.BasePlayer.lastName;
    }

    if (Number != null && player.UserPlayerAvailable) {
      Number.text = player.UserPlayer.squadNumber.ToString();
    }
  }

  public static Sprite GetSprite(int index) {
    string name = "Strips/player_strip_pattern_" + index;
    return ManualSingleton<ResourceSprites>.Instance.GetSprite(name, true);
  }

  public static int GetNumPatterns() {
    return ManualSingleton<ResourceSprites>.Instance.GetCount("Strips");
  }
}
