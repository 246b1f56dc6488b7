/*
 * Binds a UI toggle to one editor stage. Turning the toggle on enters that stage, and any click
 * plays the button sound. ToggleOn changes the toggle's state without entering the stage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
public class TeamDetailsEditorStageToggle : MonoBehaviour {

    public TeamDetailsEditor.Stages stage;
    Toggle toggle;

	// Use this for initialization
    public void Awake() {
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(Select);

        var entry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerClick
        };
        entry.callback.AddListener(OnClick);
        // Adds a new EventTrigger on each Awake, so a click sounds even when the toggle's value
        // stays the same.
        toggle.gameObject.AddComponent<EventTrigger>().triggers.Add(entry);
    }

    private void OnClick(BaseEventData data)
    {
        AudioManager.Instance.PlayEffect(UIAudioClips.Instance.ButtonPress);
    }

    void OnDestroy() {
        if (toggle)
            toggle.onValueChanged.RemoveListener(Select);
    }

    public void ToggleOn(bool on = true) {

        // ToggleOn can run before Awake, so the toggle is also fetched here.
        if (toggle == null)
            toggle = GetComponent<Toggle>();

        if (toggle.isOn == on)
            return;

        // Detaching Select keeps this change made from code from calling EnterStage.
        toggle.onValueChanged.RemoveListener(Select);

        toggle.isOn = on;

        toggle.onValueChanged.AddListener(Select);
    }

    public void Select(bool isOn) {
        if (isOn)
            TeamDetailsEditor.Instance.EnterStage(stage);
 
    }
}
