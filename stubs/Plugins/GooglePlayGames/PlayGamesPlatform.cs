// Stand-in for Google Play Games' PlayGamesPlatform (GooglePlayGames): activation only; Social.localUser signs the player in.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform Current = new PlayGamesPlatform();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Activate()
        {
            return Current;
        }
    }
}
