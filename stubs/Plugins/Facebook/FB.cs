// Stand-in for the Facebook SDK's FB (Facebook.Unity): initialises and logs the local player in, each a frame later.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Init and LogInWithReadPermissions always succeed a frame later, ignoring onHideUnity and the
    /// permissions, with no Facebook dialog; ActivateApp only writes a log line.
    /// </summary>
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            EngineHost.NextFrame(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        internal static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
        }

        public static void ActivateApp()
        {
            Debug.Log("FB.ActivateApp");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            EngineHost.NextFrame(() =>
            {
                AccessToken.CurrentAccessToken = new AccessToken(UnityEngine.SocialPlatforms.StandInPlayer.Id);
                if (callback != null)
                {
                    callback(new LoginResult());
                }
            });
        }

        private sealed class LoginResult : ILoginResult
        {
        }
    }
}
