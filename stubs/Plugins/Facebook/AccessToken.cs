// Stand-in for the Facebook SDK's AccessToken (Facebook.Unity): the logged-in player's token, its user id from GAME_PLAYER_ID.
namespace Facebook.Unity
{
    public class AccessToken
    {
        internal AccessToken(string userId)
        {
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; private set; }
    }
}
