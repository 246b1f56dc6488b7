// Stand-in for the Google Play Games plugin for Unity: the platform whose local user signs in.
// Google Play Games is not available here.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;
        private readonly PlayGamesLocalUser localUserImpl = new PlayGamesLocalUser();

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public ILocalUser localUser
        {
            get { return localUserImpl; }
        }
    }
}
