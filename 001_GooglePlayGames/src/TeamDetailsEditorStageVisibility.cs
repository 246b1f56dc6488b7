/*
 * Activates this object only when the given stage is listed in VisibleFor, so an empty array keeps
 * it hidden.
 */
using UnityEngine;

public class TeamDetailsEditorStageVisibility : MonoBehaviour {
    public TeamDetailsEditor.Stages[] VisibleFor;

    public void SetVisibility(TeamDetailsEditor.Stages stage) {
        bool visible = false;

        for (int i = 0; i < VisibleFor.Length; i++) {
            if (VisibleFor[i] == stage) {
                visible = true;
                break;
            }
        }

        // Calls SetActive only when the state actually changes.
        if(gameObject.activeSelf != visible)
            gameObject.SetActive(visible);
    }
}
