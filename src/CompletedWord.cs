/*
 * Pairs a word's index with the pieces that spell it, and prints both for debugging.
 */
using System.Collections.Generic;

public class CompletedWord
{
    public int WordIndex;
    public List<Piece> Pieces;

    public override string ToString()
    {
        string acc = string.Empty;
        foreach (Piece piece in Pieces)
        {
            // Each letter is padded by spaces, so pieces A and B print as " A  B ".
            acc += string.Format(" {0} ", piece.Letter);
        }
        return string.Format("[CompletedWord: WordIndex={0}, Pieces={1}]", WordIndex, acc);
    }
}
