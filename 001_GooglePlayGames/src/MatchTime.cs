/*
 * Shows the match clock by reading minute, second and injury time from the MatchEvents singleton
 * every LateUpdate and writing them, zero-padded, into three text fields. The component hides its
 * own GameObject when a pause-time event starts and shows it again once the countdown circle
 * reports that the pause has ended, so the clock is off screen during those pauses.
 */
using System.Text;
using UnityEngine;


public class MatchTime : MonoBehaviour {
  public UIText UIMinutes = null;
  public UIText UISeconds = null;
  public UIText UIInjuryTime = null;
  public UIText debug = null;

  private StringBuilder timeBuilder = new StringBuilder(3);
  private float halfTimeRemaining;

  void Start() {
    // Handlers stay subscribed while the object is inactive, which is how the end-of-pause event
    // can reactivate it.
    ManualSingleton<MatchEvents>.Instance.OnPauseTimeEvent += OnPauseTimeEvent;
    ManualSingleton<MatchCountdownCircle>.Instance.OnPauseTimeEventEnded += OnPauseTimeEventEnded;
  }

  private void OnPauseTimeEvent(float length) {
    gameObject.SetActive(false);
  }

  private void OnPauseTimeEventEnded() {
    gameObject.SetActive(true);
  }

  void LateUpdate() {
    MatchEvents events = ManualSingleton<MatchEvents>.Instance;
    if(events == null)
      return;

    int minutes = 0;
    int seconds = 0;
    int injuryTime = 0;

    minutes   = events.CurrentMinute;
    seconds   = Mathf.FloorToInt(events.CurrentSecond);
    injuryTime = events.CurrentInjuryTime;

    // Get actual mintes and seconds
    int min = seconds / 60;
    // Carries whole minutes out of the seconds value: minute 44 with 135.7 seconds floors to 135,
    // giving 46 minutes and 15 seconds.
    minutes += min;
    seconds -= min * 60;

    // Update minutes
    timeBuilder.Length = 0;
    // Values under 10 get a leading zero; from 100 on, three digits are shown.
    if(minutes < 10)
      timeBuilder.Append("0");
    timeBuilder.Append(minutes);
    UIMinutes.text = timeBuilder.ToString();

    // Update seconds
    timeBuilder.Length = 0;
    if(seconds < 10)
      timeBuilder.Append("0");
    timeBuilder.Append(seconds);
    UISeconds.text = timeBuilder.ToString();

    // Injury time of 3 shows "+03"; zero or less clears the field.
    if(injuryTime > 0) {
      timeBuilder.Length = 0;
      timeBuilder.Append("+");
      if(injuryTime < 10)
        timeBuilder.Append("0");
      timeBuilder.Append(injuryTime);
      UIInjuryTime.text = timeBuilder.ToString();
    } else {
      UIInjuryTime.text = string.Empty;
    }

    // The Unity object test passes only when the debug field is assigned and not destroyed;
    // eventFinishTime is shown unpadded, so 125.4 becomes "2:5".
    if(debug) {
      int m = Mathf.FloorToInt(ManualSingleton<MatchEvents>.Instance.eventFinishTime / 60f);
      int s = Mathf.FloorToInt(ManualSingleton<MatchEvents>.Instance.eventFinishTime - (m * 60));
      debug.text = m + ":" + s;
    }
  }
}
