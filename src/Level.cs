/*
 * Level data asset holding a grid puzzle's size, words, map and per-cell tables. Unity cannot
 * serialise the multi-dimensional arrays Layout, Counters and WordIndexes. OnBeforeSerialize
 * therefore copies each array into a private list of row wrappers, and OnAfterDeserialize rebuilds
 * the arrays from those lists. Both directions take Rows and Columns as the grid size, so those
 * two fields must match the arrays' contents.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;

[CreateAssetMenu()]
public class Level : ScriptableObject, ISerializationCallbackReceiver
{
    public int Id;
    public string Name;
    public int LevelNumber;
    public int Rows;
    public int Columns;
    public int MaxMoves;
    public bool IsTrivia;
    public string TriviaTitle;
    public string TriviaPhrase;
    public List<string> TriviaMarquee;
    [HideInInspector] public int ExplanationPhraseIndex;
    [HideInInspector] public List<string> Words;
    [HideInInspector] public string Map;
    [HideInInspector] public List<SharedLetter> SharedLetters;
    /// <summary>
    /// Not serialised, so it must be assigned at runtime after loading.
    /// </summary>
    [NonSerialized] public LevelGroup LevelGroup;

    [NonSerialized]
    [HideInInspector]
    public PieceType[,] Layout;

    [HideInInspector]
    [SerializeField]
    private List<LayoutWrapper> _layout;

    [NonSerialized]
    [HideInInspector]
    public int[,] Counters;

    [HideInInspector]
    [SerializeField]
    private List<CountersWrapper> _counters;

    [NonSerialized]
    [HideInInspector]
    public int[,] WordIndexes;

    [HideInInspector]
    [SerializeField]
    private List<WordIndexesWrapper> _wordIndexes;

    /// <summary>
    /// Each array becomes one wrapper per row; with Rows 2 and Columns 3, _layout gets two wrappers
    /// of three entries each. All three arrays must be non-null and at least Rows by Columns.
    /// </summary>
    public void OnBeforeSerialize()
    {
        _layout = new List<LayoutWrapper>();
        for (int rows = 0; rows < Rows; rows++)
        {
            var row = new LayoutWrapper();
            row.Row = new List<PieceType>();
            for (int columns = 0; columns < Columns; columns++)
            {
                row.Row.Add(Layout[rows, columns]);
            }

            _layout.Add(row);
        }

        _counters = new List<CountersWrapper>();
        for (int rows = 0; rows < Rows; rows++)
        {
            var row = new CountersWrapper();
            row.Row = new List<int>();
            for (int columns = 0; columns < Columns; columns++)
            {
                row.Row.Add(Counters[rows, columns]);
            }

            _counters.Add(row);
        }

        _wordIndexes = new List<WordIndexesWrapper>();
        for (int rows = 0; rows < Rows; rows++)
        {
            var row = new WordIndexesWrapper();
            row.Row = new List<int>();
            for (int columns = 0; columns < Columns; columns++)
            {
                row.Row.Add(WordIndexes[rows, columns]);
            }

            _wordIndexes.Add(row);
        }
    }

    /// <summary>
    /// Arrays are allocated at Rows by Columns and filled from the stored rows; cells without
    /// stored data keep their default value.
    /// </summary>
    public void OnAfterDeserialize()
    {
        Layout = new PieceType[Rows, Columns];
        for (int rows = 0; rows < _layout.Count; rows++)
        {
            LayoutWrapper row = _layout[rows];
            for (int columns = 0; columns < row.Row.Count; columns++)
            {
                Layout[rows, columns] = row.Row[columns];
            }
        }

        Counters = new int[Rows, Columns];
        for (int rows = 0; rows < _counters.Count; rows++)
        {
            CountersWrapper row = _counters[rows];
            for (int columns = 0; columns < row.Row.Count; columns++)
            {
                Counters[rows, columns] = row.Row[columns];
            }
        }

        WordIndexes = new int[Rows, Columns];
        for (int rows = 0; rows < _counters.Count; rows++)
        {
            WordIndexesWrapper row = _wordIndexes[rows];
            for (int columns = 0; columns < row.Row.Count; columns++)
            {
                WordIndexes[rows, columns] = row.Row[columns];
            }
        }

        // An unset MaxMoves of 0 becomes 10.
        MaxMoves = MaxMoves.Equals(0) ? 10 : MaxMoves;
    }

    /// <summary>
    /// These row wrappers exist because Unity serialises lists of serializable classes but not
    /// two-dimensional arrays.
    /// </summary>
    [Serializable]
    private class LayoutWrapper
    {
        public List<PieceType> Row;
    }

    [Serializable]
    private class CountersWrapper
    {
        public List<int> Row;
    }

    [Serializable]
    private class WordIndexesWrapper
    {
        public List<int> Row;
    }
}
