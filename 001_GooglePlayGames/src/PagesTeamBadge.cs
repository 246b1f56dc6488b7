/*
 * Runs a paged picker over the unlocked badges and applies the chosen badge's shape to a preview
 * badge. Awake sets up the UIPages component with the page count, this object as user data and the
 * scroll callback, then moves to the page of the current id. OnEnable rebuilds the pages on each
 * later showing, because the unlocked list can grow. Scrolling turns the page position into a
 * badge id, and team colours are blended over grey colours to tint a badge.
 */
using Renrivan;
using System.Collections.Generic;
using UnityEngine;

public class PagesTeamBadge : MonoBehaviour {
	Renrivan.UIPages pages;

	public Color[] greyColors;
	public TeamBadge staticBadge;
	public Team.Types TeamType = Team.Types.Local;
	Color[] lerpedColors = new Color[4];

	/// <summary>
	/// Slots 0 and 3 are set to white in Awake; SetTeamColors fills slots from 1 upward.
	/// </summary>
	Color[] teamColors = new Color[4];

	/// <summary>
	/// Starts at -1, which matches no badge, so the first page is shown.
	/// </summary>
	int curBadgeID = -1;

	void Awake() {
		teamColors[0] = Color.white;
		teamColors[3] = Color.white;

		pages = GetComponent<Renrivan.UIPages>();

		pages.numPages = BadgeDefinitions.UnlockedBadges.Count;
		pages.userData = this;
		pages.SetTo(GetPageFromBadgeID(curBadgeID));
		pages.onSetScrollPos += OnScroll;

		staticBadge.ApplyShape(curBadgeID);
	}

	/// <summary>
	/// Returns the list index of the badge with this id, or 0 when no unlocked badge has it.
	/// </summary>
	int GetPageFromBadgeID(int id) {
		List<BadgeDefinition> badges = BadgeDefinitions.UnlockedBadges;
		for (int i = 0; i < badges.Count; i++) {
			if (badges[i].Id == id) {
				return i;
			}
		}
		return 0;
	}

	void OnEnable() {
		if (pages.Started()) {
			pages.numPages = BadgeDefinitions.UnlockedBadges.Count;
			pages.ResetPages();
			int page = GetPageFromBadgeID(curBadgeID);
			pages.curPage = page;
			pages.SetTo(page);
			pages.SetScrollPos(page, false);
		}
	}

	/// <summary>
	/// When pages exist, the setter only moves the pages; curBadgeID itself changes only in
	/// OnScroll.
	/// </summary>
	public int Badge {
		set {
			if (pages != null) {
				pages.numPages = BadgeDefinitions.UnlockedBadges.Count;
				int page = GetPageFromBadgeID(value);
				pages.SetTo(page);
			} else {
				curBadgeID = value;
			}
		}
		get {
			return curBadgeID;
		}
	}

	void OnScroll(UIPages pages, float page) {
		// Clamps the page into the list range: with 3 badges, a page of 2.6 becomes 2, and a page
		// of 1.6 rounds to index 2.
		if (page > BadgeDefinitions.UnlockedBadges.Count - 1) {
			page = BadgeDefinitions.UnlockedBadges.Count - 1;
		}
		if (page < 0) {
			page = 0;
		}
		int id = BadgeDefinitions.UnlockedBadges[Mathf.RoundToInt(page)].Id;
		if (id != curBadgeID) {
			curBadgeID = id;
			staticBadge.ApplyShape(id);
		}
	}

	/// <summary>
	/// Blends each grey colour toward its team colour: a ratio of 0 gives grey and 1 gives the full
	/// team colour. greyColors needs at least four entries.
	/// </summary>
	public void SetColors(TeamBadge badge, float ratio) {
		for (int i = 0; i < lerpedColors.Length; i++) {
			lerpedColors[i] = Color.Lerp(greyColors[i], teamColors[i], ratio);
		}
		badge.SetColors(lerpedColors);
	}

	public void SetTeamColors(privivan.gameLobbyLib.ColourChoice.COLOUR_CHOICE[] colors) {
		for (int i = 0; i < colors.Length; i++) {
			// Entry i goes into slot i + 1, so slot 0 keeps the white set in Awake.
			teamColors[i + 1] = NetworkedTypeExtensions.ToUnityColor(((int)colors[i]).ToString());
		}
		SetColors(staticBadge, 1);

		if (pages != null) {
			pages.ResendOnSetUpPage(-1);
		}
	}
}
