/*
 * Checks the two-way table between one-character map symbols and piece types. Each listed symbol
 * maps to its type and back, an unlisted symbol gives Invalid, and Invalid maps to an empty
 * string.
 */
using Xunit;

public class MapTests
{
    [Theory]
    [InlineData("@", PieceType.EmptySpace)]
    [InlineData("#", PieceType.Block)]
    [InlineData("^", PieceType.Light)]
    [InlineData("_", PieceType.Heavy)]
    [InlineData("%", PieceType.Jumping)]
    [InlineData("-", PieceType.Letter)]
    [InlineData("!", PieceType.FixedLetter)]
    [InlineData("*", PieceType.Explosive)]
    public void EachSymbolMapsToItsPieceAndBack(string symbol, PieceType type)
    {
        // Both directions are checked so that the table stays one-to-one for these eight pairs.
        Assert.Equal(type, Map.GetPieceType(symbol));
        Assert.Equal(symbol, Map.GetChar(type));
    }

    [Theory]
    [InlineData("?")]
    public void UnknownSymbolIsInvalid(string symbol)
    {
        Assert.Equal(PieceType.Invalid, Map.GetPieceType(symbol));
    }

    [Fact]
    public void ExplosiveHasASymbolAndInvalidHasNone()
    {
        Assert.Equal("*", Map.GetChar(PieceType.Explosive));
        Assert.Equal(string.Empty, Map.GetChar(PieceType.Invalid));
    }
}
