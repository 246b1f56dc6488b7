/*
 * Stores a user's social profile data as public fields: names, avatar link, birthday, email,
 * gender, language, location, profile id, username and provider. Java-style get/set pairs read and
 * write those same fields directly and add no checks, so setting a field and calling a setter
 * behave the same. The linked User is kept outside serialization.
 */
using System;

namespace privivan.gameLobbyLib {
	[System.Serializable]
	public class UserSocial
	{
		public int id;
		public string avatarLink;
		/// <summary>
		/// Kept as raw text; nothing here parses or checks its format.
		/// </summary>
		public string birthday;
		public string email;
		public string firstName;
		public string gender;
		public string language;
		public string lastName;
		public string location;
		public string profileId;
		public string username;
		public string provider;

		/// <summary>
		/// [NonSerialized] keeps the User reference out of binary serialization. After
		/// deserializing, user is null until setUser is called.
		/// </summary>
		[NonSerialized]
		public User user;

		public int getId()
		{
			return this.id;
		}

		public void setId(int id)
		{
			this.id = id;
		}

		public String getAvatarLink()
		{
			return this.avatarLink;
		}

		public void setAvatarLink(String avatarLink)
		{
			this.avatarLink = avatarLink;
		}

		public String getBirthday()
		{
			return this.birthday;
		}

		public void setBirthday(String birthday)
		{
			this.birthday = birthday;
		}

		public String getEmail()
		{
			return this.email;
		}

		public void setEmail(String email)
		{
			this.email = email;
		}

		public String getFirstName()
		{
			return this.firstName;
		}

		public void setFirstName(String firstName)
		{
			this.firstName = firstName;
		}

		public String getGender()
		{
			return this.gender;
		}

		public void setGender(String gender)
		{
			this.gender = gender;
		}

		public String getLanguage()
		{
			return this.language;
		}

		public void setLanguage(String language)
		{
			this.language = language;
		}

		public String getLastName()
		{
			return this.lastName;
		}

		public void setLastName(String lastName)
		{
			this.lastName = lastName;
		}

		public String getLocation()
		{
			return this.location;
		}

		public void setLocation(String location)
		{
			this.location = location;
		}

		public String getProfileId()
		{
			return this.profileId;
		}

		public void setProfileId(String profileId)
		{
			this.profileId = profileId;
		}

		public String getUsername()
		{
			return this.username;
		}

		public void setUsername(String username)
		{
			this.username = username;
		}

		public String getProvider()
		{
			return this.provider;
		}

		public void setProvider(String provider)
		{
			this.provider = provider;
		}


		public User getUser()
		{
			return this.user;
		}

		public void setUser(User user)
		{
			this.user = user;
		}

	}
}
