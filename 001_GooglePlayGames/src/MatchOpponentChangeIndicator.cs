/*
 * Shows a countdown fill when MatchServerConnection reports a remote battle change: the fill runs
 * from 1 down over five seconds, e.g. 0.6 after two, then counting stops and the fill returns to
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchOpponentChangeIndicator : MonoBehaviour {
    float startTime;

    public Image Image;

    const float DisplayTime = 5.0f;
    bool counting;

    void Start() {
        if(MatchServerConnection.Exists)
        {
            MatchServerConnection.Instance.OnRemoteBattleChangeOccurred += Show;
        }

        Switch(false);
    }

    void Show() {
        startTime = Time.time;
        Switch(true);
    }

    void Update() {
        float t = Time.time - startTime;
        if (t >= DisplayTime) {
            Switch(false);
        }
        Image.fillAmount = counting ? 1.0f - t / DisplayTime : 1.0f;
    }

    void Switch(bool on) {
        counting = on;

    }
}
