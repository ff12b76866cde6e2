// Stand-in for Unity's Application (platform, version, data folder, URLs, quit).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Every URL that OpenURL was given, oldest first (for tests).</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static string version
        {
            get { return "1.4.0"; }
        }

        public static string bundleIdentifier
        {
            get { return "com.example.wordgame"; }
        }

        /// <summary>A plain value: on a local network unless a test sets it otherwise.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The folder named by GAME_DATA_DIR, else "gamedata" under the current directory; made if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = "gamedata";
                }
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void OpenURL(string url)
        {
            lock (OpenedURLs)
            {
                OpenedURLs.Add(url);
            }
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }
    }
}
