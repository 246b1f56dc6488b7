/*
 * Draws one match icon from two stacked images, a tinted background and an overlay, or else a
 * formation picture with its label. The action, outcome, event, string and tactics-change setters
 * all follow the same steps. They tint the background and mirror both images horizontally when
 * reverse is true. They then look up both sprites by a path built from their argument and call
 * HideEmpty. HideEmpty enables only the images that got a sprite and deactivates the whole object
 * when neither did. Clear empties both images and zeroes the group's alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using privivan.MatchSupport;
using static privivan.MatchSupport.Tactics;
using Image = UnityEngine.UI.Image;

public class MatchActionIcon : MonoBehaviour
{
	public CanvasGroup Group;
	public Image Background;
	public Image Overlay;

	public GameObject FormationRoot;
	public Image FormationImage;
	public UIText FormationText;

	public void Clear()
	{
		if (Group != null)
		{
			Group.alpha = 0;
		}

		// Nulling both sprites before HideEmpty makes it disable both images and deactivate the
		// object.
		Background.sprite = null;
		Background.color = Color.white;

		Overlay.sprite = null;
		Overlay.color = Color.white;

		HideEmpty();
	}

	private void HideEmpty()
	{
		bool hasBg = Background.sprite != null;
		bool hasOverlay = Overlay.sprite != null;
		Background.enabled = hasBg;
		Overlay.enabled = hasOverlay;
		// The object stays active if either image has a sprite. FormationRoot is hidden in every
		// case, and only Set(Formation) shows it again.
		gameObject.SetActive ((hasBg || hasOverlay));

		if (FormationRoot)
		{
			FormationRoot.SetActive (false);
		}
	}

	public void Set(string icon, Color color, bool reverse)
	{
		float xScale = !reverse ? 1f : -1f;
		float yScale = 1f;
		SetColor(color);
		SetScale(xScale, yScale);
		SetIcon(icon);
	}

	public void Set(MatchPlayer.ChallengeResult actionResult, Color color, bool reverse)
	{
		float xScale = !reverse ? 1f : -1f;
		float yScale = 1f;
		SetColor(color);
		SetScale(xScale, yScale);
		SetIcon(actionResult);
	}

	public void Set(MatchPlayer.PlayerAction attemptedAction, Color color, bool reverse)
	{
		float xScale = !reverse ? 1f : -1f;
		// Attack and Tackle are also flipped vertically when reversed, so a reversed Attack gets
		// scale (-1, -1). Any other reversed action gets (-1, 1).
		float yScale = !reverse || !IsActionReversibleInY(attemptedAction) ? 1f : -1f;
		SetColor(color);
		SetScale(xScale, yScale);
		SetIcon(attemptedAction);
	}

	public void Set(Formation formation, Color color, bool reverse)
	{
		// Clearing the sprites and calling HideEmpty hides both icon images and FormationRoot. The
		// SetActive(true) calls below must come after this, or the formation view would stay
		// hidden.
		Background.sprite = null;
		Overlay.sprite = null;
		HideEmpty();

		FormationRoot.SetActive (true);
		FormationImage.sprite = TeamFormationSub.GetValueSprite(formation);
		FormationText.text = TeamFormationSub.GetValueString(formation);

		gameObject.SetActive (true);
	}

	public void SetTacticsChange(Color color, bool reverse)
	{
		float xScale = !reverse ? 1f : -1f;
		float yScale = 1f;
		SetColor(color);
		SetScale(xScale, yScale);
		SetIconTacticsChange();
	}

	public void Set(CommentaryText.AnimationTrigger trigger, Color color, bool reverse)
	{
		float xScale = !reverse ? 1f : -1f;
		float yScale = 1f;
		SetColor(color);
		SetScale(xScale, yScale);

		SetIcon(trigger);
	}

	private void SetScale(float xScale, float yScale)
	{
		Vector3 trans = new Vector3(xScale, yScale, 1f);
		Background.transform.localScale = trans;
		Overlay.transform.localScale = trans;
	}

	/// <summary>
	/// Only the background takes the tint. The overlay keeps its own colour, which is white after
	/// Clear.
	/// </summary>
	private void SetColor(Color color)
	{
		Background.color = color;
	}

	/// <summary>
	/// The caller passes a path with no suffix. "_bg@2x" and "_overlay@2x" are appended to form the
	/// two sprite names.
	/// </summary>
	private void SetIcon(string name)
	{
		Background.sprite = GetSpriteBackground(name);
		Overlay.sprite = GetSpriteOverlay(name);
		HideEmpty();
	}

	private void SetIconTacticsChange()
	{
		Background.sprite = ManualSingleton<ResourceSprites>.Instance.GetSprite("Events/icon_outcome_tactics_change_bg@2x");
		Overlay.sprite = ManualSingleton<ResourceSprites>.Instance.GetSprite("Events/icon_outcome_tactics_change_overlay@2x");
		HideEmpty();
	}

	private void SetIcon(MatchPlayer.PlayerAction attemptedAction)
	{
		Background.sprite = GetActionSpriteBackground(attemptedAction);
		Overlay.sprite = GetActionSpriteOverlay(attemptedAction);
		HideEmpty();
	}

	private void SetIcon(MatchPlayer.ChallengeResult actionResult)
	{
		Background.sprite = GetOutcomeSpriteBackground(actionResult);
		Overlay.sprite = GetOutcomeSpriteOverlay(actionResult);
		HideEmpty();
	}

	private void SetIcon(CommentaryText.AnimationTrigger trigger)
	{
		Background.sprite = GetEventSpriteBackground(trigger);
		Overlay.sprite = GetEventSpriteOverlay(trigger);
		HideEmpty();
	}

	private static Sprite GetSpriteBackground(string icon)
	{
		return ManualSingleton<ResourceSprites>.Instance.GetSprite(icon + "_bg@2x");
	}

	private static Sprite GetSpriteOverlay(string icon)
	{
		return ManualSingleton<ResourceSprites>.Instance.GetSprite(icon + "_overlay@2x");
	}

	private static Sprite GetActionSpriteBackground(MatchPlayer.PlayerAction action)
	{
		// The sprite name is built from the lower-cased enum name, so PlayerAction.Attack resolves
		// to Actions/icon_action_attack_bg@2x and its _overlay@2x partner.
		return ManualSingleton<ResourceSprites>.Instance.GetSprite("Actions/icon_action_" + action.ToString().ToLower() + "_bg@2x");
	}

	private static Sprite GetActionSpriteOverlay(MatchPlayer.PlayerAction action)
	{
		return ManualSingleton<ResourceSprites>.Instance.GetSprite("Actions/icon_action_" + action.ToString().ToLower() + "_overlay@2x");
	}

	private static Sprite GetOutcomeSpriteBackground(MatchPlayer.ChallengeResult outcome)
	{
		return ManualSingleton<ResourceSprites>.Instance.GetSprite("Outcomes/icon_outcome_" + outcome.ToString().ToLower() + "_bg@2x");
	}

	private static Sprite GetOutcomeSpriteOverlay(MatchPlayer.ChallengeResult outcome)
	{
		return ManualSingleton<ResourceSprites>.Instance.GetSprite("Outcomes/icon_outcome_" + outcome.ToString().ToLower() + "_overlay@2x");
	}

	/// <summary>
	/// Event triggers use the icon_outcome_ prefix but are read from the Events folder, where the
	/// tactics-change sprites also live.
	/// </summary>
	private static Sprite GetEventSpriteBackground(CommentaryText.AnimationTrigger trigger)
	{
		return ManualSingleton<ResourceSprites>.Instance.GetSprite("Events/icon_outcome_" + trigger.ToString().ToLower() + "_bg@2x");
	}

	private static Sprite GetEventSpriteOverlay(CommentaryText.AnimationTrigger trigger)
	{
		return ManualSingleton<ResourceSprites>.Instance.GetSprite("Events/icon_outcome_" + trigger.ToString().ToLower() + "_overlay@2x");
	}

	private static bool IsActionReversibleInY(MatchPlayer.PlayerAction attemptedAction)
	{
		if (attemptedAction == MatchPlayer.PlayerAction.Attack ||
		    attemptedAction == MatchPlayer.PlayerAction.Tackle)
		{
			return true;
		}

		return false;
	}
}
