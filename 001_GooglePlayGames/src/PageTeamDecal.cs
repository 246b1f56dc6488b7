/*
 * Fills one decal page, where the page index is the decal index and is applied only when it
 * changes. The decal is drawn on the editor's current badge shape.
 */
using UnityEngine;

public class PageTeamDecal : Renrivan.UIPage
{
	public TeamBadge badge;

    int emblemIndex = -1;

	PagesTeamDecal pagesTeamDecal;

	public override void SetupPage(Renrivan.UIPages.SetupPage setup )
	{
		base.SetupPage(setup );

		if (setup.page < 0)
			return;
		
		pagesTeamDecal = setup.pages.userData as PagesTeamDecal;

		if (this.emblemIndex != setup.page)
		{
			this.emblemIndex = setup.page;
			badge.ApplyDecal( this.emblemIndex );
		}

		badge.ApplyShape(ManualSingleton<TeamDetailsEditor>.Instance.BadgeShape);
	}
}
