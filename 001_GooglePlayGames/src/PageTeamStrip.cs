/*
 * Fills one strip page with the pattern for its index and tints it by focus. It labels the page
 * HOME or AWAY from the pager's team type and shows a fixed number 10.
 */
using UnityEngine;

public class PageTeamStrip : Renrivan.UIPage
{
	public TeamStrip strip;

	public override void SetupPage( Renrivan.UIPages.SetupPage setup )
	{
		base.SetupPage(setup );

		if (setup.page < 0)
			return;
		
		PagesTeamStrip pagesTeamStrip = setup.pages.userData as PagesTeamStrip;

        Sprite patternSprite = pagesTeamStrip.GetSprite(setup.page);

		strip.SetPattern(patternSprite);

		float focusRatio = Mathf.Max(0, 1 - Mathf.Abs(setup.unLoopedPage - setup.pages.curPage) * 2);
		
		pagesTeamStrip.SetColors(strip, focusRatio);

		strip.Name.text = Language.Get(pagesTeamStrip.TeamType == Team.Types.Home  ? "HOME" : "AWAY");
		strip.Number.text = "10";
	}
}
