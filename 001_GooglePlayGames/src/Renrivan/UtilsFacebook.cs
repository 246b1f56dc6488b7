using System;
using System.Collections.Generic;
using Facebook.Unity;

namespace Renrivan
{
	/// <summary>
	/// Facebook sign-in, and the profile of the signed-in user.
	/// </summary>
	public static class UtilsFacebook
	{
		public static string id;
		public static string first_name;
		public static string last_name;
		public static string email;

		/// <summary>
		/// Signs in and reads the profile; the callback tells whether both worked.
		/// </summary>
		public static void Login(Action<bool> callback)
		{
			FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, (login) =>
			{
				if (!string.IsNullOrEmpty(login.Error) || login.Cancelled)
				{
					callback(false);
					return;
				}

				FB.API("/me?fields=id,first_name,last_name,email", HttpMethod.GET, (me) =>
				{
					if (!string.IsNullOrEmpty(me.Error))
					{
						callback(false);
						return;
					}

					id = Field(me.ResultDictionary, "id");
					first_name = Field(me.ResultDictionary, "first_name");
					last_name = Field(me.ResultDictionary, "last_name");
					email = Field(me.ResultDictionary, "email");
					callback(true);
				});
			});
		}

		/// <summary>
		/// Email is left out when the user did not grant it.
		/// </summary>
		static string Field(IDictionary<string, object> result, string name)
		{
			object value;
			return result.TryGetValue(name, out value) ? value as string : string.Empty;
		}
	}
}
