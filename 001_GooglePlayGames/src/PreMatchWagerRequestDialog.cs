/*
 * Wager entry dialog whose amount lives in the text of WagerInput. Reading WagerAmount parses the
 * text and gives 0 when it is not a number; writing it clamps the value to the controller's
 * MinWager and MaxWager when a controller exists.
 */
using Renrivan;
using UnityEngine;

public class PreMatchWagerRequestDialog : MessageDialog<PreMatchWagerRequestDialog> {
    public UITextInputField WagerInput;

	protected override DialogDisplayStyles DisplayStyle {
		get {
			return DialogDisplayStyles.ShowPrevious;
		}
	}

	/// <summary>
	/// Hides the dialog whenever a scene loads.
	/// </summary>
	private void OnLevelWasLoaded(int level) {
		Hide(false);
	}

	protected override void Awake() {
		base.Awake();

		WagerAmount = 0;
		WagerInput.onValueChange.AddListener(OnInputChanged);
	}

	private void OnInputChanged(string value)
	{
        int amount;
        // Only the upper bound is applied while typing, so partial amounts below MinWager can be entered.
        if (int.TryParse(value, out amount) && PreMatchWagerController.Exists && amount > PreMatchWagerController.Instance.MaxWager) {
            // Typing 9000 with a MaxWager of 5000 writes 5000 back through the clamping setter.
            WagerAmount = amount;
        }
	}

	public int WagerAmount {
		get {
			int amount = 0;
			int.TryParse(WagerInput.text, out amount);
			return amount;
		}

		set {
            if (PreMatchWagerController.Exists) {
                value = Mathf.Clamp(value, PreMatchWagerController.Instance.MinWager, PreMatchWagerController.Instance.MaxWager);
            }

			// Writes only when the parsed text differs, leaving text that already matches as it
			// was typed.
			if (WagerAmount != value){
				WagerInput.text = value.ToString();
			}
		}
	}
}
