/// <summary>
/// The kinds of board cells; Map translates them to and from the layout symbols.
/// </summary>
public enum PieceType
{
    Invalid,
    EmptySpace,
    Block,
    Letter,
    FixedLetter,
    Light,
    Heavy,
    Jumping,
    Explosive,
    Sidescroller
}
