/*
 * Sets the post-match exit button label from the selected match type: continue for seasonal
 * matches, replay for training, and next match for unknown or any other type.
 */
using privivan.MatchSupport;
using UnityEngine;

public class PostMatchExitButton : MonoBehaviour {
  public UIText Text;

  void Start() {
    UIText text = GetComponent<UIText>();

    string message = string.Empty;

    switch(AutoSingleton<MatchMaking>.Instance.SelectedMatchType) {
      case MatchRules.MatchType.Seasonal:
      case MatchRules.MatchType.Seasonal_Division:
      case MatchRules.MatchType.Seasonal_Final:
        message = Language.Get("CONTINUE");
        break;
      case MatchRules.MatchType.Training:
        message = Language.Get("REPLAY");
        break;
      case MatchRules.MatchType.Unknown:
      default:
        message = Language.Get("NEXT_MATCH");
        break;
    }

    Text.text = message;
  }
}
