/*
 * One numbered slot of a shootout tally that shows nothing, a scored blip or a missed blip.
 */
using UnityEngine;
using UnityEngine.UI;

public class PenaltyShootoutGoalIndicator : MonoBehaviour {
  public enum States {
    NotTaken,
    Hit,
    Miss
  }

  public UIText Number;
  public Image Icon;

  public void SetIndex(int index) {
    // The index is zero-based and the label one-based, so 0 shows "1".
    Number.text = (index + 1).ToString();
  }

  public void SetState(States state) {
    switch(state) {
      case States.NotTaken:
        // Disabling the Image hides the icon but keeps the number.
        Icon.enabled  = false;
        break;
      case States.Hit:
        Icon.enabled  = true;
        Icon.sprite   = ManualSingleton<ResourceSprites>.Instance.GetSprite("Penalty/penalty_scored_green_blip", true);
        break;
      case States.Miss:
        Icon.enabled  = true;
        Icon.sprite   = ManualSingleton<ResourceSprites>.Instance.GetSprite("Penalty/penalty_missed_red_blip", true);
        break;
    }
  }
}
