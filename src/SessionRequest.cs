/// <summary>
/// Data holder carrying only the social platform ID for a session.
/// </summary>
public class SessionRequest
{
    public string SocialPlatformID;
}
