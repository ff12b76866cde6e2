/// <summary>
/// Converts between one-character map symbols and PieceType values. GetPieceType maps a symbol to
/// its type, and GetChar maps a type back to the same symbol, so the eight listed types round-trip
/// exactly. Any other string, including null or a string of several characters, gives
/// PieceType.Invalid. A type without a symbol, such as Invalid, gives an empty string. For example,
/// "#" gives Block, and Block gives "#" again.
/// </summary>
public class Map {

    public static PieceType GetPieceType(string character) {
        if (character == "@") {
            return PieceType.EmptySpace;
        } else if (character == "#") {
            return PieceType.Block;
        } else if (character == "^") {
            return PieceType.Light;
        } else if (character == "_") {
            return PieceType.Heavy;
        } else if (character == "%") {
            return PieceType.Jumping;
        } else if (character == "-") {
            return PieceType.Letter;
        } else if (character == "!") {
            return PieceType.FixedLetter;
        } else if (character == "*") {
            return PieceType.Explosive;
        }
        return PieceType.Invalid;
    }

    public static string GetChar(PieceType pieceType) {
        switch (pieceType) {
            case PieceType.Letter:
                return "-";
            case PieceType.Heavy:
                return "_";
            case PieceType.Light:
                return "^";
            case PieceType.Jumping:
                return "%";
            case PieceType.Explosive:
                return "*";
            case PieceType.FixedLetter:
                return "!";
            case PieceType.EmptySpace:
                return "@";
            case PieceType.Block:
                return "#";
            default:
                return string.Empty;
        }
    }
}
