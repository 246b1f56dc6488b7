/*
 * Shows one chat emoji message, taking both its label text and its icon sprite from MatchEmoji for
 * that message value.
 */
using UnityEngine;
using Text = UnityEngine.UI.Text;
using Image = UnityEngine.UI.Image;
using privivan.gameLobbyLib;

public class MatchChatItem : MonoBehaviour
{
	public Image Icon;
	public UIText UIText;

	[SerializeField]
	private Text Text;

	public void SetMessage(BattleSyncNotice.MESSAGE_CHAT message)
	{
		UIText.text = MatchEmoji.GetValueString (message);
		Icon.sprite = MatchEmoji.GetValueSprite (message);
	}
}
