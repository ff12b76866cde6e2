// Stand-in for the social platform's local user (UnityEngine.SocialPlatforms): signs in successfully a frame later.
using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Authenticate always succeeds a frame later, with no platform sign-in or failure.
    /// </summary>
    internal sealed class LocalUser : ILocalUser
    {
        private bool _authenticated;

        public string id
        {
            get { return _authenticated ? StandInPlayer.Id : string.Empty; }
        }

        public string userName
        {
            get { return _authenticated ? StandInPlayer.Name : string.Empty; }
        }

        public bool authenticated
        {
            get { return _authenticated; }
        }

        public void Authenticate(Action<bool> callback)
        {
            EngineHost.NextFrame(() =>
            {
                _authenticated = true;
                if (callback != null)
                {
                    callback(true);
                }
            });
        }
    }
}
