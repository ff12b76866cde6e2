/*
 * Represents one grid cell: a movable or fixed letter, an empty space or a block, with colours
 * taken from the current level group. Setup methods record the kind and grid position and disable
 * the button. Heavy, light, jumping and explosive pieces also subscribe there to every swap event:
 * heavy pieces slide into an empty cell below, light pieces slide up, and jumping and explosive
 * pieces count manual swaps down. SetNeighbours must run before the CanMove properties or the
 * slide handlers are used. An automatic slide clears GameManager.CanMove until its tween
 * completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;

public class Piece : ColorMonoBehaviour
{
    // Public
    public PieceType PieceType;
    /// <summary>
    /// Shows the countdown of jumping and explosive pieces; Defuse blanks it.
    /// </summary>
    public Text CounterText;
    /// <summary>
    /// Remaining manual swaps before the piece triggers. It starts at _maxCounter and is reset to
    /// it when it reaches zero.
    /// </summary>
    public int Counter;
    public string Letter;
    public int WordIndex;
    public bool IsFixedLetter;
    public bool IsEmptySpace;
    public bool IsBlock;
    public bool IsHeavy;
    public bool IsLight;
    public bool IsJumping;
    public bool IsExplosive;
    public bool IsSidescroller;
    /// <summary>
    /// Read by the heavy and light handlers to decide whether a blocked piece shows the moves
    /// popup; ShowMovesOffer clears it.
    /// </summary>
    public bool DraggedPiece;
    public int Row;
    public int Column;
    /// <summary>
    /// World position captured just before an automatic slide; the neighbour is moved here when the
    /// slide ends, so the two pieces trade places.
    /// </summary>
    public Vector2 StartPosition;
    public bool MovingHorizontally;
    public float MinHorizontal;
    public float MaxHorizontal;
    public float MinVertical;
    public float MaxVertical;

    // Private
    private Text _text;
    private Button _button;
    private Piece _upNeighbour;
    private Piece _downNeighbour;
    private Piece _leftNeighbour;
    private Piece _rightNeighbour;
    /// <summary>
    /// Target z rotation of the current shake step; its sign flips every step.
    /// </summary>
    private Vector3 _shakeRotation;
    private Tweener _shakeTweener;
    private int _maxCounter;
    /// <summary>
    /// Once set, the jumping and explosive handlers stop counting.
    /// </summary>
    private bool _defused;
    /// <summary>
    /// True while a slide tween runs; swap events arriving then are ignored, so two slides never
    /// overlap.
    /// </summary>
    private bool _isAutoMoving;
    /// <summary>
    /// Set when a slide starts and cleared when the piece ends up blocked, at which point the moves
    /// popup is shown once.
    /// </summary>
    private bool _isMoving;

    // Main
    protected void Awake()
    {
        _text = GetComponentInChildren<Text>();
        _button = GetComponent<Button>();

        // The same level group feeds Highlight and Unhighlight, which switch between inverted and
        // normal colours.
        SetupColors(LevelsRegister.Instance.CurrentLevelGroup);
    }

    // Events registration
    protected void OnEnable()
    {
        Observer.EnablingPieceButton += OnEnablingPieceButtonHandler;
        Observer.HighlightPiece += OnHighlightPiece;
        Observer.UnhighlightPiece += OnUnhighlightPiece;
    }
    protected void OnDisable()
    {
        Observer.EnablingPieceButton -= OnEnablingPieceButtonHandler;
        Observer.HighlightPiece -= OnHighlightPiece;
        Observer.UnhighlightPiece -= OnUnhighlightPiece;

        // The swap subscription is added by the setup methods rather than OnEnable, so only these
        // four kinds remove it here.
        if (IsHeavy || IsLight || IsJumping || IsExplosive)
        {
            Observer.SwapPiece -= OnSwapPieceHandler;
        }
    }

    // Event handlers
    private void OnEnablingPieceButtonHandler(object sender, Observer.EnablingPieceButtonEventArgs args)
    {
        SetButtonEnabling(args.EnableLetters, args.EnableBlocks);
    }
    private void OnSwapPieceHandler(object sender, Observer.SwapPieceEventArgs args)
    {
        SwapPiece(args.FirstPiece, args.SecondPiece, args.Automatic);
    }

    // Highlight events
    public void OnHighlightPiece(object sender, System.EventArgs args)
    {
        Highlight();
    }
    public void OnUnhighlightPiece(object sender, System.EventArgs args)
    {
        Unhighlight();
    }

    // Button click handler
    public void OnClick()
    {
        // The piece passes itself as both sender and selected piece; Observer listeners handle the
        // selection.
        Observer.OnSelectPiece(this, this);
    }

    // Setup
    public void SetupLetter(string letter, int row, int column)
    {
        // A space is displayed as "@" and other letters in upper case, while Letter keeps the
        // value exactly as given.
        _text.text = letter == " " ? "@" : letter.ToUpper();
        Letter = letter;
        InnerSetup(row, column, PieceType.Letter);
    }
    public void SetupFixedLetter(string letter, int row, int column)
    {
        _text.text = letter == " " ? "@" : letter.ToUpper();
        Letter = letter;
        IsFixedLetter = true;
        InnerSetup(row, column, PieceType.FixedLetter);
    }
    public void SetupEmptySpace(int row, int column)
    {
        // Empty spaces and blocks set no text; Letter is a single space.
        Letter = " ";
        IsEmptySpace = true;
        InnerSetup(row, column, PieceType.EmptySpace);
    }
    public void SetupBlock(int row, int column)
    {
        Letter = " ";
        IsBlock = true;
        InnerSetup(row, column, PieceType.Block);
    }
    public void SetupHeavy(string letter, int row, int column)
    {
        _text.text = letter == " " ? "@" : letter.ToUpper();
        Letter = letter;
        IsHeavy = true;
        // Subscribing here makes the piece react to every swap on the board, its own and other
        // pieces'.
        Observer.SwapPiece += OnSwapPieceHandler;
        InnerSetup(row, column, PieceType.Heavy);
    }
    public void SetupLight(string letter, int row, int column)
    {
        _text.text = letter == " " ? "@" : letter.ToUpper();
        Letter = letter;
        IsLight = true;
        Observer.SwapPiece += OnSwapPieceHandler;
        InnerSetup(row, column, PieceType.Light);
    }
    public void SetupJumping(string letter, int row, int column, int maxCounter)
    {
        _text.text = letter == " " ? "@" : letter.ToUpper();
        Letter = letter;
        IsJumping = true;
        // The counter starts full: with maxCounter 3 the piece shows "3".
        _maxCounter = maxCounter;
        Counter = _maxCounter;
        CounterText.text = Counter.ToString();
        Observer.SwapPiece += OnSwapPieceHandler;
        InnerSetup(row, column, PieceType.Jumping);
    }
    public void SetupExplosive(string letter, int row, int column, int maxCounter)
    {
        _text.text = letter == " " ? "@" : letter.ToUpper();
        Letter = letter;
        IsExplosive = true;
        _maxCounter = maxCounter;
        Counter = _maxCounter;
        CounterText.text = Counter.ToString();
        Observer.SwapPiece += OnSwapPieceHandler;
        InnerSetup(row, column, PieceType.Explosive);
    }
    public void SetupSidescroller(string letter, int row, int column)
    {
        _text.text = letter == " " ? "@" : letter.ToUpper();
        Letter = letter;
        IsSidescroller = true;
        InnerSetup(row, column, PieceType.Sidescroller);
    }
    /// <summary>
    /// Shared tail of every setup. The button starts disabled, so the piece cannot be clicked until
    /// an EnablingPieceButton event turns it on.
    /// </summary>
    private void InnerSetup(int row, int column, PieceType pieceType)
    {
        Row = row;
        Column = column;
        PieceType = pieceType;
        if (_button != null)
        {
            _button.enabled = false;
        }
    }
    /// <summary>
    /// A neighbour may be null at the edge of the grid; the move checks treat null as blocked.
    /// </summary>
    public void SetNeighbours(Piece upNeighbour, Piece downNeighbour, Piece leftNeighbour, Piece rightNeighbour)
    {
        _upNeighbour = upNeighbour;
        _downNeighbour = downNeighbour;
        _leftNeighbour = leftNeighbour;
        _rightNeighbour = rightNeighbour;
    }

    // Available movements
    public bool CanMove
    {
        get
        {
            // Fixed letters and blocks never move. Any other piece moves only while the global
            // flag allows it and at least one neighbour is an empty space.
            return
                GameManager.Instance.CanMove &&
                !IsFixedLetter &&
                !IsBlock &&
                (CanMoveUp || CanMoveDown || CanMoveLeft || CanMoveRight);
        }
    }
    public bool CanMoveUp
    {
        get
        {
            // Heavy pieces cannot be moved up and sidescrollers cannot move vertically.
            return
                (_upNeighbour != null) &&
                (_upNeighbour.IsEmptySpace) &&
                !IsHeavy &&
                !IsSidescroller;
        }
    }
    public bool CanMoveDown
    {
        get
        {
            // Light pieces cannot be moved down.
            return
                (_downNeighbour != null) &&
                (_downNeighbour.IsEmptySpace) &&
                !IsLight &&
                !IsSidescroller;
        }
    }
    public bool CanMoveLeft
    {
        get
        {
            // Sideways moves only need an empty neighbour, so heavy and light pieces can still
            // slide left or right.
            return
                (_leftNeighbour != null) &&
                (_leftNeighbour.IsEmptySpace);
        }
    }
    public bool CanMoveRight
    {
        get
        {
            return
                (_rightNeighbour != null) &&
                (_rightNeighbour.IsEmptySpace);
        }
    }

    // Shake animation
    public void StartShakeLetter()
    {
        GameConfiguration config = GameConfiguration.Instance;
        // The starting angle is the configured maximum or its negative at random.
        // ShakeStepComplete flips the sign before tweening, so the first swing goes to the other
        // side.
        _shakeRotation = new Vector3(0.0f, 0.0f, config.ShakePieceMaxAngle);
        if (Random.Range(0.0f, 1.0f) > 0.5f)
        {
            _shakeRotation *= -1.0f;
        }
        // Each step's OnComplete calls ShakeStepComplete again, so the piece rocks between the two
        // angles until StopShakeLetter kills the tweener.
        ShakeStepComplete();
    }
    public void ShakeStepComplete()
    {
        GameConfiguration config = GameConfiguration.Instance;
        _shakeRotation *= -1.0f;
        // The latest step is kept so StopShakeLetter can kill the running tween.
        _shakeTweener = transform.DORotate(_shakeRotation, config.ShakePieceAnimationDuration, RotateMode.Fast)
            .SetEase(config.ShakePieceAnimationEase)
            .OnComplete(ShakeStepComplete);
    }
    private void StopShakeLetter() {
        if (_shakeTweener != null)
        {
            // A killed tween does not fire OnComplete, so the loop ends; the piece then rotates
            // back to zero in half a step's duration.
            _shakeTweener.Kill();

            GameConfiguration config = GameConfiguration.Instance;
            transform.DORotate(Vector3.zero, config.ShakePieceAnimationDuration / 2.0f, RotateMode.Fast)
                .SetEase(config.ShakePieceAnimationEase);
        }
    }

    // Highlighting
    public void Highlight()
    {
        SetupInvertedColors(LevelsRegister.Instance.CurrentLevelGroup);
    }
    public void Unhighlight()
    {
        SetupColors(LevelsRegister.Instance.CurrentLevelGroup);
        // Any shake started with StartShakeLetter ends when the piece is unhighlighted.
        StopShakeLetter();
    }

    // Enabling button component
    public void SetButtonEnabling(bool enableLetters, bool enableBlocks)
    {
        // Empty spaces keep whatever button state they have.
        if (IsEmptySpace)
        {
            return;
        }

        if (IsBlock)
        {
            // Blocks follow enableBlocks; every other kind follows enableLetters.
            _button.enabled = enableBlocks;
        }
        else
        {
            _button.enabled = enableLetters;
        }
    }



    // Piece's behaviour when interchange letter
    private void SwapPiece(Piece firstPiece, Piece secondPiece, bool automatic)
    {
        // Heavy
        if (IsHeavy)
        {
            // Every subscribed piece receives every swap, including automatic ones raised by
            // slides, and reacts according to its own flags.
            HeavyPieceSwapHandler(firstPiece, secondPiece);
        }

        // Light
        if (IsLight)
        {
            LightPieceSwapHandler(firstPiece, secondPiece);
        }

        // Jumping
        if (IsJumping && !automatic)
        {
            // Automatic swaps from heavy or light slides do not count down jumping or explosive
            // pieces.
            JumpingPieceSwapHandler(firstPiece, secondPiece);
        }

        // Explosive
        if (IsExplosive && !automatic)
        {
            ExplosivePieceSwapHandler(firstPiece, secondPiece);
        }
    }

    // Automatic swap movement when the user pass piece through
    private void HeavyPieceSwapHandler(Piece firstPiece, Piece secondPiece)
    {
        if (_isAutoMoving)
        {
            return;
        }

        // With no empty cell below, the slide ends. If the piece had been sliding or was dragged,
        // _isMoving is reset and the moves popup is shown once.
        if (_downNeighbour == null || !_downNeighbour.IsEmptySpace)
        {
            if (_isMoving || DraggedPiece)
            {
                _isMoving = false;
                Observer.OnShowMovesPopup(this);
            }
            return;
        }

        // Moves are locked for the player, the start of an automatic swap is announced, and the
        // piece tweens onto the cell below.
        _isAutoMoving = true;
        _isMoving = true;
        StartPosition = transform.position;
        GameManager.Instance.CanMove = false;
        Observer.OnStartSwapPiece(this, this, true);
        transform.DOMove(_downNeighbour.transform.position, GameConfiguration.Instance.SlidePieceAnimationDuration)
            .SetEase(GameConfiguration.Instance.SlidePieceAnimationEase)
            .OnComplete(() => {
                _isAutoMoving = false;
                // _isAutoMoving is cleared before the swap event is raised, because that event
                // reaches this handler again; the fall then continues or stops depending on the
                // neighbours set at that moment.
                _downNeighbour.transform.position = StartPosition;
                Observer.OnSwapPiece(this, this, _downNeighbour, true);
                GameManager.Instance.CanMove = true;
            });
    }

    // Automatic swap movement when the user pass piece through
    private bool CheckHeavyAboveLightPiece()
    {
        // The scan runs from this row up to row 0, looking for a heavy piece with an empty cell
        // directly below. For example, with a light piece in row 3, a heavy piece in row 1 and an
        // empty row 2, it returns true. Because && short-circuits, row i + 1 is only read when row
        // i is heavy, and this light piece's own row never is.
        Piece[,] pieces = PiecesRegister.Instance.Pieces;

        for (int i = Row; i >= 0; i--)
        {
            if (pieces[i, Column].IsHeavy && pieces[i + 1, Column].IsEmptySpace)
            {
                return true;
            }
        }
        return false;
    }
    private void LightPieceSwapHandler(Piece firstPiece, Piece secondPiece)
    {
        if (_isAutoMoving)
        {
            return;
        }

        // A light piece stays put when nothing empty is above it, or when a heavy piece above
        // still has room to fall.
        if (
            _upNeighbour == null ||
            !_upNeighbour.IsEmptySpace || 
            CheckHeavyAboveLightPiece())
        {
            if (_isMoving || DraggedPiece)
            {
                _isMoving = false;
                Observer.OnShowMovesPopup(this);
            }
            return;
        }

        
        _isAutoMoving = true;
        _isMoving = true;
        StartPosition = transform.position;
        GameManager.Instance.CanMove = false;
        Observer.OnStartSwapPiece(this, this, true);
        transform.DOMove(_upNeighbour.transform.position, GameConfiguration.Instance.SlidePieceAnimationDuration)
            .SetEase(GameConfiguration.Instance.SlidePieceAnimationEase)
            .OnComplete(() => {
                _isAutoMoving = false;
                // The vacated empty cell takes the old position; as in the heavy case, the raised
                // swap event runs this handler again.
                _upNeighbour.transform.position = StartPosition;
                Observer.OnSwapPiece(this, this, _upNeighbour, true);
                GameManager.Instance.CanMove = true;
            });
    }

    // Jumping piece behaviour
    private void JumpingPieceSwapHandler(Piece firstPiece, Piece secondPiece)
    {
        if (_defused)
        {
            return;
        }

        Counter--;
        CounterText.text = Counter.ToString();
        // With maxCounter 2, the first manual swap shows 1. The second shows 0, resets to 2 and
        // switches this piece with another.
        if (Counter <= 0)
        {
            Counter = _maxCounter;
            CounterText.text = Counter.ToString();

            // The partner is never this piece, and never a block, empty space or fixed letter.
            Piece otherPiece = PiecesRegister.Instance.GetRandomNonLockedPieceOtherThan(this);
            Observer.OnSwitchPieces(this, this, otherPiece);
        }
    }

    // Explosive piece behaviour
    private void ExplosivePieceSwapHandler(Piece firstPiece, Piece secondPiece)
    {
        if (_defused)
        {
            return;
        }

        Counter--;
        CounterText.text = Counter.ToString();
        // On reaching zero the explosive piece only restores its counter.
        if (Counter <= 0)
        {
            Counter = _maxCounter;
            CounterText.text = Counter.ToString();
        }
    }



    // Defusing Bomb
    public void Defuse()
    {
        // Only jumping and explosive pieces can be defused; other kinds ignore this call.
        if (!IsJumping && !IsExplosive)
        {
            return;
        }

        _defused = true;
        // Only the displayed counter is cleared; Counter keeps its value.
        CounterText.text = string.Empty;
    }

    // String
    public override string ToString()
    {
        // Adds the grid position and kind to the default description.
        return string.Format("{0}, Row: {1}, Column: {2}. PieceType: {3}", base.ToString(), Row, Column, PieceType);
    }

    // Moves popup showing
    public void ShowMovesOffer()
    {
        // Heavy pieces, light pieces and empty spaces get no popup from this method; heavy and
        // light pieces show it themselves when a slide ends blocked.
        if (IsHeavy || IsLight || IsEmptySpace)
        {
            return;
        }

        DraggedPiece = false;
        Observer.OnShowMovesPopup(this);
    }
}
