// Stand-in for Unity's Social (UnityEngine): the social platform's local user.
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly ILocalUser User = new LocalUser();

        public static ILocalUser localUser
        {
            get { return User; }
        }
    }
}
