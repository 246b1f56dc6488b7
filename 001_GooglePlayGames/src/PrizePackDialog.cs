/*
 * Prize pack dialog that shows with the header and does nothing extra after showing.
 */
using UnityEngine;
using privivan;

public class PrizePackDialog : Dialog<PrizePackDialog> {
	protected override DialogDisplayStyles DisplayStyle {
		get {
			return DialogDisplayStyles.ShowHeader;
		}
	}

	protected override void AfterShow() {
	}
}
