/*
 * A serializable snapshot of a level: its initial map and piece layout, the current ones, and the
 * move counters for max, total and paid.
 */
using System.Collections.Generic;

[System.Serializable]
public class PersistedLevel
{
    public string InitialMap;

    public List<PieceType> InitialLayout;

    public string Map;

    public List<PieceType> Layout;

    public int MovesMax;

    public int MovesTotal;

    public int MovesPaid;
}
