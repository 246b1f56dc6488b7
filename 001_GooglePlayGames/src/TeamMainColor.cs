/*
 * Tints an attached UIText, or else a Graphic, with the team's primary color. The color can be
 * blended toward a second color by a ratio and can keep the component's own alpha. It repaints
 * whenever that team's user teams update.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TeamMainColor : MonoBehaviour {

  public Team.Types TeamType = Team.Types.Selected;
  public Boolean setAlpha = true;

  private Color lerpCol;
  private float lerpRatio;
  private UIText text;
  private Graphic graphic;

  private void Start() {
    text = GetComponent<UIText>();
    graphic = GetComponent<Graphic>();
    ITeamLoader teamLoader = Team.GetLoader(TeamType);

    teamLoader.OnUserTeamsUpdated += Refresh;
    if (teamLoader.UserTeamsAvailable) {
      Refresh();
    }
  }

  private void Refresh() {
    Team team = Team.Get(TeamType);
    Color col = team.GetPrimaryColor();

    // A ratio of 0 skips blending. A ratio of 0.5 gives the midpoint. Color.Lerp clamps the ratio
    // to the range 0 to 1.
    if (lerpRatio != 0f) {
      col = Color.Lerp(col, lerpCol, lerpRatio);
    }
    // When both components are present, UIText takes precedence.
    if (text != null) {
      if (!setAlpha) {
        Color current = text.Color;
        col.a = current.a;
      }
      text.Color = col;
    } else if (graphic != null) {
      if (!setAlpha) {
        col.a = graphic.color.a;
      }
      graphic.color = col;
    }
  }

  public void SetLerp(Color c, float ratio) { 
    this.lerpCol = c;
    this.lerpRatio = ratio;
    // The blend is stored even if team data is not ready yet, and applies on the next refresh.
    if (Team.GetLoader(TeamType).UserTeamsAvailable) {
      Refresh();
    }
  }

}
