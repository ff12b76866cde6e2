/// <summary>
/// Scene names compared and loaded by the scenes that return to where they came from.
/// </summary>
public static class ScenesNames
{
    public const string Gameplay = "Gameplay";
    public const string Home = "Home";
    public const string Tutorial = "Tutorial";
    public const string Settings = "Settings";
    public const string GroupMenu = "GroupsMenu";
}
