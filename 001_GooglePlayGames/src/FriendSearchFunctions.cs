/*
 * UI entry points that pass search text from either a Unity Text or a UIText field to
 * FriendSearch, and ask it for the next page of results.
 */
using UnityEngine;
using privivan.gameLobbyLib;
using UnityEngine.UI;

public class FriendSearchFunctions : MonoBehaviour {

    public void FindFriends( Text searchText )
    {
        {
            AutoSingleton<FriendSearch>.Instance.FindFriends( searchText.text );

        }
    }

    public void FindFriends(UIText searchText)
    {
        {
					AutoSingleton<FriendSearch>.Instance.FindFriends( searchText.text );

        }
    }

    public void MoreResults()
    {
			AutoSingleton<FriendSearch>.Instance.MoreResults();
    }

}
