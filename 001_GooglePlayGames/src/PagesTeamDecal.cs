/*
 * Runs a paged decal picker in which the page index is the decal id; the preview badge gets a
 * decal only when the rounded page changes, and the emblem is hidden while the picker is enabled.
 */
using Renrivan;
using UnityEngine;

public class PagesTeamDecal : MonoBehaviour {
	Renrivan.UIPages pages;

	public TeamBadge staticBadge;

	int curDecal = -1;

	void Awake() {
		pages = GetComponent<Renrivan.UIPages>();

		pages.numPages = BadgeDefinitions.CountDecals;
		pages.userData = this;
		pages.SetTo(curDecal);
		pages.onSetScrollPos += OnScroll;

		staticBadge.ApplyDecal(curDecal);
	}

	void OnEnable() {
		staticBadge.Emblem.gameObject.SetActive(false);

		pages.ResendOnSetUpPage(-1);
	}

	void OnDisable() {
		staticBadge.Emblem.gameObject.SetActive(true);
	}

	public int Decal {
		get {
			return curDecal;
		}
		set {
			if (pages != null) {
				pages.SetTo(value);
			} else {
				curDecal = value;
			}
		}
	}

	void OnScroll(UIPages pages, float page) {
		int id = Mathf.RoundToInt(page);
		if (id != curDecal) {
			curDecal = id;
			staticBadge.ApplyDecal(id);
		}
	}
}
