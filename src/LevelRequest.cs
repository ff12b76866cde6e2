/// <summary>
/// Data holder carrying a single level number as a long.
/// </summary>
public class LevelRequest
{
    public long Level;
}
