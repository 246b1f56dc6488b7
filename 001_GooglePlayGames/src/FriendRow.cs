/*
 * One friend row. SetFriend fills the avatar, name, rank and fixed challenge texts, and shows the
 * versus objects only when the friend is online. SendChallenge sends a challenge through
 * HUDService and closes the social popup. OnClickManager opens the user dialog with an empty Team
 * that Team.GetTeam then fills.
 */
using UnityEngine;
using privivan.gameLobbyLib;
using UnityEngine.UI;

public class FriendRow : MonoBehaviour {

    public Avatar Avatar;
    public UIText UINameText;
    public TeamRank Rank;

    public UIText UIMessageTitleText;
    public UIText UIMessageText;

    public GameObject[] vsVisibility;

    User friendUser;

    public void SetFriend( User f )
    {
        friendUser = f;

				if ( Avatar != null )
						Avatar.Show(f, true);

        if ( UINameText != null )
            UINameText.text = f.userName;

        if ( Rank != null )
            Rank.Show( f.GetRankInt() );
			
				if (UIMessageTitleText)
				{
						UIMessageTitleText.text = Language.Get("TITLE_CHALLENGE"); 
				}

				if (UIMessageText)
				{
						UIMessageText.text = Language.Get("BODY_CHALLENGE");
				}

        if (vsVisibility != null)
        {
            for (int i = vsVisibility.Length - 1; i >= 0; i--)
                vsVisibility[i].SetActive(f.online);
        }

    }

    public void SendChallenge()
    {
        // Both actions do nothing until SetFriend has stored a user.
        if ( friendUser == null ) return;

				ManualSingleton<HUDService>.Instance.SendChallenge( friendUser );

				SocialPopupButton.Close();
    }

    public void OnClickManager()
    {
			if ( friendUser == null ) return;

				Team friendTeam = new Team();
			// The dialog is shown before the team is requested and holds the same Team object that
			// GetTeam fills later.
			ManualSingleton<SelectedUserDialog>.Instance.Show( friendTeam, true ); 
                Team.GetTeam(friendUser.id, friendTeam );
    }

}
