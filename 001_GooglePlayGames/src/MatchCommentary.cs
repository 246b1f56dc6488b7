/*
 * Drives the match commentary panel. Start subscribes to MatchEvents, and the waiting manager's
 * Then callback later adds its wait events, whose messages appear in the same text field. Each new
 * action event clears the panel. Each commentary line sets the text and, depending on its
 * animation trigger, shows a formation, a tactics-change icon, an action icon or a substitution
 * card animation. Kick-off and goal triggers play clips from MatchAudioClips.
 */
using UnityEngine;
using privivan.MatchSupport;
using System.Collections;

public class MatchCommentary : MonoBehaviour
{
	private const float SubAnimationTime = 0.25f;

	public Transform PlayerCardPosition;
	public PlayerCard PlayerCard;
	public UIText UIText;
	public MatchActionIcon Icon;
	public GameObject SubOn;
    public GameObject SubOff;

	private void Start()
	{
		ManualSingleton<MatchEvents>.Instance.OnActionEvent += OnActionEvent;
		ManualSingleton<MatchEvents>.Instance.OnCommentary += OnCommentary;
        ManualSingleton<MatchEvents>.Instance.OnAnimationTrigger += OnAnimationTrigger;

		// The prefab reference is replaced by a new instance under PlayerCardPosition, shown at
		// 0.7 scale. Its highlight is destroyed, its grey overlay hidden, and both references are
		// cleared.
		PlayerCard = (PlayerCard)Instantiate(PlayerCard);
		PlayerCard.transform.SetParent(PlayerCardPosition, false);
		PlayerCard.transform.localPosition = Vector3.zero;
		PlayerCard.transform.localRotation = Quaternion.identity;
		PlayerCard.transform.localScale = Vector3.one * 0.7f;
		Destroy (PlayerCard.Highlight);
		PlayerCard.Highlight = null;
		PlayerCard.GreyOutOverlay.gameObject.SetActive(false);
		PlayerCard.GreyOutOverlay = null;

		PlayerCardPosition.gameObject.SetActive(false);

		AutoSingleton<WaitingManager>.Instance.Then(
			delegate
			{
				ManualSingleton<WaitingDialog>.Instance.SetOverride(true);
				AutoSingleton<WaitingManager>.Instance.OnWaitChanged += OnWaitChanged;
				AutoSingleton<WaitingManager>.Instance.OnWaitFinished += OnWaitFinished;
			}
		);
	}

	private void Clear()
	{
		Icon.Clear();
	    PlayerCardPosition.gameObject.SetActive(false);
        SubOn.transform.parent.gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		if (ManualSingleton<WaitingDialog>.Exists)
		{
			// Reverses the SetOverride(true) from the Then callback, but only if the dialog still
			// exists.
			ManualSingleton<WaitingDialog>.Instance.SetOverride(false);
		}
	}

	private void OnWaitChanged(string message)
	{
		if (this == null)
		{
			return;
		}

		Clear();
		UIText.text = message;
	}

	private void OnWaitFinished()
	{
		if (this == null)
		{
			return;
		}

		Clear();
		UIText.text = string.Empty;
	}

	private void OnActionEvent(ActionEvent actionEvent)
	{
		Clear();
		UIText.text = string.Empty;
	}

