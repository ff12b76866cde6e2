// Stand-in for Unity's ILocalUser (UnityEngine.SocialPlatforms): the signed-in player of the social platform.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }

        string userName { get; }

        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}
