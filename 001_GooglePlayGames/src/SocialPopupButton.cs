using UnityEngine;

/// <summary>
/// The header button that opens the social popup (friends and challenges); Close shuts the popup
/// from anywhere.
/// </summary>
public class SocialPopupButton : ManualSingleton<SocialPopupButton>
{
	public GameObject Popup;

	public static void Close()
	{
		if (Exists)
			Instance.Popup.SetActive(false);
	}
}
