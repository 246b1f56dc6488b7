/*
 * Fills one badge page with the unlocked badge shape for its index, reapplying the shape only when
 * the id changes. It overlays the editor's current decal and tints the badge by distance from the
 * current page.
 */
using UnityEngine;

public class PageTeamBadge : Renrivan.UIPage
{
	public TeamBadge badge;

	PagesTeamBadge pagesTeamBadge;
	int badgeID = -1;

	public override void SetupPage(Renrivan.UIPages.SetupPage setup )
	{
		base.SetupPage(setup );

		if (setup.page < 0)
			return;
		
		pagesTeamBadge = setup.pages.userData as PagesTeamBadge;

		int badgeID = BadgeDefinitions.UnlockedBadges[setup.page].Id;

		if (this.badgeID != badgeID)
		{
			this.badgeID = badgeID;
			badge.ApplyShape( this.badgeID );
		}

		badge.ApplyDecal(ManualSingleton<TeamDetailsEditor>.Instance.BadgeDecal);

		float focusRatio = Mathf.Max(0, 1 - Mathf.Abs(setup.unLoopedPage - setup.pages.curPage) * 2);
		
		pagesTeamBadge.SetColors(badge, focusRatio);
	}
}
