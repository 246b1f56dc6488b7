/*
 * A serializable record of one user's account, profile, currency, ranking and team data, held as
 * public fields with no behaviour; each field keeps its type default (null, 0 or false) until it
 * is assigned.
 */
using System;
using System.Collections.Generic;
using privivan;
namespace privivan
{
	namespace gameLobbyLib
	{
		[Serializable]
		public class User
		{
			public string email;

			public int id;

			public string lastLogin;

			public string password;

			public string soomla_AvatarLink;

			public string soomla_Birthday;

			public string soomla_Email;

			public string soomla_FirstName;

			public string soomla_Gender;

			public string soomla_Language;

			public string soomla_LastName;

			public string soomla_Location;

			public string soomla_ProfileId;

			public string soomla_Username;

			public int userCoins;

			public string userName;

			public int clubFunds;

			public long version;

			public float userRank;

			public int activeUserTeamID;

			public string avatar_id;

			public string displayAdverts;

			public bool robot;

			/// <summary>
			/// The list starts as null, not empty, so it must be assigned before entries are added.
			/// </summary>
			public List<UserSocial> userSocial;

			public bool online;

			public int registrationProgress;

			/// <summary>
			/// Leaderboard position and score are stored as strings, so any arithmetic or numeric
			/// ordering needs parsing first.
			/// </summary>
			public string leaderboardPosition;

			public string leaderboardScore;

			public string leaderboardUserTeamMainColor;

			/// <summary>
			/// This team reference is null until set, and the class does nothing to keep it in line
			/// with activeUserTeamID.
			/// </summary>
			public UserTeam userTeam;

			public string avatarColor;

			public string avatarColor2;
		}
	}
}
