using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A manager avatar: the avatar's sprite (Silhouette, in the second colour) over a Background in
/// the first colour.
/// </summary>
public class Avatar : MonoBehaviour
{
	public Image Background;
	public Image Silhouette;

	public static Sprite GetSprite(int avatarId)
	{
		return AvatarDefinitions.GetDef(avatarId).Foreground;
	}

	public void Show(User user, bool setBackground = false)
	{
		if (user == null)
			return;
		SetBackgroundSprite();
		AvatarDefinition def = AvatarDefinitions.GetDef(user.avatar_id);
		SetImage(def.Foreground);
		SetColors(user, def);
	}

	/// <summary>
	/// From a message's sender or recipient: avatar id, both colours, user id and social picture
	/// URL (social pictures need a sign-in, which is not available, so the avatar is shown).
	/// </summary>
	public void Show(string avatarId, Color color1, Color color2, int userId, string avatarUrl, bool setBackground)
	{
		SetBackgroundSprite();
		AvatarDefinition def = AvatarDefinitions.GetDef(avatarId);
		SetImage(def.Foreground);
		SetColors(color1, color2, def);
	}

	public void SetBackgroundSprite()
	{
		Background.sprite = AvatarDefinitions.DefaultBackground;
	}

	public void SetImages(int avatarId)
	{
		SetBackgroundSprite();
		SetImage(GetSprite(avatarId));
	}

	/// <summary>
	/// resetColor also sets the image back to white.
	/// </summary>
	public void SetImage(Sprite sprite, bool resetColor = true)
	{
		Silhouette.sprite = sprite;
		if (resetColor)
			Silhouette.color = Color.white;
	}

	public void SetColors(User user, AvatarDefinition def, Color[] greyColors = null, float ratio = 1)
	{
		SetColors(user.avatarColor.ToUnityColor(), user.avatarColor2.ToUnityColor(), def, greyColors, ratio);
	}

	/// <summary>
	/// With greyColors, ratio blends from them (0) to the colours (1). The social picture (id -1)
	/// keeps its own colours.
	/// </summary>
	public void SetColors(Color color1, Color color2, AvatarDefinition def = null, Color[] greyColors = null, float ratio = 1)
	{
		if (def != null && def.Id == -1)
			color2 = Color.white;
		else if (def != null)
			color2 *= def.defaultFgCol;
		if (greyColors != null && greyColors.Length >= 2)
		{
			color1 = Color.Lerp(greyColors[0], color1, ratio);
			color2 = Color.Lerp(greyColors[1], color2, ratio);
		}
		Background.color = color1;
		Silhouette.color = color2;
	}
}
