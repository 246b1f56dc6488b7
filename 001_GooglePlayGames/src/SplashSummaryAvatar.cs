/*
 * Shows the local user on the avatar at Start and on user or team updates, skipping while no local
 * user exists.
 */
using UnityEngine;

public class SplashSummaryAvatar : MonoBehaviour {
	public Avatar avatar;

	void Start () {
		ManualSingleton<LocalTeamLoader>.Instance.OnUserUpdated += OnUserUpdated;
		ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated += OnUserUpdated;
		OnUserUpdated ();
	}

	void OnUserUpdated ()
	{
		if (GameGlobals.Instance.LocalUser != null) {
			avatar.Show (GameGlobals.Instance.LocalUser, true);
		}
	}
}
