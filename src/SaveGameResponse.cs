/// <summary>
/// A ResponseBase result that returns a save game as one string.
/// </summary>
public class SaveGameResponse : ResponseBase
{
    public string SaveGame;
}
