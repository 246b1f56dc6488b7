/*
 * Table row for one hub message notification, showing its type name and sender's user name and
 * keeping the notification for Open.
 */
using UnityEngine;
using privivan.gameLobbyLib;
using UnityEngine.UI;

public class NotificationCell : MonoBehaviour
{
		public UIText UIMessageText;
		[SerializeField]
		Text MessageText;
		public UIText UIUsernameText;
		[SerializeField]
		Text UsernameText;

		HubService.MessageNotification notification;

		public void SetNotification (HubService.MessageNotification m)
		{
				notification = m;
				// Shows the enum name itself, not a localized string.
				UIMessageText.text = m.type.ToString ();
				UIUsernameText.text = m.fromUserName;
		}

		public void Open ()
		{
				switch (notification.type) {
				case HubService.MESSAGE_TYPE.ENSLAVER:
				case HubService.MESSAGE_TYPE.SELL_ALERT:
						break;
				}
		}
}
