/*
 * Shows the localized name of the selected match filter and refreshes it on each filter-selected
 * event.
 */
using UnityEngine;

public class MatchSelectedFilterName : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ManualSingleton<MatchGlobals>.Instance.OnFilterSelected += OnFilterSelected;
		OnFilterSelected();
	}
	
	public void OnFilterSelected () {
		UIText.SetText(this, Language.GetEnum(ManualSingleton<MatchGlobals>.Instance.SelectedFilter));
	}
}
