/*
 * Moves a multi-transform to position 1 once the local user's registrationProgress reaches 10,
 * else 0 (9 keeps 0, 10 moves); Start applies it instantly, registration updates animate it.
 */
using UnityEngine;

public class SplashShowCurrency : MonoBehaviour {
	public UtilsMultiTransform multiTransform;

	void Start () {
		ManualSingleton<LocalTeamLoader>.Instance.OnRegistrationUpdated += OnRegistrationUpdated;
		RegistrationUpdated (true);
	}

	void OnRegistrationUpdated ()
	{
		RegistrationUpdated (false);
	}

	void RegistrationUpdated (bool instant)
	{
		if (!multiTransform || GameGlobals.Instance.LocalUser == null) {
			return;
		}

		bool showCredits = GameGlobals.Instance.LocalUser.registrationProgress >= 10;
		multiTransform.MoveTo (showCredits ? 1 : 0, instant);
	}
}
