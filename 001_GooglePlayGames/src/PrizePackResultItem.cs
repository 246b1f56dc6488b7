/*
 * Shows one revealed prize card. Set fills the title and grade text and turns on only the view for
 * the prize category: avatar, player card, badge or an icon for currency-type prizes.
 * RevealAnimation is a Motion that is built once, scaling the group from 2 to 1 while it fades in.
 * GlowAmount drives a glow pulse tinted by the prize grade, and DoGlow tweens it. The result table
 * calls Set, then plays animator states and DoGlow.
 */
using Renrivan;
using System.Text;
using privivan;
using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.UI;

public class PrizePackResultItem : MonoBehaviour {
	public UIText Title;
	public UIText Description;
	public UIText PlayerValue;

	public UIImagePro Icon;
	public TeamBadge Badge;
	public Avatar Avatar;
	public PlayerCard PlayerCard;
	public GameObject Contents;
	public Image cardFront;
	public Image flag;
	public UIText nationalityText;

	public CanvasGroup Group;
	public Graphic Glow;

	public Animator playerAnimator;

	StringBuilder builder = new StringBuilder();

	Prize set;

	public const float RevealTime = 0.3f;

	Color glowCol = new Color(1, 1, 1, 0);

	public void OnEnable() {
		// A glow amount of 0 gives zero alpha, so the glow starts hidden.
		GlowAmount = 0;
	}

	public void Set(Prize prize, PrizePackQuality quality) {
		set = prize;

		Title.text = set.title;
		// Grades at or below BASIC show no description.
		Description.text = set.prizeGrade <= PrizeGrade.BASIC ? string.Empty : set.prizeGrade.ToString();

		Icon.gameObject.SetActive(false);
		PlayerCard.gameObject.SetActive(false);
		Badge.gameObject.SetActive(false);
		Avatar.gameObject.SetActive(false);

		// Contents is hidden only for player prizes.
		Contents.gameObject.SetActive(set.prizeCategory != PrizeCategory.PLAYERS);

		cardFront.sprite = PackBackDefinitions.GetPack(quality).cardFront;
		// Takes the grade colour from the dialog and zeroes its alpha, so the glow stays hidden
		// until GlowAmount rises.
		glowCol = ManualSingleton<PrizePackResultDialog>.Instance.cardGradeColors[(int)prize.prizeGrade];
		glowCol.a = 0;

		int valueAsInt = 0;
		// Stays 0 if the value does not parse; the badge case uses it.
		int.TryParse(set.value, out valueAsInt);

		string icon = string.Empty;

		switch (set.prizeCategory) {
			case PrizeCategory.AVATAR:
				Avatar.gameObject.SetActive(true);
				int avatarId = 0;
				int.TryParse(set.value, out avatarId);
				AvatarDefinition avatarDef = AvatarDefinitions.GetDef(avatarId);
				Avatar.SetBackgroundSprite();
				Avatar.SetImage(avatarDef.Foreground, false);
				Avatar.SetColors(ManualSingleton<GameGlobals>.Instance.LocalUser, avatarDef, null, 1);
				break;
			case PrizeCategory.PLAYERS:
				PlayerCard.gameObject.SetActive(true);
				int playerID = 0;

				int.TryParse(prize.value, out playerID);

				// The prize value is matched against teamPlayerID in the local team.
				Player player = ManualSingleton<LocalTeamLoader>.Instance.Team.Players.Find(p => p.UserPlayer.teamPlayerID == playerID);

				// Logs every team player when there is no match; the card stays active but shows
				// no player data.
				if (player == null) {
					Debug.LogError("Did not find player " + prize.title + " with ID " + prize.id + " " + playerID + " from:");
					foreach (Player p in ManualSingleton<LocalTeamLoader>.Instance.Team.Players) {
						Debug.LogError(p.BasePlayer.GetLongName() + " " + p.UserPlayer.teamPlayerID + " " + p.BasePlayer.playerID);
					}
				}

				if (player != null) {
					PlayerCard.SetPlayer(player);
					PlayerValue.text = player.GetFormatedValue();
					SquadPlayerNationalityCell.LoadSprite(player, flag);
					if (nationalityText != null) {
						// Shows the ISO code as text only when no flag sprite was loaded.
						nationalityText.text = flag.sprite == null ? player.BasePlayer.iso2 : string.Empty;
					}
				}

				playerAnimator.Play("PlayerCardStart");
				break;
			case PrizeCategory.COINS:
			case PrizeCategory.FUNDS:
			case PrizeCategory.TRAINING_POINT_BOOSTS:
				icon = GetIconFromCategory(set.prizeCategory);
				break;
			case PrizeCategory.TEAM_BADGE:
				Badge.gameObject.SetActive(true);
				Badge.ApplyShape(BadgeDefinitions.GetDef(valueAsInt));
				Badge.ApplyDecal(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam.badgeDecalID);
				Badge.RefreshColors(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam);
				break;
		}

		// Categories that set no icon leave the Icon object hidden.
		if (icon.Length > 0) {
			Icon.gameObject.SetActive(true);
			Icon.sprite = ManualSingleton<ResourceSprites>.Instance.GetSprite(icon, true);
		}
	}

	string GetIconFromCategory(PrizeCategory category) {
		// Clears and reuses the builder, so COINS gives the path "PrizeCategories/COINS".
		builder.Length = 0;
		builder.Append("PrizeCategories/");
		builder.Append(category);
		return builder.ToString();
	}

	Motion revealOneAnimation;

	public Motion RevealAnimation
	{
		get
		{
			if (revealOneAnimation == null)
			{
				revealOneAnimation = new Motion();
				revealOneAnimation.Name = "PrizePackResultItem RevealAnimation";
				revealOneAnimation.InNormalizedTime<object>(3.3333333f).Sample(time =>
				{
					// At time 0.5, smooth is 0.5, so the scale is 1.5 and the alpha is 0.5.
					float smooth = Mathf.SmoothStep(0, 1, time);
					float scale = Mathf.Lerp(2.0f, 1.0f, smooth);
					Group.transform.localScale = new Vector3(scale, scale, scale);
					Group.alpha = smooth;
					return time;
				});
			}
			return revealOneAnimation;
		}
	}

	float glowAmount = 0;

	public float GlowAmount
	{
		get
		{
			return glowAmount;
		}
		set
		{
			glowAmount = value;

			float glow = value;
			// Capping the glow at 0.5 holds full alpha for grades above BASIC; a BASIC prize at 1
			// goes back to alpha 0, so its glow pulses and fades.
			if (glow > 0.5f && set.prizeGrade > PrizeGrade.BASIC)
			{
				glow = 0.5f;
			}

			// Peaks at glow 0.5: a glow of 0.25 gives alpha 0.5.
			glowCol.a = 1 - Mathf.Abs(glow * 2 - 1);
			Glow.color = glowCol;
			Glow.gameObject.SetActive(glowCol.a != 0);
		}
	}

	public void DoGlow(float duration = 0.5f)
	{
		// A duration of 0 jumps to the end state: the glow is hidden for BASIC and fully visible
		// for higher grades.
		if (duration == 0)
		{
			GlowAmount = 1;
		}
		else
		{
			GlowAmount = 0;
			// Tweens the property by its name string, so the name must match the GlowAmount
			// property.
			Go.to(this, duration, new GoTweenConfig().floatProp("GlowAmount", 1, false).setEaseType(GoEaseType.CircInOut));
		}
	}
}
