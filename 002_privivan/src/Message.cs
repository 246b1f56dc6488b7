/*
 * A serializable result holder that pairs a success flag, false by default, with a message string
 * that stays null until set.
 */
using System;
using privivan;
namespace privivan
{
	namespace gameLobbyLib
	{
		[Serializable]
		public class Message
		{
			public bool success = false;
			public string message;
		}
	}
}
