/*
 * Displays five impact arrows (attack, midfield, defence, risk, fitness) for a proposed tactic
 * change. The deltas come from the match server connection when one exists. Without it, or when it
 * returns null, every arrow shows no change. Arrows and Glows must each hold at least five images,
 * matched by index.
 */
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using UnityEngine;
using UnityEngine.UI;

public class TeamTacticDelta : MonoBehaviour {

  public Sprite Major;
  public Sprite Minor;
  public Sprite NoChange;

  public Image[] Arrows;
  public Image[] Glows;

  public void Set(TeamTacticQueue.Types type, int value) {

    privivan.MatchSupport.TacticsChangeValues change = null;
    if (ManualSingleton<MatchServerConnection>.Exists)
      change = ManualSingleton<MatchServerConnection>.Instance.GetDeltas(false,type, value);
    Set(change);
  }

  public void Set(TacticsChangeValues change) {

    if(change != null) {

      SetArrow(0, change.attackImpact);
      SetArrow(1, change.midfieldImpact);
      SetArrow(2, change.defenceImpact);
      SetArrow(3, change.riskImpact);
      SetArrow(4, change.fitnessImpact);
    }
    else {

      for(int i = 0; i < 5; i++) {
        SetArrow(i, TacticsChangeValues.TacticalChangeImpact.NoChange);
      }
    }
  }

  private void SetArrow(int i, TacticsChangeValues.TacticalChangeImpact impact) {

    Image img = Arrows[i];
    Image glow = Glows[i];
    glow.enabled = false;
    img.enabled = true;
    
    // This relies on decrease values ordering below NoChange and increases above it. A decrease is
    // tinted with the Poor grade colour and flipped vertically to point down.
    if (impact < TacticsChangeValues.TacticalChangeImpact.NoChange) {

      img.color = ManualSingleton<SelectedGlobals>.Instance.GetColorFromGrade(MatchFilterValue.FilterGrade.Poor);
      img.transform.localScale = new Vector3(1f, -1f, 1f);
      if (impact == TacticsChangeValues.TacticalChangeImpact.MajorDecrease) {
        glow.enabled = true;
        glow.color = img.color;
      }
    }
    else if (impact > TacticsChangeValues.TacticalChangeImpact.NoChange) {

      img.color = ManualSingleton<SelectedGlobals>.Instance.GetColorFromGrade(MatchFilterValue.FilterGrade.Great);
      // Resets any earlier flip so the arrow points up again.
      img.transform.localScale = Vector3.one;
      if (impact == TacticsChangeValues.TacticalChangeImpact.MajorIncrease) {
        glow.enabled = true;
        glow.color = img.color;
      }
    }
    else {

      img.color = Color.white;          
    }

    // Sprite choice does not depend on direction: both major impacts share the Major sprite, and
    // minor impacts either way use Minor.
    if (impact == TacticsChangeValues.TacticalChangeImpact.MajorIncrease 
      || impact == TacticsChangeValues.TacticalChangeImpact.MajorDecrease ) {
      img.sprite = Major;
    }
    else if (impact == TacticsChangeValues.TacticalChangeImpact.NoChange) {
      img.sprite = NoChange;
    }
    else {
      img.sprite = Minor;
    }
  }
}
