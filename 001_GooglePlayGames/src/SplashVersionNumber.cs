/*
 * Shows the configured version string on this object and refreshes it whenever the version info
 * updates.
 */
using UnityEngine;

public class SplashVersionNumber : MonoBehaviour {

	// Use this for initialization
	void Start () {
        VersionInfoLoader.Instance.OnVerisonInfoUpdated += Refresh;
        Refresh();
	}

    private void Refresh() {
        UIText.SetText(this, ConfigSettings.Instance.GetVersion());
    }
}
