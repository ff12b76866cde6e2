/// <summary>
/// Data holder carrying a whole save game as one string.
/// </summary>
public class SaveGameRequest
{
    public string SaveGame;
}
