/*
 * Serializable link between a user and a friend user, with the link's status kept as free text.
 */
using System;

namespace privivan.gameLobbyLib {
	
	[Serializable]
	public class UserFriend {
		public int Id;
		public int userID;
		public int friendUserID;
		public string status;
	}
}
