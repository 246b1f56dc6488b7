/*
 * Drives the avatar pager: holds the selected avatar id, the page count and the two tint colours
 * that pages read through userData. Pages map to AvatarDefinitions.Unlocked. When the social slot
 * is hidden, the count drops by one and page p shows entry p+1. Scrolling updates the selection
 * from the nearest page. Enabling, or a user or team update, recomputes the social slot and resets
 * the pager to the selected avatar.
 */
using UnityEngine;
using System.Collections.Generic;
using privivan.gameLobbyLib;

public class PagesAvatar : MonoBehaviour 
{
    Renrivan.UIPages pages;
	Color[] avatarColors = new Color[2];
	int curAvatar = -1;
	int socialImages = 0;

    public GameObject[] hideOnSocialAvatar;
    public Avatar staticAvatar;
    public Color[] greyColors;

    public bool ShowSocialImages
	{
		get
		{
			return socialImages > 0;
		}
		set
		{
			// Setting the same value does nothing; a change recounts pages and jumps to the
			// selected avatar's page.
			if ((value == ShowSocialImages))
				return;
			
			socialImages = value ? 1 : 0;

			SetNumPages();
			pages.SetTo(GetPageFromAvatarID(curAvatar));
		}
	}

	void Awake ()
    {
        pages = GetComponent<Renrivan.UIPages>();

        SetNumPages();

        pages.userData = this;
        pages.SetTo(GetPageFromAvatarID(curAvatar));
        pages.onSetScrollPos += OnScroll;

        ManualSingleton<LocalTeamLoader>.Instance.OnUserUpdated += OnTeamUpdated;
        ManualSingleton<LocalTeamLoader>.Instance.OnUserTeamsUpdated += OnTeamUpdated;
    }

    /// <summary>
    /// With the social slot hidden, an avatar found at index 3 gives page 2; an id not found gives
    /// page 0.
    /// </summary>
    int GetPageFromAvatarID(int id)
	{
		List<AvatarDefinition> allAvatars = AvatarDefinitions.Unlocked;
		for (int i = 0; i < allAvatars.Count; i++) 
		{
			if (allAvatars[i].Id == id)
			{
				if (!ShowSocialImages) i--;
				return i;
			}
		}
		return 0;
	}

	void SetNumPages()
	{
		pages.numPages = AvatarDefinitions.Unlocked.Count - (ShowSocialImages  ? 0 : 1);		
	}

	void OnEnable () 
	{
		ShowSocialImages = ManualSingleton<GameGlobals>.Instance.UserSocialAvatar != null;

		if (pages.Started()) {
			SetNumPages();
			pages.ResetPages();
			int page = GetPageFromAvatarID(curAvatar);
			pages.curPage = page;
			pages.SetTo(page);
			pages.SetScrollPos(page, false);
		}
	}

	void OnTeamUpdated()
	{
		OnEnable();
	}

	public int CurAvatar
	{
		get
		{
			return curAvatar;
		}

		set
		{
			// With a pager present, the value is only turned into a page through SetTo; curAvatar
			// is assigned directly only before Awake has found the pager.
			if (pages != null)
			{
				// This sets the count, leaving out the social slot when that slot is hidden.
				SetNumPages();
				int index = GetPageFromAvatarID(value);
				pages.SetTo(index);
			}
			else
			{
				curAvatar = value;
			}

			RefreshHide();
		}
	}

	void RefreshHide()
	{
		if (hideOnSocialAvatar != null)
			for (int i = 0; i < hideOnSocialAvatar.Length; i++)
				hideOnSocialAvatar[i].SetActive(curAvatar != -1);
	}

	void OnScroll(Renrivan.UIPages pages, float page)
	{
		// With the social slot hidden, a scroll position of 1.6 becomes 2.6, which rounds to
		// Unlocked[3]; the Min clamp keeps the index inside the list.
		page = Mathf.Max(0, page);

		if (!ShowSocialImages) page += 1;

		page = Mathf.Min(page, AvatarDefinitions.Unlocked.Count - 1);

		int avatarId = AvatarDefinitions.Unlocked[ Mathf.RoundToInt(page) ].Id;

		if (avatarId != curAvatar)
		{
			curAvatar = avatarId;
			RefreshHide();
		}
	}

	public void SetColors(Avatar avatar, float ratio, AvatarDefinition def)
	{
		avatar.SetColors(avatarColors[0], avatarColors[1], def, greyColors, ratio);
	}

	/// <summary>
	/// Enum values become numeric strings and then colours. The static avatar's second colour is
	/// white for id -1, and the pages are re-set up so they pick up the new tint.
	/// </summary>
	public void SetAvatarColors(ColourChoice.COLOUR_CHOICE[] colors, int curId)
	{
		for (int i = 0; i < colors.Length; ++i)
		{
			avatarColors[i] =  ((int)colors[i]).ToString().ToUnityColor();
		}

        staticAvatar.SetColors(avatarColors[0], curId == -1 ? Color.white : avatarColors[1] );
        if (pages != null) pages.ResendOnSetUpPage();
	}
}
