/*
 * Shows an incoming challenge with the sender's name and a localized message, and loads the
 * sender's team through RemoteTeamLoader when needed. Accept and Decline act on HUDService's
 * active challenge and then hide the dialog. The back button counts as a decline.
 */
using UnityEngine;
using static privivan.gameLobbyLib.HubService;
using privivan.MatchSupport;
using UnityEngine.UI;
using Facebook.Unity;

public class ChallengeRequestDialog : Dialog<ChallengeRequestDialog> 
{
    MessageNotification message;

		public UIText UIMessageText;

	protected override DialogDisplayStyles DisplayStyle
	{
		get
		{
			return DialogDisplayStyles.ShowHeader;
        }
    }

    public void LoadChallenge( MessageNotification m )
    {
        message = m;

        if ( UIMessageText != null )
        {
            UIMessageText.text = m.fromUserName + " " + Language.Get("CHALLENGEREQUEST_MESSAGE");
        }

        // The team request is skipped only when a user is already available and is the sender, so
        // reopening the dialog for the same challenger reuses the loaded team.
        if ( !ManualSingleton<RemoteTeamLoader>.Instance.UserAvailable || ManualSingleton<RemoteTeamLoader>.Instance.Team.User.id != m.fromUserID )
        { 
            ManualSingleton<RemoteTeamLoader>.Instance.SelectTeam( Team.RequestTeamByUserID(m.fromUserID));
        }

    }

    public void Accept() 
    {

        ManualSingleton<HUDService>.Instance.AcceptActiveChallenge();

        Hide(false);
    }

    public void Decline() 
    {
        ManualSingleton<HUDService>.Instance.RejectActiveChallenge();

        Hide();
    }

    protected override void OnBackButtonPressed ()
    {
			Decline();
    }
}
