/*
 * Holds the current level's pieces, indexed [row, column], in a singleton that survives scene
 * loads, and picks random pieces by rejection sampling. Each picker draws a uniformly random cell
 * of the current level and redraws until the piece passes its filter. The filter must match at
 * least one piece, or two for the OtherThan variants, for the loops to end.
 */
using UnityEngine;

public class PiecesRegister : AdvancedMonoBehaviour<PiecesRegister>
{
    // Public
    [HideInInspector]
    public Piece[,] Pieces;

    // Main
    protected void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Return random piece
    public Piece GetRandomPiece()
    {
        Level level = LevelsRegister.Instance.CurrentLevel;
        // Integer Random.Range excludes its maximum, so row runs 0..Rows-1 and column
        // 0..Columns-1; Pieces must be at least that large.
        int row = Random.Range(0, level.Rows);
        int column = Random.Range(0, level.Columns);

        return Pieces[row, column];
    }
    // Return random piece, exclude piece
    public Piece GetRandomPieceOtherThan(Piece piece)
    {
        Piece result = GetRandomPiece();
        while (result == piece)
        {
            result = GetRandomPiece();
        }

        return result;
    }

    // Return random letter
    public Piece GetRandomLetter()
    {
        Piece piece = GetRandomPiece();
        // Only plain letters qualify; fixed, heavy, light and other special letters are redrawn.
        while (piece.PieceType != PieceType.Letter)
        {
            piece = GetRandomPiece();
        }

        return piece;
    }
    // Return random letter, exclude piece
    public Piece GetRandomLetterOtherThan(Piece piece)
    {
        Piece result = GetRandomLetter();
        while (result == piece)
        {
            result = GetRandomLetter();
        }

        return result;
    }

    // Return random piece non-locked
    public Piece GetRandomNonLockedPiece()
    {
        Piece piece = GetRandomPiece();
        // Non-locked means anything except blocks, empty spaces and fixed letters, so heavy,
        // light, jumping, explosive and sidescroller pieces qualify.
        while ((piece.PieceType == PieceType.Block) || (piece.PieceType == PieceType.EmptySpace) || (piece.PieceType == PieceType.FixedLetter))
        {
            piece = GetRandomPiece();
        }

        return piece;
    }
    // Return random piece non-locked, exclude piece
    public Piece GetRandomNonLockedPieceOtherThan(Piece piece)
    {
        Piece result = GetRandomNonLockedPiece();
        while (result == piece)
        {
            result = GetRandomNonLockedPiece();
        }

        return result;
    }
}
