using Renrivan;
using UnityEngine;
using UnityEngine.UI;
using privivan.gameLobbyLib;

public class PagesTeamStrip : MonoBehaviour {
	UIPages pages;

	public int ignore;
	public Color[] greyColors;

	Team.Types teamType = Team.Types.Home;

	int curPage = -1;

	public Team.Types TeamType {
		get {
			return teamType;
		}
		set {
			teamType = value;

			UserTeam team = ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam;

			// Index 0 is the home strip and 1 the away strip. The other strip (index ^ 1)
			// becomes the skipped page, so it cannot be picked here.
			int index = teamType == Team.Types.Home ? 0 : 1;
			ignore = ManualSingleton<TeamDetailsEditor>.Instance.teamStrips[index ^ 1];
			Strip = ManualSingleton<TeamDetailsEditor>.Instance.teamStrips[index];
			
			if (pages != null) {
				pages.ResendOnSetUpPage(-1);
			}
		}
	}

	void Awake() {
		pages = GetComponent<UIPages>();
		pages.userData = this;
		// One pattern is always skipped, hence one page fewer than patterns.
		pages.numPages = TeamStrip.GetNumPatterns() - 1;
		pages.SetTo(curPage);
		pages.onSetScrollPos += OnScroll;
	}

	void OnEnable() {
		pages.ResendOnSetUpPage(-1);
	}

	public int Strip {
		get {
			// Page to pattern: with ignore 2, page 2 is pattern 3.
			return curPage < ignore ? curPage : curPage + 1;
		}
		set {
			// Maps a pattern back to its page. Patterns above the skipped one move down a page.
			if (value > ignore) {
				value--;
			}
			if (pages != null) {
				pages.SetTo(value);
			} else {
				curPage = value;
			}
		}
	}

	void OnScroll(UIPages pages, float page) {
		// curPage tracks the scroll even with no team loaded. The choice is written back only when
		// a team exists.
		curPage = Mathf.RoundToInt(page);
		if (ManualSingleton<LocalTeamLoader>.Instance.Team == null) {
			return;
		}
		UserTeam team = ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam;
		if (team != null) {
			if (teamType == Team.Types.Home) {
				ManualSingleton<TeamDetailsEditor>.Instance.teamStrips[0] = Strip;
			} else {
				ManualSingleton<TeamDetailsEditor>.Instance.teamStrips[1] = Strip;
			}
		}
	}

	public Sprite GetSprite(int page) {
		if (page >= ignore) {
			page++;
		}
		// Clamp to 0..numPages, which is the last pattern index.
		if (page < 0) {
			page = 0;
		}
		if (page > pages.numPages) {
			page = pages.numPages;
		}
		return TeamStrip.GetSprite(page);
	}

	public void SetColors(TeamStrip strip, float ratio) {
		if (ManualSingleton<LocalTeamLoader>.Instance.Team == null) {
			return;
		}
		strip.SetColors(ManualSingleton<LocalTeamLoader>.Instance.Team.ActiveUserTeam, teamType == Team.Types.Home, greyColors, ratio);
	}
}