	private void OnCommentary(ActionEvent ae, CommentaryText ct)
	{
		// With no commentary line the panel is left unchanged. With no action event, only the text
		// is updated.
		if (ct == null) {
			return;
		}

		UIText.text = MatchCommentaryUtility.GetCommentaryString(ae, ct);

		if (ae == null) {
			return;
		}

		Color color = Color.white;
		bool reverse = false;

		// A negative displayTeamColour keeps the icon white and unmirrored. Otherwise the team's
		// primary colour is used, and the icon is reversed for any team other than the local one.
		if (ct != null && ct.displayTeamColour >= 0)
		{
			Team team = ManualSingleton<MatchGlobals>.Instance.GetTeam(ct.displayTeamColour);
			color = team.GetPrimaryColor();
			reverse = (team != ManualSingleton<LocalTeamLoader>.Instance.Team);
		}

		if (ct.animationTrigger == CommentaryText.AnimationTrigger.FormationChange) {
			// For formation changes, the event's number is cast to a Formation value.
			Icon.Set((privivan.MatchSupport.Tactics.Formation)ae.number, color, reverse);
		}
		else if (ct.animationTrigger == CommentaryText.AnimationTrigger.TacticalChange) {
			Icon.SetTacticsChange(color, reverse);
		}
		else if (ct.animationTrigger == CommentaryText.AnimationTrigger.Substitution) {
			StartCoroutine( Substitute( ae, ct.displayTime ) );
		}
		else if (ct.displayActionIcon) {
			Icon.Set(ct.actionIcon, color, reverse);
		} else {
			// A line with no icon and no special trigger hides any icon or card left over from the
			// previous line.
			Clear();
		}
	}

	private IEnumerator Substitute( privivan.MatchSupport.ActionEvent action, float duration )
    {
        PlayerCardPosition.gameObject.SetActive(true);
        SubOn.transform.parent.gameObject.SetActive(true);

        Team teamOne = ManualSingleton<MatchGlobals>.Instance.GetTeam(action.teamOne);
        Player onPlayer = MatchCommentaryUtility.GetPlayer(teamOne, action.playerOne);
        Player offPlayer = MatchCommentaryUtility.GetPlayer(teamOne, action.playerTwo);

        PlayerCard.SetPlayer(onPlayer);
        SubOn.gameObject.SetActive(false);
        SubOff.gameObject.SetActive(true);
        SubOff.transform.localPosition = new Vector2(0f, -75f);
        Go.to(SubOff.transform, SubAnimationTime, new GoTweenConfig()
                .anchorPosition(Vector3.zero));
        // The first player stays on screen for half the line's display time minus one tween. A
        // 4-second line waits 4 × 0.5 - 0.25 = 1.75 s before the card turns.
        yield return new WaitForSeconds(duration * 0.5f - SubAnimationTime);
        Go.to(SubOff.transform, SubAnimationTime, new GoTweenConfig()
                .anchorPosition(new Vector3(0f, 75f, 0f)));
        // Turning the card to -90 degrees about Y leaves it edge-on, so the player swap below
        // happens while its face cannot be seen.
        Go.to(PlayerCard.transform, SubAnimationTime, new GoTweenConfig()
                .localRotation(new Vector3(0f, -90f, 0f)));
        yield return new WaitForSeconds(SubAnimationTime);
        SubOff.gameObject.SetActive(false);
        SubOn.gameObject.SetActive(true);
        SubOn.transform.localPosition = new Vector2(0f, 75f);
        PlayerCard.SetPlayer(offPlayer);

        Go.to(SubOn.transform, SubAnimationTime, new GoTweenConfig()
                .anchorPosition(Vector3.zero));
        Go.to(PlayerCard.transform, SubAnimationTime, new GoTweenConfig()
                .localRotation(new Vector3(0f, 0f, 0f)));
    }

    private void OnAnimationTrigger(ActionEvent ae, CommentaryText ct, privivan.MatchSupport.CommentaryText.AnimationTrigger trigger)
    {
        if (trigger == privivan.MatchSupport.CommentaryText.AnimationTrigger.KickOff)
        {
            AutoSingleton<AudioManager>.Instance.PlayEffect(ManualSingleton<MatchAudioClips>.Instance.Crowd);
            AutoSingleton<AudioManager>.Instance.PlayEffect(ManualSingleton<MatchAudioClips>.Instance.WhistleStart);
        }
        else if (trigger == privivan.MatchSupport.CommentaryText.AnimationTrigger.Goal)
        {
            AutoSingleton<AudioManager>.Instance.PlayEffect(ManualSingleton<MatchAudioClips>.Instance.GoalScore);
        }

    }
}
