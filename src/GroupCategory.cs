/// <summary>
/// The three kinds of level groups; the name is shown to the player as is.
/// </summary>
public enum GroupCategory
{
    Classic,
    Trivia,
    Riddles
}
