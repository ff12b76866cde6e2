/// <summary>
/// Data holder pairing a level ID and a player ID with a move count.
/// </summary>
public class LevelUserStatisticRequest
{
    public long LevelID;

    public string PlayerID;

    public int Moves;
}
