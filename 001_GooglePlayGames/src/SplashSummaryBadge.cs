/*
 * Shows the active team's badge and name and slides a multi-transform with registration progress;
 * Start renders instantly, team updates animate.
 */
using UnityEngine;

public class SplashSummaryBadge : MonoBehaviour
{
	public TeamBadge teamBadge;
	public UIText teamName;
	public UtilsMultiTransform multiTransform;

	void Start ()
	{
		ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated += OnTeamUpdated;
		OnTeamUpdated (true);
	}

	void OnTeamUpdated ()
	{
		OnTeamUpdated (false);
	}

	void OnTeamUpdated (bool instant)
	{
		// Nothing updates, transform included, until an active team exists.
		if (!ManualSingleton<LocalTeamLoader>.Instance.ActiveUserTeamAvailable) {
			return;
		}
		teamBadge.Show (ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam);
		if (teamName != null) {
			teamName.text = ManualSingleton<LocalTeamLoader>.Instance.Team.GetTeamName();
		}

		UpdateTransform (instant);
	}

	void UpdateTransform (bool instant = false)
	{
		if (!multiTransform || GameGlobals.Instance.LocalUser == null) {
			return;
		}

		// Progress 2 keeps position 0; 3 or more moves to 1.
		bool showCredits = GameGlobals.Instance.LocalUser.registrationProgress >= 3;
		multiTransform.MoveTo (showCredits ? 1 : 0, instant);
	}
}
