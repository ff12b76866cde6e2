/// <summary>
/// A ResponseBase result that adds a player count stored as a long.
/// </summary>
public class LevelResponse : ResponseBase
{
    public long Players;
}
