/*
 * One row for a pending friend request, either received from another user or sent by the local
 * user. SetFriendRequest stores the message and lays the row out as received. SetReceived then
 * picks the title, colors, visibility objects and whose avatar and name to show. Clicking a
 * received row opens the request dialog. Clicking a sent row asks for confirmation and, on yes,
 * sends a delete request to the server, keeping a waiting indicator up until the success or
 * failure callback removes it.
 */
using UnityEngine;
using static privivan.gameLobbyLib.HubService;
using UnityEngine.Networking;
using UnityEngine.UI;


public class FriendRequestRow : MonoBehaviour {

		public Avatar Avatar; 
		public UIText UINameText;
        public TeamRank Rank;
		public UIText UIMessageTitleText;
		public UIText UIMessageText;
		public Color colorReceived;
		public Color colorSent;
		public GameObject visibilityReceived;
		public GameObject visibilitySent;

		/// <summary>
		/// Set by SetFriendRequest; SetReceived and ShowRequest both read it, so it must be set
		/// before either runs.
		/// </summary>
		MessageNotification message;

		bool received = true;

		public string titleReceived
		{
				get { return Language.Get("TITLE_FRIEND_SENT_INVITE"); }
		}

		public string titleSent
		{
				get { return Language.Get("TITLE_YOU_SENT_INVITE"); }
		}

		public string actionReceived
		{
				get { return Language.Get("BODY_PRESS_ACCEPT_REJECT"); }
		}

		public string actionSent
		{
				get { return Language.Get("BODY_PRESS_CANCEL"); }
		}

		public void SetReceived( bool received )
		{
				this.received = received;

				if (UIMessageTitleText)
				{
						// The chosen title is used as a format string with the sender's name as
						// its argument, in both the received and the sent layout.
						UIMessageTitleText.text = string.Format(!received ? titleSent : titleReceived,message.fromUserName);
						UIMessageTitleText.color = !received ? colorSent : colorReceived;
				}

				if (UIMessageText)
				{
						UIMessageText.text = !received ? actionSent : actionReceived;
						UIMessageText.color = !received ? colorSent : colorReceived;
				}

				if (visibilityReceived)
						visibilityReceived.SetActive(received);

				if (visibilitySent)
						visibilitySent.SetActive(!received);

				// A received row shows the sender's avatar, and a sent row shows the recipient's
				// avatar.
				if ( Avatar != null )
						if ( received )
								Avatar.Show( message.fromAvatarId, message.fromAvatarColor.ToUnityColor(), message.fromAvatarColor2.ToUnityColor(), message.fromUserID, message.fromAvatarUrl, true );
						else
								Avatar.Show( message.toAvatarId, message.toAvatarColor.ToUnityColor(), message.toAvatarColor2.ToUnityColor(), message.toUserID, message.toAvatarUrl, true );

				if ( UINameText != null )
						UINameText.text = !received ? message.toUserName : message.fromUserName;

		}

    public void ShowRequest()
    {
			if ( received )
			{
					if ( message == null ) 
						return;

					// Passes the parent FriendsTable's showChallengeMatchAfter flag on, so the
					// dialog follows the same setting as the list.
					message.ShowFriendRequest(GetComponentInParent<FriendsTable>().showChallengeMatchAfter);
			}
			else
			{
					ManualSingleton<QuestionDialog>.Instance.Show(string.Format(Language.Get("CONFIRM_CANCEL_INVITE"), message.toUserName), Language.Get("BUTTON_NO"), Language.Get("BUTTON_YES"), OnCancelInviteConfirm, Language.Get("TITLE_CONFIRM"), null, DialogDisplayStyles.ShowPrevious);
			}
    }

		void OnCancelInviteConfirm( int answer )
		{
				// Answer 0 only closes the dialog; any other answer deletes the sent invite on the
				// server.
				if ( answer == 0 )
				{
						ManualSingleton<QuestionDialog>.Instance.Hide();
						return;
				}
			
				AutoSingleton<WaitingManager>.Instance.Add(WaitingFor.WAITING_FOR_RESPONSE );
				// The waiting entry added just before this call is removed in both OnDeleteSuccess
				// and OnDeleteFail.
				AutoSingleton<WebRequestHandler>.Instance.BeginRequest( ServerInfo.GetHudServiceDeleteURL( message.messageID ), OnDeleteSuccess, null, OnDeleteFail, true, true );
		}

		public void OnDeleteSuccess( UnityWebRequest www, object o )
		{
				AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.WAITING_FOR_RESPONSE );
				// HUDService is told the message is gone before the dialog is hidden.
				ManualSingleton<HUDService>.Instance.MessageDeleted( message.messageID );
				ManualSingleton<QuestionDialog>.Instance.Hide();
		}

		public void OnDeleteFail( UnityWebRequest www, object param )
		{
				// On failure the open question dialog is reused to show the error text, with a
				// single OK button that hides it.
				ManualSingleton<QuestionDialog>.Instance.Change(WebRequestHandler.GetErrorText(www), Language.Get("BUTTON_OK"), string.Empty, ManualSingleton<QuestionDialog>.Instance.Hide, Language.Get("TITLE_ERROR"), null);
				AutoSingleton<WaitingManager>.Instance.Remove(WaitingFor.WAITING_FOR_RESPONSE );
		}

    public void SetFriendRequest(MessageNotification m)
    {
				message = m;

        if (Rank != null)
            Rank.Show(-1);

				SetReceived( true );
    }
}
