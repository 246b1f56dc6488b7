/*
 * Shows a received friend request and loads the sender's team through RemoteTeamLoader every time.
 * Accept, Decline and Block each hide the dialog first, pass the stored message to the matching
 * HUDService call, and then go to the challenge match screen through LobbyNavigation unless the
 * caller turned that off.
 */
using UnityEngine;
using static privivan.gameLobbyLib.HubService;
using privivan.MatchSupport;
using UnityEngine.UI;
using Facebook.Unity;

public class FriendRequestDialog : Dialog<FriendRequestDialog> 
{
    MessageNotification message;

		public UIText UIMessageText;
		/// <summary>
		/// Reset on every LoadFriendRequest, so a false value passed for one request does not carry
		/// over to the next.
		/// </summary>
		bool showChallengeMatchAfter = true;

	protected override DialogDisplayStyles DisplayStyle
	{
		get
		{
			return DialogDisplayStyles.ShowPrevious;
        }
    }

    public void LoadFriendRequest( MessageNotification m, bool showChallengeMatchAfter = true )
    {
        message = m;
			this.showChallengeMatchAfter = showChallengeMatchAfter;

        if ( UIMessageText != null )
        {
					UIMessageText.text = string.Format( Language.Get("FROM_REQUESTED_ADD_FRIEND"), m.fromUserName );
        }

				// Unlike the challenge dialog, the team is requested even when it is already
				// loaded for this user.
				ManualSingleton<RemoteTeamLoader>.Instance.SelectTeam( Team.RequestTeamByUserID(m.fromUserID));
    }

    public void Accept() 
    {
			Hide();
        ManualSingleton<HUDService>.Instance.AcceptFriendInvite(message);

        if ( showChallengeMatchAfter )
            (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowChallengeMatch();
    }

    public void Decline() 
    {
			Hide();
        ManualSingleton<HUDService>.Instance.RejectFriendInvite(message);

			if ( showChallengeMatchAfter )
            (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowChallengeMatch();
    }

    public void Block()
    {
			Hide();
        ManualSingleton<HUDService>.Instance.BlockFriendInvite(message);

			if ( showChallengeMatchAfter )
            (ManualSingleton<SceneNavigation>.Instance as LobbyNavigation).ShowChallengeMatch();
    }
}
