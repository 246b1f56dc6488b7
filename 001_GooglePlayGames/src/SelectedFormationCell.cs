/*
 * Toggle cell for one team formation. SetFormation stores the formation and uses its string form
 * as both the GameObject name and the label. RefreshStyle turns the toggle on and applies the
 * selected styles when the formation matches the selected team's current formation. It runs again
 * whenever tactics are updated.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Tacticsoft;
using static privivan.MatchSupport.Tactics;

public class SelectedFormationCell : TogglableBehaviour<SelectedFormationCell> {
	public UIText UIFormationNameText;

	[SerializeField]
	private UnityEngine.UI.Text FormationNameText;

	public ImageStyle SelectedImageStyle;
	public TextStyle SelectedTextStyle;
	public ImageStyle DeselectedImageStyle;
	public TextStyle DeselectedTextStyle;
	public UIStyler Styler;

	public TeamFormationGrid TeamFormation {
		get;
		private set;
	}

	public void SetFormation(TeamFormationGrid value) {
		TeamFormation = value;
		// name is the GameObject's name, so the object is also named after the formation.
		name = value.ToString();
		UIFormationNameText.text = name;
		RefreshStyle();
	}

	private void Start() {
		// Styles right away only if tactics are already loaded; otherwise the OnTacticsUpdated
		// event styles the cell later.
		if (ManualSingleton<SelectedGlobals>.Instance.TacticsAvailable) {
			RefreshStyle();
		}

		ManualSingleton<SelectedGlobals>.Instance.OnTacticsUpdated += RefreshStyle;
	}

	private void RefreshStyle() {
		// TeamFormation must be set through SetFormation before this runs.
		Toggle.isOn = TeamFormation.Formation == ManualSingleton<SelectedGlobals>.Instance.Team.GetFormation();
		if (Toggle.isOn) {
			Styler.SwapOrAddDefault(SelectedImageStyle);
			Styler.SwapOrAddDefault(SelectedTextStyle);
		} else {
			Styler.SwapOrAddDefault(DeselectedImageStyle);
			Styler.SwapOrAddDefault(DeselectedTextStyle);
		}
		Styler.Apply();
	}
}
