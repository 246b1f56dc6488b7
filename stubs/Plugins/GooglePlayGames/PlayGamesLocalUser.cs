// Stand-in for the Google Play Games plugin for Unity: the signed-in player. Sign-in is not
// available here, so Authenticate always fails and the profile stays empty.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            callback(false);
        }

        public bool authenticated { get { return false; } }
        public string userName { get { return string.Empty; } }
        public string id { get { return string.Empty; } }
        public string Email { get { return string.Empty; } }
        public string AvatarURL { get { return string.Empty; } }
    }
}
