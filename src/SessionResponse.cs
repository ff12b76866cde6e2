/// <summary>
/// A ResponseBase result that adds a session token string.
/// </summary>
public class SessionResponse : ResponseBase
{
    public string Token;
}
