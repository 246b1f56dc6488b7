/*
 * Sends a Facebook app invite and records a social checkpoint; any other provider value does
 * nothing.
 */
using UnityEngine;
using Facebook.Unity;
using System;

public class InviteFriends : MonoBehaviour {
  public string provider;

  public string title;
  public string message;

  public void DoInvite()
  {
		// The comparison is exact and case-sensitive.
		if(provider == "facebook")
		{
			FB.Mobile.AppInvite(new Uri("https://fb.me/APP_LINK_ID"), new Uri("http://static-content.studio.example/FriendsInvite.jpg"));

      Checkpoint.Social("Social_FriendInvited", "Facebook");
		}
  }
}
