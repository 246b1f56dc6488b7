// Stand-in for Unity's UnityEngine.SocialPlatforms interfaces (implemented by the Google Play Games
// stand-in in stubs/Plugins).
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
}
