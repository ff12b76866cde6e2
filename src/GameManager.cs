/*
 * Runs one letter-grid puzzle session and the player's save data from a single object kept alive
 * across scene loads. When the gameplay scene loads, the current level is rebuilt cell by cell
 * from its map and layout, or from a persisted mid-game state when that state's starting grid
 * still matches the level, and each cell request goes out through Observer events. Created pieces
 * come back through PieceCreated into the shared PiecesRegister grid, and once the bottom-right
 * cell arrives every cell gets its four neighbours. Each swap updates the grid, the neighbours and
 * the persisted state, then runs the word check, which finishes the level when every listed word
 * is found in a row or column. The remaining members adjust counters in SlettersSaveGame and write
 * it locally, or locally and then to the server.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameManager : AdvancedMonoBehaviour<GameManager>
{
    /// <summary>
    /// Read live from the save data, so it reflects whatever SlettersSaveGame currently holds.
    /// </summary>
    public bool CheaterDetected { get { return SlettersSaveGame.Cheater; } }
    public Player Player;
    public bool CanMove;
    public bool IsTransitioning;
    public bool HasLevelSelectet;
    public SaveGame SlettersSaveGame;
    public List<CompletedWord> CompletedWords;
    public IDictionary<int, List<LevelSelectionButton>> LockedLevelSelectionButtonsByGroup;
    public IDictionary<int, RectTransform> UnlockLevelsPanelByGroup;
    public LevelGroupSelectionButton[] LevelGroupSelectionButtons;
    public IDictionary<int, GameObject> GroupLevels;
    public bool CompletedLevel;


    /// <summary>
    /// Set by Reset and cleared after the next grid build, so exactly one build ignores the
    /// persisted state.
    /// </summary>
    bool _reset;
    /// <summary>
    /// Pieces tapped toward a switch; duplicates are never added, and a second distinct piece
    /// starts SwitchPieces.
    /// </summary>
    List<Piece> _selectedPieces;
    /// <summary>
    /// Starting snapshot of the current level built in GameplaySceneLoaded;
    /// PersistCurrentLevelState stores this same object as the level's entry when none exists yet.
    /// </summary>
    PersistedLevel initialState;

    protected void Awake()
    {
        // Keeps this object and its Observer subscriptions alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    protected void OnEnable()
    {
        Observer.GameplaySceneLoaded += OnGameplaySceneLoadedHandler;
        Observer.PieceCreated += OnPieceCreatedHandler;
        Observer.SwapPiece += OnSwapPieceHandler;
        Observer.SelectPiece += OnSelectPieceHandler;
    }

    protected void OnDisable()
    {
        Observer.GameplaySceneLoaded -= OnGameplaySceneLoadedHandler;
        Observer.PieceCreated -= OnPieceCreatedHandler;
        Observer.SwapPiece -= OnSwapPieceHandler;
        Observer.SelectPiece -= OnSelectPieceHandler;
    }

    #region UnityCallbacks

    protected void Start()
    {
        // Runs before LoadLevel so the one-time wipe of persisted levels happens before any level
        // screen is built.
        CheckPersistLevelReset();

        LoadLevel();
    }

    #endregion



    #region Callbacks

    private void OnGameplaySceneLoadedHandler(object sender, EventArgs args)
    {
        StartCoroutine(GameplaySceneLoaded());
    }

    private void OnPieceCreatedHandler(object sender, Observer.PieceCreatedEventArgs args)
    {
        PieceCreatedCallback(args.Piece);
    }

    private void OnSwapPieceHandler(object sender, Observer.SwapPieceEventArgs args)
    {
        SwapPiece(args.FirstPiece, args.SecondPiece);
    }

    private void OnSelectPieceHandler(object sender, Observer.SelectPieceEventArgs args)
    {
        SelectPiece(args.Piece);
    }

    #endregion



    #region Coroutines

    private IEnumerator GameplaySceneLoaded()
    {
        // Yields one frame, so the grid setup below runs on the frame after the load event rather
        // than inside it.
        yield return null;

        PiecesRegister.Instance.Pieces = new Piece[LevelsRegister.Instance.CurrentLevel.Rows, LevelsRegister.Instance.CurrentLevel.Columns];
        Observer.OnSetupGridLayout(this, LevelsRegister.Instance.CurrentLevel.Rows, LevelsRegister.Instance.CurrentLevel.Columns);

        var level = LevelsRegister.Instance.CurrentLevel;

        int rows = level.Rows;
        int columns = level.Columns;
        // Newlines are stripped so map index i lines up with the row-major flattened layout built
        // below.
        string map = level.Map.Replace("\n", string.Empty);
        var rawLayout = level.Layout;
        var layout = new List<PieceType>();
        int movesMax = level.MaxMoves;
        int movesTotal = 0;
        int movesPaid = 0;

        for (int row = 0; row < rows; row++)
        {
            for (int col = 0; col < columns; col++)
            {
                layout.Add(rawLayout[row, col]);
            }
        }

        initialState = new PersistedLevel()
        {
            InitialLayout = layout,
            InitialMap = map,
            MovesMax = movesMax,
            MovesTotal = movesTotal,
            MovesPaid = movesPaid
        };

        // A saved state is reused only if its stored starting map and layout equal the level's
        // current ones; otherwise the level data has changed, and the stale entry is deleted and
        // saved.
        if (!_reset)
        {
            var lvlsDict = GameManager.Instance.SlettersSaveGame.PersistedLevels;
            if (lvlsDict != null && lvlsDict.ContainsKey(level.Id))
            {
                if (initialState.InitialMap.Equals(lvlsDict[level.Id].InitialMap) &&
                    initialState.InitialLayout.SequenceEqual(lvlsDict[level.Id].InitialLayout))
                {
                    map = lvlsDict[level.Id].Map;
                    layout = lvlsDict[level.Id].Layout;
                    movesMax = lvlsDict[level.Id].MovesMax;
                    movesTotal = lvlsDict[level.Id].MovesTotal;
                    movesPaid = lvlsDict[level.Id].MovesPaid;
                }
                else
                {

                    GameManager.Instance.SlettersSaveGame.PersistedLevels.Remove(level.Id);
                    GameManager.Instance.LocalSaveGame();
                }
            }
        }

        Observer.OnUpdatePersistedLevelMoves(this, movesMax, movesTotal, movesPaid);

        // Cleared here so the skip set by Reset applies to this build only.
        _reset = false;

        int currentRow = 0;
        int currentColumn = 0;
        // Walks the map in row-major order: with 4 columns, i = 5 gives row 1, column 1. A layout
        // type with no case below creates nothing for that cell, though the position still
        // advances.
        for (int i = 0; i < map.Length; i++)
        {
            var character = map[i].ToString();

            switch (layout[i])
            {
                case PieceType.EmptySpace:
                    Observer.OnCreateEmptySpace(this, currentRow, currentColumn);
                    break;

                case PieceType.Block:
                    Observer.OnCreateBlock(this, currentRow, currentColumn);
                    break;

                case PieceType.Light:
                    Observer.OnCreateLight(this, character, currentRow, currentColumn);
                    break;

                case PieceType.Heavy:
                    Observer.OnCreateHeavy(this, character, currentRow, currentColumn);
                    break;

                case PieceType.Sidescroller:
                    Observer.OnCreateSidescroller(this, character, currentRow, currentColumn);
                    break;

                case PieceType.Jumping:
                    // Jumping pieces also take the level's counter for this cell.
                    Observer.OnCreateJumping(this, character, currentRow, currentColumn, level.Counters[currentRow, currentColumn]);
                    break;

                case PieceType.Letter:
                    Observer.OnCreateLetter(this, character, currentRow, currentColumn);
                    break;

                case PieceType.FixedLetter:
                    Observer.OnCreateFixedLetter(this, character, currentRow, currentColumn);
                    break;
            }

            currentColumn++;

            if (currentColumn >= columns)
            {
                currentColumn = 0;
                currentRow++;
            }
        }
    }

    #endregion

    /// <summary>
    /// Selects the level and its group for the next gameplay scene and empties the completed-word
    /// list.
    /// </summary>
    public void Setup(Level level, LevelGroup levelGroup)
    {
        LevelsRegister.Instance.CurrentLevel = level;
        LevelsRegister.Instance.CurrentLevelGroup = levelGroup;
        CompletedWords = new List<CompletedWord>();
    }


    /// <summary>
    /// Wipes all persisted levels once, then sets the flag and saves so later starts leave them
    /// alone.
    /// </summary>
    void CheckPersistLevelReset()
    {

        if (GameManager.Instance.SlettersSaveGame.DoNotResetPersistedLevel)
            return;

        GameManager.Instance.SlettersSaveGame.PersistedLevels = new Dictionary<int, PersistedLevel>();
        GameManager.Instance.SlettersSaveGame.DoNotResetPersistedLevel = true;
        GameManager.Instance.LocalSaveGame();
    }

    /// <summary>
    /// Serialises the live grid into a row-major layout list and a map string, adds one to the
    /// level's move total, then saves locally.
    /// </summary>
    void PersistCurrentLevelState()
    {
        Piece[,] pieces = PiecesRegister.Instance.Pieces;
        Level level = LevelsRegister.Instance.CurrentLevel;

        List<PieceType> persistedLayout = new List<PieceType>();
        string persistedMap = string.Empty;

        for (int i = 0; i < level.Rows; i++)
        {
            for (int j = 0; j < level.Columns; j++)
            {
                persistedLayout.Add(pieces[i, j].PieceType);

                // Letter-bearing pieces store their own letter; blocks and empty spaces store the
                // map character for their type.
                switch (pieces[i, j].PieceType)
                {
                    case PieceType.Letter:
                    case PieceType.Light:
                    case PieceType.Heavy:
                    case PieceType.Jumping:
                    case PieceType.Explosive:
                    case PieceType.FixedLetter:
                    case PieceType.Sidescroller:
                        persistedMap += pieces[i, j].Letter;
                        break;

                    case PieceType.Block:
                    case PieceType.EmptySpace:
                        persistedMap += Map.GetChar(pieces[i, j].PieceType);
                        break;
                }
            }
        }

        if (SlettersSaveGame.PersistedLevels == null)
            SlettersSaveGame.PersistedLevels = new Dictionary<int, PersistedLevel>();

        // On the first save the initialState object itself becomes the entry, so the edits below
        // also change initialState.
        if (!SlettersSaveGame.PersistedLevels.ContainsKey(level.Id))
            SlettersSaveGame.PersistedLevels.Add(level.Id, initialState);

        SlettersSaveGame.PersistedLevels[level.Id].Layout = persistedLayout;
        SlettersSaveGame.PersistedLevels[level.Id].Map = persistedMap;
        SlettersSaveGame.PersistedLevels[level.Id].MovesTotal++;

        LocalSaveGame();
    }

    /// <summary>
    /// Registers a new piece at its cell. Neighbour links are built only when the bottom-right cell
    /// arrives, which the row-major loop in GameplaySceneLoaded requests last.
    /// </summary>
    private void PieceCreatedCallback(Piece piece)
    {
        PiecesRegister.Instance.Pieces[piece.Row, piece.Column] = piece;

        int row = piece.Row;
        int column = piece.Column;

        if (row < LevelsRegister.Instance.CurrentLevel.Rows - 1 || column < LevelsRegister.Instance.CurrentLevel.Columns - 1)
            return;

        UpdateNeighbours();
    }

    /// <summary>
    /// Gives every cell its up, down, left and right pieces, passing null past the grid edge; every
    /// cell of PiecesRegister must be filled before this runs.
    /// </summary>
    private void UpdateNeighbours()
    {
        for (int i = 0; i < LevelsRegister.Instance.CurrentLevel.Rows; i++)
        {
            for (int j = 0; j < LevelsRegister.Instance.CurrentLevel.Columns; j++)
            {
                Piece top = null;
                Piece down = null;
                Piece left = null;
                Piece right = null;

                if (i > 0)
                    top = PiecesRegister.Instance.Pieces[i - 1, j];

                if (i < LevelsRegister.Instance.CurrentLevel.Rows - 1)
                    down = PiecesRegister.Instance.Pieces[i + 1, j];

                if (j > 0)
                    left = PiecesRegister.Instance.Pieces[i, j - 1];

                if (j < LevelsRegister.Instance.CurrentLevel.Columns - 1)
                    right = PiecesRegister.Instance.Pieces[i, j + 1];

                PiecesRegister.Instance.Pieces[i, j].SetNeighbours(top, down, left, right);
            }
        }
    }

    /// <summary>
    /// Linear scan for the empty-space piece whose world position is closest; returns null when the
    /// grid has none. On a tie the first cell found in row-major order wins.
    /// </summary>
    public Piece GetNearestEmptySpace(Vector2 position)
    {
        float nearestDistance = float.MaxValue;
        Piece nearestPiece = null;

        for (int i = 0; i < LevelsRegister.Instance.CurrentLevel.Rows; i++)
        {
            for (int j = 0; j < LevelsRegister.Instance.CurrentLevel.Columns; j++)
            {
                if (!PiecesRegister.Instance.Pieces[i, j].IsEmptySpace)
                    continue;

                float distance = Vector2.Distance(PiecesRegister.Instance.Pieces[i, j].transform.position, position);

                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearestPiece = PiecesRegister.Instance.Pieces[i, j];
                }
            }
        }

        return nearestPiece;
    }

    /// <summary>
    /// Swaps both pieces in the grid and their stored coordinates. Persisting comes before
    /// CheckForWords because a finished level removes its persisted entry, and saving afterwards
    /// would add it back.
    /// </summary>
    private void SwapPiece(Piece firstPiece, Piece secondPiece)
    {
        // Uses each piece's old coordinates, so the grid must be updated before Row and Column are
        // overwritten below.
        PiecesRegister.Instance.Pieces[firstPiece.Row, firstPiece.Column] = secondPiece;
        PiecesRegister.Instance.Pieces[secondPiece.Row, secondPiece.Column] = firstPiece;

        int oldFirstPieceRow = firstPiece.Row;
        int oldFirstPieceColumn = firstPiece.Column;
        firstPiece.Row = secondPiece.Row;
        firstPiece.Column = secondPiece.Column;
        secondPiece.Row = oldFirstPieceRow;
        secondPiece.Column = oldFirstPieceColumn;

        UpdateNeighbours();

        PersistCurrentLevelState();

        CheckForWords();
    }

    /// <summary>
    /// Recomputes CompletedWords from scratch after each swap, searching columns first and then
    /// rows; a word found in both is credited once, to the first match.
    /// </summary>
    private void CheckForWords()
    {
        Level level = LevelsRegister.Instance.CurrentLevel;

        CompletedWords = new List<CompletedWord>();
        List<string> remainingWords = new List<string>();
        bool[,] usedPieces = new bool[level.Rows, level.Columns];

        // Blank or whitespace-only words are never required, so a level whose words are all blank
        // finishes on its first check.
        for (int i = 0; i < level.Words.Count; i++)
        {
            if (string.IsNullOrEmpty(level.Words[i].Trim()))
                continue;

            remainingWords.Add(level.Words[i]);
        }

        CheckDimension(level, remainingWords, usedPieces, level.Columns, level.Rows, false);
        CheckDimension(level, remainingWords, usedPieces, level.Rows, level.Columns, true);

        // Defuses the cells whose word index belongs to a completed word.
        for (int i = 0; i < CompletedWords.Count; i++)
        {
            for (int j = 0; j < level.Rows; j++)
            {
                for (int k = 0; k < level.Columns; k++)
                {
                    if (level.WordIndexes[j, k] != CompletedWords[i].WordIndex)
                        continue;

                    PiecesRegister.Instance.Pieces[j, k].Defuse();
                }
            }
        }

        // All non-blank words are found: the persisted state is dropped so a replay starts fresh,
        // and completion is announced.
        if (remainingWords.Count == 0)
        {
            SlettersSaveGame.PersistedLevels.Remove(level.Id);
            LocalSaveGame();

            Observer.OnFinishLevel(this, level);
            CompletedLevel = true;
        }
    }

    /// <summary>
    /// Checks each line in one direction: flip false reads columns top to bottom, flip true reads
    /// rows left to right. Each word still remaining is matched by its trimmed text against the
    /// line's concatenated letters.
    /// </summary>
    private void CheckDimension(Level level, List<string> remainingWords, bool[,] usedPieces, int firstDimensionRange, int secondDimensionRange, bool flip)
    {
        for (int i = 0; i < firstDimensionRange; i++)
        {
            string completeString = string.Empty;

            for (int j = 0; j < secondDimensionRange; j++)
            {
                completeString += GetPieceLetter(i, j, flip);
            }

            for (int j = 0; j < level.Words.Count; j++)
            {
                // Skips words already credited; remainingWords holds the untrimmed text, so that
                // lookup uses it unchanged.
                if (!completeString.Contains(level.Words[j].Trim()) || !remainingWords.Contains(level.Words[j]))
                    continue;

                // Takes the first occurrence only. Example: row letters XCATY and word CAT give
                // index 1 and endIndex 4, so the pieces at columns 1 to 3. Positions map to cells
                // only while each Letter is one character.
                int index = completeString.IndexOf(level.Words[j].Trim());
                int endIndex = index + level.Words[j].Trim().Length;

                CompletedWord word = new CompletedWord();
                word.WordIndex = j;
                word.Pieces = new List<Piece>();

                for (int k = index; k < endIndex; k++)
                {
                    if (flip)
                        word.Pieces.Add(PiecesRegister.Instance.Pieces[i, k]);
                    else
                        word.Pieces.Add(PiecesRegister.Instance.Pieces[k, i]);
                }

                CompletedWords.Add(word);
                remainingWords.Remove(level.Words[j]);
            }
        }
    }

    /// <summary>
    /// flip true indexes [row, column]; flip false swaps the arguments so the first dimension walks
    /// columns.
    /// </summary>
    private string GetPieceLetter(int firstDimension, int secondDimension, bool flip)
    {
        if (flip)
            return PiecesRegister.Instance.Pieces[firstDimension, secondDimension].Letter;
        else
            return PiecesRegister.Instance.Pieces[secondDimension, firstDimension].Letter;
    }

    /// <summary>
    /// Reports whether usedPieces marks the cell, using the same flip indexing as GetPieceLetter.
    /// </summary>
    private void SetSharedLetter(bool[,] usedPieces, int firstDimension, int secondDimension, bool flip,
        out bool shareLetter)
    {
        if (flip)
        {
            if (usedPieces[firstDimension, secondDimension])
            {
                shareLetter = true;
                return;
            }
        }
        else
        {
            if (usedPieces[secondDimension, firstDimension])
            {
                shareLetter = true;
                return;
            }
        }

        shareLetter = false;
    }

    /// <summary>
    /// Disables the piece button, unhighlights any pending selection and starts an empty one.
    /// </summary>
    public void CancelSwitchPieces()
    {
        Observer.OnEnablingPieceButton(this, false, false);
        if (_selectedPieces != null)
            for (int i = 0; i < _selectedPieces.Count; i++)
            {
                _selectedPieces[i].Unhighlight();
            }
        _selectedPieces = new List<Piece>();
    }

    private void SelectPiece(Piece piece)
    {
        if (_selectedPieces == null)
            _selectedPieces = new List<Piece>();

        if (_selectedPieces.Contains(piece))
            return;

        _selectedPieces.Add(piece);

        piece.StartShakeLetter();
        piece.Highlight();


        // The first pick only highlights; the second distinct pick starts the switch.
        if (_selectedPieces.Count < 2)
            return;

        StartCoroutine(SwitchPieces());
    }

    /// <summary>
    /// Disables the piece button, waits the configured delay, then asks for the first two selected
    /// pieces to be switched and clears the selection.
    /// </summary>
    IEnumerator SwitchPieces()
    {
        Observer.OnEnablingPieceButton(this, false, false);
        yield return new WaitForSeconds(GameConfiguration.Instance.DelayToSwitchPieces);
        for (int i = 0; i < _selectedPieces.Count; i++)
        {
            _selectedPieces[i].Unhighlight();
        }

        Observer.OnSwitchPieces(this, _selectedPieces[0], _selectedPieces[1]);

        _selectedPieces = new List<Piece>();
    }

    #region Local and Remote Save

    /// <summary>
    /// Writes the whole save under the name data without a backup copy.
    /// </summary>
    public void LocalSaveGame()
    {
        SaveGameSystem.SaveGame(SlettersSaveGame, "data", doBackup: false);
    }

    /// <summary>
    /// Saves locally first, then starts the server upload as a coroutine on this object.
    /// </summary>
    public void RemoteSaveGame()
    {
        LocalSaveGame();

        StartCoroutine(ServerManager.Instance.SaveGame());
    }

    #endregion

    #region non default functions 
    /// <summary>
    /// Drops the current level's persisted state and makes the next grid build skip any saved
    /// state.
    /// </summary>
    public void Reset()
    {
        Level level = LevelsRegister.Instance.CurrentLevel;

        _reset = true;

        var lvlsDict = SlettersSaveGame.PersistedLevels;
        if (lvlsDict != null && lvlsDict.ContainsKey(level.Id))
        {
            lvlsDict.Remove(level.Id);
            LocalSaveGame();
        }
    }

    public void DecreaseSwap()
    {
        // At 0 the count stays 0.
        SlettersSaveGame.Swap -= SlettersSaveGame.Swap.Equals(0) ? 0 : 1;
        RemoteSaveGame();
    }

    public void IncreaseSwap(int quantity)
    {
        SlettersSaveGame.Swap += quantity;
        RemoteSaveGame();
    }

    /// <summary>
    /// Takes one hint unless the count is 0, and records the amount actually taken, 0 or 1, against
    /// the current level.
    /// </summary>
    public void DecreaseHint()
    {
        int count = SlettersSaveGame.Hint.Equals(0) ? 0 : 1;

        SlettersSaveGame.Hint -= count;

        if (SlettersSaveGame.HintsUsedByLevel.ContainsKey(LevelsRegister.Instance.CurrentLevel.Id))
            SlettersSaveGame.HintsUsedByLevel[LevelsRegister.Instance.CurrentLevel.Id] += count;
        else
            SlettersSaveGame.HintsUsedByLevel.Add(LevelsRegister.Instance.CurrentLevel.Id, count);

        RemoteSaveGame();
    }

    public void IncreaseHint(int quantity)
    {
        SlettersSaveGame.Hint += quantity;
        RemoteSaveGame();
    }

    public int GetHintsByLevel()
    {
        int hints = 0;
        // Leaves 0 when the level has no entry.
        SlettersSaveGame.HintsUsedByLevel.TryGetValue(LevelsRegister.Instance.CurrentLevel.Id, out hints);
        return hints;
    }

    /// <summary>
    /// Adds a group id to the unlocked list once; a repeated id changes nothing. Saved locally
    /// only.
    /// </summary>
    public void AddPurchasableLevel(int id)
    {
        if (SlettersSaveGame.UnlockedGroups.Contains(id))
            return;

        SlettersSaveGame.UnlockedGroups.Add(id);
        LocalSaveGame();
    }

    public void DisableAds()
    {
        SlettersSaveGame.ShowAds = false;
        RemoteSaveGame();
    }

    /// <summary>
    /// True on positive multiples of 5, for example 5 or 10, while ads are enabled.
    /// </summary>
    public bool CanShowAds()
    {
        return SlettersSaveGame.ShowAds && 
        (SlettersSaveGame.LevelToShowAds > 0 &&              
        SlettersSaveGame.LevelToShowAds % 5 == 0);
    }
    
    public void IncreaseLevelCount()
    {
        CompletedLevel = false;
        // Only groups marked Analytic advance the ad counter; Plays grows on every call.
        SlettersSaveGame.LevelToShowAds += LevelsRegister.Instance.CurrentLevelGroup.Analytic ? 1 : 0; 
        SlettersSaveGame.Plays++;
        LocalSaveGame();
    }

    /// <summary>
    /// True when the player has neither rated nor sent a dislike reason and Plays is a positive
    /// multiple of the configured round count.
    /// </summary>
    public bool CanShowRate()
    {
        return !SlettersSaveGame.Rated && !GameManager.Instance.SlettersSaveGame.RateDislikeReasonSent &&
        (SlettersSaveGame.Plays > 0 &&
            SlettersSaveGame.Plays % GameConfiguration.Instance.RoundQuantityToShowRate == 0);
    }
    
    /// <summary>
    /// Matches only when the finished-level count equals the configured number exactly and
    /// notifications are off.
    /// </summary>
    public bool ShowNotificationPopup()
    {
        return SlettersSaveGame.FinishedLevels.Count.Equals(GameConfiguration.Instance.RoundQuantityToShowNotification) && !PushNotificationManager.Instance.IsEnable();
    }
    
     public void LoadLevel()
    {
        // Flattens every group list into one; GroupLevels is keyed by group Id, so a repeated Id
        // throws on Add.
        List<LevelGroup> groups = LevelsRegister.Instance.LevelGroups.SelectMany(item => item.Value).ToList();
        LockedLevelSelectionButtonsByGroup = new Dictionary<int, List<LevelSelectionButton>>();
        UnlockLevelsPanelByGroup = new Dictionary<int, RectTransform>();
        LevelGroupSelectionButtons = new LevelGroupSelectionButton[groups.Count];
        GroupLevels = new Dictionary<int, GameObject>();

        for (int i = 0; i < groups.Count; i++)
        {
            var group = groups[i];
            var groupObject = Instantiate(GameConfiguration.Instance.LevelGroupPrefab);
            var levelGroupSelectionButton = groupObject.GetComponent<LevelGroupSelectionButton>();
            LevelGroupSelectionButtons[i] = levelGroupSelectionButton;
            GroupLevels.Add(group.Id, groupObject); 
        }
    }

    /// <summary>
    /// Allowed when the stored count for this key is 0, or when at least the configured number of
    /// minutes has passed since its stored time.
    /// </summary>
    public bool CanShowRewardedVideo(string iap)
    {
        var canShow = false;
        var utcTime = TimeStampManager.Instance.UTCTime;
        if (utcTime.Subtract(SlettersSaveGame.RewardedVideoDaily[iap].Key).TotalMinutes >= GameConfiguration.Instance.TimeLimitForRewardedVideos ||
        SlettersSaveGame.RewardedVideoDaily[iap].Value.Equals(0))
        {
            canShow = true;
        }
        return canShow;
    }

    /// <summary>
    /// Builds one gift per configured quantity. With initial, the timestamps are null so the first
    /// gift is available at once; otherwise each gift is stamped with the current UTC time.
    /// </summary>
    public Queue<KeyValuePair<int, DateTime?>> SetupGifts(bool initial = false)
    {
        Queue<KeyValuePair<int, DateTime?>> gifts = new Queue<KeyValuePair<int, DateTime?>>();

        foreach (int quantity in GameConfiguration.Instance.DaysOfGift)
            gifts.Enqueue(new KeyValuePair<int, DateTime?>(quantity, initial ? null : (DateTime?)TimeStampManager.Instance.UTCTime));

        return gifts;
    }

    /// <summary>
    /// Only the front gift of the queue is checked: a null time means it is ready, otherwise the
    /// configured number of seconds must have passed.
    /// </summary>
    public bool HasGift()
    {
        if (GameManager.Instance.SlettersSaveGame.Gifts.Count.Equals(0))
            return false;

        var firstGift = GameManager.Instance.SlettersSaveGame.Gifts.Peek();
        var utcTime = TimeStampManager.Instance.UTCTime;
        return (firstGift.Value == null ? true : utcTime.Subtract((DateTime)firstGift.Value).TotalSeconds >= GameConfiguration.Instance.TimeLimitForDailyGifts);
    }

    #endregion

    /// <summary>
    /// Sums, over every finished level, its group's Score plus StarScore when that group is
    /// unlocked. Example: two finished levels in an unlocked group with Score 10 and StarScore 5
    /// give 30.
    /// </summary>
    public int MyWits()
    {
         return LevelsRegister.Instance.AllLevels().Where(lvl => SlettersSaveGame.FinishedLevels.Contains(lvl.Id)).Aggregate(0, (wit, lvl) => (SlettersSaveGame.UnlockedGroups.Contains(lvl.LevelGroup.Id) ? lvl.LevelGroup.Score + lvl.LevelGroup.StarScore : 0) + wit);
    }

    /// <summary>
    /// Re-applies the sound setting when the saved muted flag is set, and initialises push
    /// notifications if they are enabled.
    /// </summary>
    public void ReloadConfigReinstalledApp()
    {
        if (SlettersSaveGame.muted)
        {
            Observer.OnSetSoundsActived(this, true);
        }

         if (PushNotificationManager.Instance.IsEnable())
        {
            PushNotificationManager.Instance.Init();
        }

    }
}
