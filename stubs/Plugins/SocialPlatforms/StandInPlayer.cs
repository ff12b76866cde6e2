// Stand-in for the device's signed-in account, shared by the Social, Play Games and Facebook stand-ins (GAME_PLAYER_ID / GAME_PLAYER_NAME).
using System;

namespace UnityEngine.SocialPlatforms
{
    internal static class StandInPlayer
    {
        internal static string Id
        {
            get { return Setting("GAME_PLAYER_ID", "player1"); }
        }

        internal static string Name
        {
            get { return Setting("GAME_PLAYER_NAME", "Player"); }
        }

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
