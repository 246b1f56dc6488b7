/*
 * Fills one page of the avatar pager. It maps the page index to an unlocked avatar definition and
 * shows either the user's social picture (id -1) or that avatar's sprite. The result is tinted
 * through PagesAvatar.
 */
using UnityEngine;

public class PageAvatar : Renrivan.UIPage
{
	public Avatar avatar;

	PagesAvatar pagesAvatar;
	int avatarID = -1;

	public override void SetupPage( Renrivan.UIPages.SetupPage setup )
	{
		base.SetupPage(setup );

		if (setup.page < setup.pages.minPage)
			return;
		
		pagesAvatar = setup.pages.userData as PagesAvatar;

		int page = setup.page;
		// With the social slot hidden, page 0 shows Unlocked[1], matching the page count
		// PagesAvatar sets.
		if (!pagesAvatar.ShowSocialImages) page += 1;

		AvatarDefinition avatarDef = AvatarDefinitions.Unlocked[page];

		avatarID = avatarDef.Id;

		if (avatarID == -1)
		{
			avatar.SetImage( ManualSingleton<GameGlobals>.Instance.UserSocialAvatar, false);
		}
		else
		{
			avatar.SetImage(Avatar.GetSprite(avatarID), false);
		}
		avatar.Background.sprite = AvatarDefinitions.DefaultBackground;

		// The tint ratio is 1 on the current page and falls to 0 half a page away; 0.25 pages off
		// gives 0.5.
		float focusRatio = Mathf.Max(0, 1 - Mathf.Abs(setup.unLoopedPage - setup.pages.curPage) * 2);
		
		pagesAvatar.SetColors(avatar, focusRatio, avatarDef);
	}
}
