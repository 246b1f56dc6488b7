/*
 * Fills one row of a friend list from a User and handles the row's add-friend, challenge and
 * view-team actions. SetFriend stores the user and sets the add button's text and interactability
 * from HUDService's sent and received request maps. The action handlers use that stored user and
 * return early if SetFriend was never called. After a request is sent, the reply body decides
 * which text the row shows.
 */
using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class AddFriendRow : MonoBehaviour
{
	public Avatar Avatar;
	public UIText UINameText;
	public TeamRank Rank;

	public UIText UIButtonText;
	public Button Button;
	public Button VSButton;
	private User friendUser;

	public void SetFriend(User f)
	{
		friendUser = f;

		if (Avatar != null)
		{
			Avatar.Show(f, true);		
		}

		if (UINameText != null)
		{
			UINameText.text = f.userName;
		}

		if (Rank != null)
		{
			Rank.Show(f.GetRankInt());	
		}

		// Sent requests are checked first, so a user found in both maps shows as sent; either case
		// disables the button.
		if (ManualSingleton<HUDService>.Instance.SentFriendRequests.ContainsKey(f.id))
		{
			if (UIButtonText)
			{
				UIButtonText.text = Language.Get("FRIEND_REQUEST_SENT");
			}
			Button.interactable = false;
		}
		else if (ManualSingleton<HUDService>.Instance.ReceivedFriendRequests.ContainsKey(f.id))
		{
			if (UIButtonText)
			{
				UIButtonText.text = Language.Get("FRIEND_REQUEST_RECEIVED");
			}
			Button.interactable = false;
		}
		else
		{
			if (UIButtonText)
			{
				UIButtonText.text = Language.Get("FRIEND_REQUEST_ADD");
			}
			Button.interactable = true;
		}

		// A non-null result means the user is already a friend, so the add button is hidden; the
		// challenge button shows only when that friend is also online.
		User online = ManualSingleton<HUDService>.Instance.GetFriend(f.id);
		Button.gameObject.SetActive(online == null);
		if (VSButton != null)
		{
			VSButton.gameObject.SetActive(online != null && online.online);
		}
	}

	public void SendFriendRequest()
	{
		if (friendUser == null)
			return;

		ManualSingleton<HUDService>.Instance.SendFriendRequest(friendUser, SendFriendRequestSuccess);
		// The button is disabled at once so repeated taps cannot send duplicate requests before
		// the reply arrives.
		Button.interactable = false;	
	}

	private void SendFriendRequestSuccess(UnityWebRequest www, object param)
	{
		// The body is the new request's message id (as HUDService reads it); anything else shows
		// the cancelled text.
		int id;
		if (int.TryParse(www.downloadHandler.text, out id))
		{
			if (UIButtonText != null)
			{
				UIButtonText.text = Language.Get("FRIEND_REQUEST_SENT");
			}

			// On success, the enclosing FriendsMenu, if there is one, goes back.
			FriendsMenu m = GetComponentInParent<FriendsMenu>();
			if (m != null)
			{
				m.OnBack();
			}
		}
		else
		{
			if (UIButtonText != null)
			{
				UIButtonText.text = Language.Get("FRIEND_REQUEST_CANCELED");
			}
		}
	}

	public void OnClickManager()
	{
		if (friendUser == null)
			return;

        // The empty team is handed to the dialog first and is then passed to Team.GetTeam with the
        // friend's id.
        Team t = new Team();
        ManualSingleton<SelectedUserDialog>.Instance.Show(t, true);
        Team.GetTeam(friendUser.id, t);
	}

	public void SendChallenge()
	{
		if (friendUser == null)
			return;
		
		ManualSingleton<HUDService>.Instance.SendChallenge(friendUser);
	}
}
