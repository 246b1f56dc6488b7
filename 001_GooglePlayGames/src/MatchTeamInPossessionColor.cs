/*
 * Tints this object's UI Graphic with the primary colour of the team that a commentary line names
 * through displayTeamColour. It updates on every animation trigger and commentary event. The
 * colour falls back to white when there is no commentary, no MatchGlobals or a negative index.
 */
using UnityEngine;
using UnityEngine.UI;

using privivan.MatchSupport;

public class MatchTeamInPossessionColor : MonoBehaviour
{
	private void Start()
	{
		MatchEvents.Instance.OnAnimationTrigger += OnAnimationTrigger;
		MatchEvents.Instance.OnCommentary += OnCommentary;
	}

	void OnAnimationTrigger(privivan.MatchSupport.ActionEvent action, CommentaryText ct, CommentaryText.AnimationTrigger at)
	{
		Set(action, ct);
	}

	void OnCommentary(privivan.MatchSupport.ActionEvent action, CommentaryText ct)
	{
		Set(action, ct);
	}

	void Set(privivan.MatchSupport.ActionEvent action, CommentaryText ct)
	{
		// Nothing here unsubscribes the handlers, so this Unity-destroyed check keeps events that
		// arrive after destruction from touching the component.
		if(this == null)
			return;

		Color color = Color.white;
		if(MatchGlobals.Instance != null && ct != null)
		{
			if(ct.displayTeamColour >= 0)
			{
				Team team = MatchGlobals.Instance.GetTeam(ct.displayTeamColour);
				color = team.GetPrimaryColor();
			}
		}

		GetComponent<UnityEngine.UI.Graphic>().color = color;
	}
}
