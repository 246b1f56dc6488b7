/*
 * Drives a ready button and its label for one team before the match. While matchmaking is showing,
 * the button starts disabled until Wait is called; otherwise Wait runs at Start. Wait subscribes
 * to the server's player-ready event, and the label then moves from play or waiting to ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchUserReadyState : MonoBehaviour {
  public Team.Types TeamType = Team.Types.Local;

  public UIText UIText = null;
  [SerializeField]
  private Text Text = null;
  public Color DisabledTextColor;
  public Button Button;

  private Color normalTextColor;

  void Awake() {
    // Caches the label's color so Wait can restore it after it was greyed out.
    normalTextColor = UIText.color;
  }

  void Start() {
    if(GameNavigation.showMatchmaking) {
      if(Button != null)
        Button.interactable = false;
      if(UIText != null)
        UIText.color = DisabledTextColor;
    }
    else
      Wait();
  }

  public void Wait() {
    // Each call adds another subscription.
    ManualSingleton<MatchServerConnection>.Instance.OnPlayerReady += OnPlayerReady;

    // The button for the non-local team never becomes clickable.
    if(TeamType != Team.Types.Local ) {
      EnterWaitingState();
    }
    else {
      if(Button != null)
        Button.interactable = true;
      if(UIText != null) {
        UIText.text = Language.Get("BUTTON_PLAY");
        UIText.color = normalTextColor;
      }
    }
  }

  private void OnPlayerReady() {
    if(TeamType == Team.Types.Local) {
      if(ManualSingleton<MatchServerConnection>.Instance.IsLocalUserReady)
        EnterReadyState();
    }
    else {
      // For the remote side, a ready event switches the label only while the local user is not
      // ready yet.
      if(ManualSingleton<MatchServerConnection>.Instance.IsLocalUserReady == false)
        EnterReadyState();
    }
  }

  private void EnterWaitingState() {
    if(Button != null)
      Button.interactable = false;
    if(UIText != null) {
      UIText.text = Language.Get("BUTTON_WAITING");
      UIText.color = DisabledTextColor;
    }
  }

  private void EnterReadyState() {
    if(Button != null)
      Button.interactable = false;
    if(UIText != null) {
      UIText.text = Language.Get("BUTTON_READY");
      UIText.color = DisabledTextColor;
    }
  }

  public void ReadyUp() {
    if(TeamType == Team.Types.Local) {
      // Shows the ready state immediately rather than waiting for the server event.
      ManualSingleton<MatchServerConnection>.Instance.ReadyUp(null);
      EnterReadyState();
    }
  }
}
