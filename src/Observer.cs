/*
 * Works as a static publish-subscribe hub. Each notification is a static event paired with a
 * static raise method. The raise method returns at once when no handler is attached; otherwise it
 * wraps its parameters in a nested EventArgs subclass and invokes every handler synchronously, in
 * subscription order. Senders and listeners never reference each other and share only these static
 * delegate fields. Those fields belong to the type, not to any Observer component, so a
 * subscription lasts across scenes and component lifetimes until the listener removes it. A
 * listener must subscribe before the matching raise call, because nothing is queued or replayed
 * for late subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Derives from MonoBehaviour, yet every member shown is static, so callers write Observer.OnX(...)
/// and Observer.X += handler without finding or holding a component instance.
/// </summary>
public class Observer : MonoBehaviour
{
    /* ARGUMENTS DEFINITION */
    public class PieceCreatedEventArgs : EventArgs
    {
        public readonly Piece Piece;

        public PieceCreatedEventArgs(Piece piece)
        {
            Piece = piece;
        }
    }

    /// <summary>
    /// Automatic is passed through unchanged from OnSwapPiece; this class gives the flag no
    /// meaning, so its interpretation lives entirely in the handlers.
    /// </summary>
    public class SwapPieceEventArgs : EventArgs
    {
        public readonly Piece FirstPiece;
        public readonly Piece SecondPiece;
        public readonly bool Automatic;

        public SwapPieceEventArgs(Piece firstPiece, Piece secondPiece, bool automatic)
        {
            FirstPiece = firstPiece;
            SecondPiece = secondPiece;
            Automatic = automatic;
        }
    }

    public class StartSwapPieceEventArgs : EventArgs
    {
        public readonly Piece FirstPiece;
        public readonly Piece SecondPiece;
        public readonly bool Automatic;

        /// <summary>
        /// Takes one piece and the flag, matching the values OnStartSwapPiece accepts.
        /// </summary>
        public StartSwapPieceEventArgs(Piece firstPiece, bool automatic)
        {
            FirstPiece = firstPiece;
            Automatic = automatic;
        }
    }

    public class SelectPieceEventArgs : EventArgs
    {
        public readonly Piece Piece;

        public SelectPieceEventArgs(Piece piece)
        {
            Piece = piece;
        }
    }

    /// <summary>
    /// Carries no data, but OnUpdateHintButton still allocates a fresh instance on every raise,
    /// unlike the parameterless events below that reuse EventArgs.Empty.
    /// </summary>
    public class UpdateHintButtonEventArgs : EventArgs
    {

    }

    public class UpdateSwapButtonEventArgs : EventArgs
    {

    }

    public class HintButtonEventArgs : EventArgs
    {

    }
    
    /// <summary>
    /// Bundles three move counters that are copied as given, with no range check and no check of
    /// how they relate, so handlers must not assume MovesTotal is at most MovesMax or any similar
    /// rule.
    /// </summary>
    public class UpdatePersistedLevelMovesEventArgs : EventArgs
    {
        public readonly int MovesMax;
        public readonly int MovesTotal;
        public readonly int MovesPaid;

        public UpdatePersistedLevelMovesEventArgs(int movesMax, int movesTotal, int movesPaid)
        {
            MovesMax = movesMax;
            MovesTotal = movesTotal;
            MovesPaid = movesPaid;
        }
    }

    public class IncreaseMovesPaidEventArgs : EventArgs
    {
        public readonly int MovesPaid;

        public IncreaseMovesPaidEventArgs(int movesPaid)
        {
            MovesPaid = movesPaid;
        }
    }

    /// <summary>
    /// Rows and Columns are public mutable fields, not readonly, so a handler that changes them
    /// alters what every later handler in the same raise sees.
    /// </summary>
    public class SetupGridLayoutEventArgs : EventArgs
    {
        public int Rows;
        public int Columns;
        public SetupGridLayoutEventArgs(int rows, int columns)
        {
            Rows = rows;
            Columns = columns;
        }
    }

    /// <summary>
    /// Letter is a string, not a char, and Row and Column are stored without any bounds check
    /// against the grid size sent through SetupGridLayout.
    /// </summary>
    public class CreateLetterEventArgs : EventArgs
    {
        public readonly string Letter;
        public readonly int Row;
        public readonly int Column;

        public CreateLetterEventArgs(string letter, int row, int column)
        {
            Letter = letter;
            Row = row;
            Column = column;
        }
    }

    /// <summary>
    /// Has the same fields as CreateLetterEventArgs but is a distinct type, so CreateFixedLetter
    /// handlers have a different signature from CreateLetter handlers.
    /// </summary>
    public class CreateFixedLetterEventArgs : EventArgs
    {
        public readonly string Letter;
        public readonly int Row;
        public readonly int Column;

        public CreateFixedLetterEventArgs(string letter, int row, int column)
        {
            Letter = letter;
            Row = row;
            Column = column;
        }
    }

    /// <summary>
    /// Same letter-and-cell shape as the other creation arguments, kept as its own type for the
    /// CreateHeavy event.
    /// </summary>
    public class CreateHeavyEventArgs : EventArgs
    {
        public readonly string Letter;
        public readonly int Row;
        public readonly int Column;

        public CreateHeavyEventArgs(string letter, int row, int column)
        {
            Letter = letter;
            Row = row;
            Column = column;
        }
    }

    /// <summary>
    /// Same letter-and-cell shape, kept as its own type for the CreateLight event.
    /// </summary>
    public class CreateLightEventArgs : EventArgs
    {
        public readonly string Letter;
        public readonly int Row;
        public readonly int Column;

        public CreateLightEventArgs(string letter, int row, int column)
        {
            Letter = letter;
            Row = row;
            Column = column;
        }
    }

    /// <summary>
    /// Same letter-and-cell shape, kept as its own type for the CreateSidescroller event.
    /// </summary>
    public class CreateSidescrollerEventArgs : EventArgs
    {
        public readonly string Letter;
        public readonly int Row;
        public readonly int Column;
        
        public CreateSidescrollerEventArgs(string letter, int row, int column)
        {
            Letter = letter;
            Row = row;
            Column = column;
        }
    }
    
    /// <summary>
    /// Adds MaxCounter to the letter-and-cell shape; it is passed through as given, so zero or
    /// negative values reach handlers unchanged.
    /// </summary>
    public class CreateJumpingEventArgs : EventArgs
    {
        public readonly string Letter;
        public readonly int Row;
        public readonly int Column;
        public readonly int MaxCounter;

        public CreateJumpingEventArgs(string letter, int row, int column, int maxCounter)
        {
            Letter = letter;
            Row = row;
            Column = column;
            MaxCounter = maxCounter;
        }
    }

    /// <summary>
    /// Cell-only arguments with mutable public fields; there is no letter because only a position
    /// is announced.
    /// </summary>
    public class CreateEmptySpaceEventArgs : EventArgs
    {
        public int Row;
        public int Column;

        public CreateEmptySpaceEventArgs(int row, int column)
            {
            Row = row;
            Column = column;
        }
    }

    /// <summary>
    /// Same cell-only shape as CreateEmptySpaceEventArgs, with mutable fields and no bounds check.
    /// </summary>
    public class CreateBlockEventArgs : EventArgs
    {
        public int Row;
        public int Column;

        public CreateBlockEventArgs(int row, int column)
       {
           Row = row;
           Column = column;
       }
    }

    /// <summary>
    /// Delta is a Vector2 struct, so handlers get their own copy of the value captured when the
    /// drag began.
    /// </summary>
    public class BeginDragPieceEventArgs : EventArgs
    {
        public readonly Piece Piece;
        public readonly Vector2 Delta;

        public BeginDragPieceEventArgs(Piece piece, Vector2 delta)
        {
            Piece = piece;
            Delta = delta;
        }
    }

    /// <summary>
    /// OnDragPiece builds one of these per call, so each drag update is a separate object; a
    /// handler that keeps one holds only that call's finger position.
    /// </summary>
    public class DragPieceEventArgs : EventArgs
    {
        public readonly Piece Piece;
        public readonly Vector2 FingerPosition;

        public DragPieceEventArgs(Piece piece, Vector2 fingerPosition)
        {
            Piece = piece;
            FingerPosition = fingerPosition;
        }
    }

    /// <summary>
    /// Ends the drag sequence for the given piece; it carries no position, so handlers that need
    /// the last position must keep it from DragPiece.
    /// </summary>
    public class EndDragPieceEventArgs : EventArgs
    {
        public readonly Piece Piece;

        public EndDragPieceEventArgs(Piece piece)
        {
            Piece = piece;
        }
    }

    /// <summary>
    /// Names both pieces of a switch; the field order follows the arguments to OnSwitchPieces.
    /// </summary>
    public class SwitchPiecesEventArgs : EventArgs
    {
        public readonly Piece FirstPiece;
        public readonly Piece SecondPiece;

        public SwitchPiecesEventArgs(Piece firstPiece, Piece secondPiece)
        {
            FirstPiece = firstPiece;
            SecondPiece = secondPiece;
        }
    }

    /// <summary>
    /// The two flags are independent, so any of the four combinations, including both false, can
    /// reach handlers.
    /// </summary>
    public class EnablingPieceButtonEventArgs : EventArgs
    {
        public readonly bool EnableLetters;
        public readonly bool EnableBlocks;

        public EnablingPieceButtonEventArgs(bool enableLetters, bool enableBlocks)
        {
            EnableLetters = enableLetters;
            EnableBlocks = enableBlocks;
        }
    }

    /// <summary>
    /// Passes the Level reference through; this class does no check on it.
    /// </summary>
    public class FinishLevelEventArgs : EventArgs
    {
        public readonly Level Level;

        public FinishLevelEventArgs(Level level)
        {
            Level = level;
        }
    }

    /// <summary>
    /// Identifies which popup to close; handlers decide what to do when the reference is null.
    /// </summary>
    public class ClosePopupEventArgs : EventArgs
    {
        public readonly Popup Popup;

        public ClosePopupEventArgs(Popup popup)
        {
            Popup = popup;
        }
    }

    /// <summary>
    /// The tween settings use DOTween's Ease and pass through unchanged. Callback defaults to null
    /// in OnShowFadePanel, so handlers must check it before invoking.
    /// </summary>
    public class ShowFadePanelEventArgs : EventArgs
    {
        public readonly float Alpha;
        public readonly float Duration;
        public readonly Ease Ease;
        public readonly bool BringToFront;
        public readonly UnityAction Callback;

        public ShowFadePanelEventArgs(float alpha, float duration, Ease ease, bool bringToFront, UnityAction callback)
        {
            Alpha = alpha;
            Duration = duration;
            Ease = ease;
            BringToFront = bringToFront;
            Callback = callback;
        }
    }
    
    /// <summary>
    /// Has no Alpha, unlike ShowFadePanelEventArgs, so the alpha the panel hides to is decided by
    /// the handler.
    /// </summary>
    public class HideFadePanelEventArgs : EventArgs
    {
        public readonly float Duration;
        public readonly Ease Ease;
        public readonly bool BringToFront;
        public readonly UnityAction Callback;

        public HideFadePanelEventArgs(float duration, Ease ease, bool bringToFront, UnityAction callback)
        {
            Duration = duration;
            Ease = ease;
            BringToFront = bringToFront;
            Callback = callback;
        }
    }
    
    /// <summary>
    /// Carries the button reference only; any new position is computed by the handler.
    /// </summary>
    public class RepositionLevelGroupSelectionButtonEventArgs : EventArgs
    {
        public readonly LevelGroupSelectionButton Button;

        public RepositionLevelGroupSelectionButtonEventArgs(LevelGroupSelectionButton button)
        {
            Button = button;
        }
    }

    /// <summary>
    /// Carries the button to focus; only the reference is shared, not a copy of the button.
    /// </summary>
    public class FocusLevelGroupButtonEventArgs : EventArgs
    {
        public readonly LevelGroupSelectionButton Button;

        public FocusLevelGroupButtonEventArgs(LevelGroupSelectionButton button)
        {
            Button = button;
        }
    }

    /// <summary>
    /// Position is a Vector3 struct, so each handler receives the value as it was at raise time.
    /// </summary>
    public class ShowInitialWordsPanelEventArgs : EventArgs
    {
        public readonly Vector3 Position;

        public ShowInitialWordsPanelEventArgs(Vector3 position)
        {
            Position = position;
        }
    }
    
    /// <summary>
    /// PanelToAttach defaults to null in OnLoadSceneAttachment, so handlers must cope with a
    /// missing panel; SlideInFromBelow defaults to false.
    /// </summary>
    public class LoadSceneAttachmentEventArgs : EventArgs
    {
        public readonly RectTransform PanelToAttach;
        public readonly bool SlideInFromBelow;

        public LoadSceneAttachmentEventArgs(RectTransform panelToAttach, bool slideInFromBelow)
        {
            PanelToAttach = panelToAttach;
            SlideInFromBelow = slideInFromBelow;
        }
    }

    /// <summary>
    /// With OnBackgroundGoToDiagonal's defaults (false, 0, 0, Ease.Linear, null), a call with only
    /// a sender requests an unanimated move with no callback.
    /// </summary>
    public sealed class BackgroundGoToDiagonalEventArgs : EventArgs
    {
        public readonly bool Animate;
        public readonly float Delay;
        public readonly float Duration;
        public readonly Ease Ease;
        public readonly UnityAction Callback;

        public BackgroundGoToDiagonalEventArgs(bool animate, float delay, float duration, Ease ease, UnityAction callback)
        {
            Animate = animate;
            Delay = delay;
            Duration = duration;
            Ease = ease;
            Callback = callback;
        }
    }

    /// <summary>
    /// Percentage is the only required value and has no range check, so a value such as 1.5 reaches
    /// handlers as is.
    /// </summary>
    public sealed class BackgroundGoToCoordinateEventArgs : EventArgs
    {
        public readonly float Percentage;
        public readonly bool Animate;
        public readonly float Delay;
        public readonly float Duration;
        public readonly Ease Ease;
        public readonly UnityAction Callback;

        public BackgroundGoToCoordinateEventArgs(float percentage, bool animate, float delay, float duration, Ease ease, UnityAction callback)
        {
            Percentage = percentage;
            Animate = animate;
            Delay = delay;
            Duration = duration;
            Ease = ease;
            Callback = callback;
        }
    }

    /// <summary>
    /// Same tween fields as BackgroundGoToDiagonalEventArgs, kept as a separate type for the
    /// vertical target.
    /// </summary>
    public sealed class BackgroundGoToVerticalEventArgs : EventArgs
    {
        public readonly bool Animate;
        public readonly float Delay;
        public readonly float Duration;
        public readonly Ease Ease;
        public readonly UnityAction Callback;

        public BackgroundGoToVerticalEventArgs(bool animate, float delay, float duration, Ease ease, UnityAction callback)
        {
            Animate = animate;
            Delay = delay;
            Duration = duration;
            Ease = ease;
            Callback = callback;
        }
    }

    /// <summary>
    /// ShowLogo defaults to true and Logo to null in OnLoadHomeScene, so handlers can receive
    /// ShowLogo true with no logo transform.
    /// </summary>
    public sealed class LoadHomeSceneEventArgs : EventArgs
    {

        public readonly bool ShowLogo;

        public readonly RectTransform Logo;

        public LoadHomeSceneEventArgs(bool showLogo, RectTransform logo)
        {
            ShowLogo = showLogo;
            Logo = logo;
        }
    }

    /// <summary>
    /// Holds a scene name string that is passed through without checking that such a scene exists.
    /// </summary>
    public sealed class SetSceneToGoBackEventArgs : EventArgs
    {
        public readonly string SceneToGoBack;


        public SetSceneToGoBackEventArgs(string sceneToGoBack)
        {
            SceneToGoBack = sceneToGoBack;
        }
    }
    public sealed class SetSoundsActivedEventArgs : EventArgs
    {
        public readonly bool PlayMusic;

        public SetSoundsActivedEventArgs(bool playMusic)
        {
            PlayMusic = playMusic;
        }
    }
    /// <summary>
    /// The field is named audio, the same as the constructor parameter, which is why the assignment
    /// needs this.
    /// </summary>
    public sealed class SetRandomSoundToPlayEventArgs : EventArgs
    {
        public readonly AudioClip audio;

        public SetRandomSoundToPlayEventArgs(AudioClip audio)
        {
            this.audio = audio;
        }
    }
    /// <summary>
    /// Texture2D is a reference type, so every handler receives the same texture object that the
    /// sender passed.
    /// </summary>
    public sealed class GetScreenshotEventArgs : EventArgs
    {
        public readonly Texture2D Screenshot;

        public GetScreenshotEventArgs(Texture2D screenshot)
        {
            Screenshot = screenshot;
        }
    }

    /// <summary>
    /// An empty argument type whose only role is to give TakeScreenshot its own handler signature.
    /// </summary>
    public sealed class TakeScreenshotEventArgs : EventArgs
    {
        public TakeScreenshotEventArgs()
        {
        }
    }

    /// <summary>
    /// The lower-case fields message and author share their constructor parameter names, hence
    /// this. in the assignments.
    /// </summary>
    public sealed class SetScreenshotMessageEventArgs : EventArgs
    {
        public readonly string message;
        public readonly string author;

        public SetScreenshotMessageEventArgs(string message, string author)
        {
            this.message = message;
            this.author = author;
        }
    }

    /// <summary>
    /// Stores the caller's list reference, so changes the caller makes to that list later are
    /// visible to any handler that kept it.
    /// </summary>
    public sealed class PreLoadLevelEventArgs : EventArgs
    {
        public readonly IList<GameObject> LevelGroups;

        public PreLoadLevelEventArgs(IList<GameObject> levelGroups)
        {
            LevelGroups = levelGroups;
        }
    }

    /// <summary>
    /// Plain EventHandler; the raise method passes EventArgs.Empty and allocates no arguments.
    /// </summary>
    public static event EventHandler GameplaySceneLoaded;
    public static void OnGameplaySceneLoaded(object sender)
    {
        // A field-like event is null until the first += and becomes null again after the last -=,
        // so this early return makes a raise with no listeners a no-op.
        if (GameplaySceneLoaded == null) return;
        // If a handler throws, the exception reaches the caller of OnGameplaySceneLoaded and
        // handlers later in the invocation list do not run.
        GameplaySceneLoaded(sender, EventArgs.Empty);
    }

    public static event EventHandler<PieceCreatedEventArgs> PieceCreated;
    /// <summary>
    /// The arguments object is created only after the subscriber check, so raising with no
    /// listeners allocates nothing.
    /// </summary>
    public static void OnPieceCreated(object sender, Piece piece)
    {
        if (PieceCreated == null) return;
        PieceCreated(sender, new PieceCreatedEventArgs(piece));
    }

    public static event EventHandler<SwapPieceEventArgs> SwapPiece;
    /// <summary>
    /// Argument order is firstPiece, secondPiece, automatic, and the constructor copies them in
    /// that order.
    /// </summary>
    public static void OnSwapPiece(object sender, Piece firstPiece, Piece secondPiece, bool automatic)
    {
        if (SwapPiece == null) return;
        SwapPiece(sender, new SwapPieceEventArgs(firstPiece, secondPiece, automatic));
    }

    public static event EventHandler<StartSwapPieceEventArgs> StartSwapPiece;
    /// <summary>
    /// Only the first piece and the flag are forwarded to the arguments.
    /// </summary>
    public static void OnStartSwapPiece(object sender, Piece firstPiece, bool automatic)
    {
        if (StartSwapPiece == null) return;
        StartSwapPiece(sender, new StartSwapPieceEventArgs(firstPiece, automatic));
    }

    public static event EventHandler<SelectPieceEventArgs> SelectPiece;

    public static void OnSelectPiece(object sender, Piece piece)
    {
        if (SelectPiece == null) return;
        SelectPiece(sender, new SelectPieceEventArgs(piece));
    }

    public static event EventHandler<UpdateHintButtonEventArgs> UpdateHintButton;

    /// <summary>
    /// Handlers get a new empty arguments object, not EventArgs.Empty.
    /// </summary>
    public static void OnUpdateHintButton(object sender)
    {
        if (UpdateHintButton == null) return;
        UpdateHintButton(sender, new UpdateHintButtonEventArgs());
    }

    public static event EventHandler<UpdateSwapButtonEventArgs> UpdateSwapButton;

    public static void OnUpdateSwapButton(object sender)
    {
        if (UpdateSwapButton == null) return;
        UpdateSwapButton(sender, new UpdateSwapButtonEventArgs());
    }

    public static event EventHandler<HintButtonEventArgs> HintButton;

    public static void OnHintButton(object sender)
    {
        if (HintButton == null) return;
        HintButton(sender, new HintButtonEventArgs());
    }
    
    public static event EventHandler<UpdatePersistedLevelMovesEventArgs> UpdatePersistedLevelMoves;
    /// <summary>
    /// For example, OnUpdatePersistedLevelMoves(this, 20, 12, 3) gives handlers MovesMax 20,
    /// MovesTotal 12 and MovesPaid 3; swapping positional arguments silently swaps the counters.
    /// </summary>
    public static void OnUpdatePersistedLevelMoves(object sender, int movesMax, int movesTotal, int movesPaid)
    {
        if (UpdatePersistedLevelMoves == null) return;
        UpdatePersistedLevelMoves(sender, new UpdatePersistedLevelMovesEventArgs(movesMax, movesTotal, movesPaid));
    }

    public static event EventHandler<IncreaseMovesPaidEventArgs> IncreaseMovesPaid;
    /// <summary>
    /// Delivers movesPaid as given; whether handlers treat it as an increment or as a new total is
    /// decided by them, not here.
    /// </summary>
    public static void OnIncreaseMovesPaid(object sender, int movesPaid)
    {
        if (IncreaseMovesPaid == null) return;
        IncreaseMovesPaid(sender, new IncreaseMovesPaidEventArgs(movesPaid));
    }
    
    public static event EventHandler ShowMovesPopup;

    /// <summary>
    /// Carries no data; handlers read anything they need from their own state.
    /// </summary>
    public static void OnShowMovesPopup(object sender)
    {
        if (ShowMovesPopup == null) return;
        ShowMovesPopup(sender, EventArgs.Empty);
    }

    public static event EventHandler<SetupGridLayoutEventArgs> SetupGridLayout;

    /// <summary>
    /// Rows come before columns, so OnSetupGridLayout(this, 5, 7) yields Rows 5 and Columns 7.
    /// </summary>
    public static void OnSetupGridLayout(object sender, int rows, int columns)
    {
        if (SetupGridLayout == null) return;
        SetupGridLayout(sender, new SetupGridLayoutEventArgs(rows, columns));
    }

    public static event EventHandler<CreateLetterEventArgs> CreateLetter;

    /// <summary>
    /// Parameters go in letter, row, column order; passing column first would place the piece
    /// transposed.
    /// </summary>
    public static void OnCreateLetter(object sender, string letter, int row, int column)
    {
        if (CreateLetter == null) return;
        CreateLetter(sender, new CreateLetterEventArgs(letter, row, column));
    }

    public static event EventHandler<CreateFixedLetterEventArgs> CreateFixedLetter;

    public static void OnCreateFixedLetter(object sender, string letter, int row, int column)
    {
        if (CreateFixedLetter == null) return;
        CreateFixedLetter(sender, new CreateFixedLetterEventArgs(letter, row, column));
    }

    public static event EventHandler<CreateHeavyEventArgs> CreateHeavy;

    public static void OnCreateHeavy(object sender, string letter, int row, int column)
    {
        if (CreateHeavy == null) return;
        CreateHeavy(sender, new CreateHeavyEventArgs(letter, row, column));
    }

    public static event EventHandler<CreateLightEventArgs> CreateLight;

    public static void OnCreateLight(object sender, string letter, int row, int column)
    {
        if (CreateLight == null) return;
        CreateLight(sender, new CreateLightEventArgs(letter, row, column));
    }

    public static event EventHandler<CreateSidescrollerEventArgs> CreateSidescroller;
    public static void OnCreateSidescroller(object sender, string letter, int row, int column)
    {
        if (CreateSidescroller == null) return;
        CreateSidescroller(sender, new CreateSidescrollerEventArgs(letter, row, column));
    }
    
    public static event EventHandler<CreateJumpingEventArgs> CreateJumping;
    /// <summary>
    /// maxCounter is the fourth parameter and is forwarded unchanged.
    /// </summary>
    public static void OnCreateJumping(object sender, string letter, int row, int column, int maxCounter)
    {
        if (CreateJumping == null) return;
        CreateJumping(sender, new CreateJumpingEventArgs(letter, row, column, maxCounter));
    }

    public static event EventHandler<CreateEmptySpaceEventArgs> CreateEmptySpace;

    /// <summary>
    /// Only the cell position is sent.
    /// </summary>
    public static void OnCreateEmptySpace(object sender, int row, int column)
    {
        if (CreateEmptySpace == null) return;
        CreateEmptySpace(sender, new CreateEmptySpaceEventArgs(row, column));
    }

    public static event EventHandler<CreateBlockEventArgs> CreateBlock;

    public static void OnCreateBlock(object sender, int row, int column)
    {
        if (CreateBlock == null) return;
        CreateBlock(sender, new CreateBlockEventArgs(row, column));
    }

    public static event EventHandler<BeginDragPieceEventArgs> BeginDragPiece;

    /// <summary>
    /// The drag sequence is begin, then any number of drag calls, then end; this hub does not
    /// enforce that order.
    /// </summary>
    public static void OnBeginDragPiece(object sender, Piece piece, Vector2 delta)
    {
        if (BeginDragPiece == null) return;
        BeginDragPiece(sender, new BeginDragPieceEventArgs(piece, delta));
    }

    public static event EventHandler<DragPieceEventArgs> DragPiece;

    /// <summary>
    /// Raised once per drag update, with a new arguments object each time.
    /// </summary>
    public static void OnDragPiece(object sender, Piece piece, Vector2 fingerPosition)
    {
        if (DragPiece == null) return;
        DragPiece(sender, new DragPieceEventArgs(piece, fingerPosition));
    }

    public static event EventHandler<EndDragPieceEventArgs> EndDragPiece;

    /// <summary>
    /// Handlers of the end event receive only the piece, not a final position.
    /// </summary>
    public static void OnEndDragPiece(object sender, Piece piece)
    {
        if (EndDragPiece == null) return;
        EndDragPiece(sender, new EndDragPieceEventArgs(piece));
    }

    /// <summary>
    /// The start, end and cancel switch events carry no data, so listeners that need the pieces
    /// must use SwitchPieces or their own state.
    /// </summary>
    public static event EventHandler StartSwitchPieces;

    public static void OnStartSwitchPieces(object sender)
    {
        if (StartSwitchPieces == null) return;
        StartSwitchPieces(sender, EventArgs.Empty);
    }

    public static event EventHandler EndSwitchPieces;

    public static void OnEndSwitchPieces(object sender)
    {
        if (EndSwitchPieces == null) return;
        EndSwitchPieces(sender, EventArgs.Empty);
    }

    public static event EventHandler CancelSwitchPieces;

    public static void OnCancelSwitchPieces(object sender)
    {
        if (CancelSwitchPieces == null) return;
        CancelSwitchPieces(sender, EventArgs.Empty);
    }

    public static event EventHandler<SwitchPiecesEventArgs> SwitchPieces;

    /// <summary>
    /// Forwards both pieces in the order given.
    /// </summary>
    public static void OnSwitchPieces(object sender, Piece firstPiece, Piece secondPiece)
    {
        if (SwitchPieces == null) return;
        SwitchPieces(sender, new SwitchPiecesEventArgs(firstPiece, secondPiece));
    }

    public static event EventHandler<EnablingPieceButtonEventArgs> EnablingPieceButton;

    /// <summary>
    /// enableLetters and enableBlocks are forwarded as two independent flags.
    /// </summary>
    public static void OnEnablingPieceButton(object sender, bool enableLetters, bool enableBlocks)
    {
        if (EnablingPieceButton == null) return;
        EnablingPieceButton(sender, new EnablingPieceButtonEventArgs(enableLetters, enableBlocks));
    }

    public static event EventHandler<FinishLevelEventArgs> FinishLevel;
    /// <summary>
    /// Forwards the finished Level reference to all handlers.
    /// </summary>
    public static void OnFinishLevel(object sender, Level level)
    {
        if (FinishLevel == null) return;
        FinishLevel(sender, new FinishLevelEventArgs(level));
    }

    public static event EventHandler ExitLevel;
    /// <summary>
    /// Uses EventArgs.Empty; sender is whatever object the caller passes.
    /// </summary>
    public static void OnExitLevel(object sender)
    {
        if (ExitLevel == null) return;
        ExitLevel(sender, EventArgs.Empty);
    }

    public static event EventHandler RestartLevel;
    /// <summary>
    /// Carries no data; like every raise here, handlers run before this method returns.
    /// </summary>
    public static void OnRestartLevel(object sender)
    {
        if (RestartLevel == null) return;
        RestartLevel(sender, EventArgs.Empty);
    }

    public static event EventHandler<ClosePopupEventArgs> ClosePopup;
    /// <summary>
    /// Passes the popup reference, which may be null if the caller gives null.
    /// </summary>
    public static void OnClosePopup(object sender, Popup popup)
    {
        if (ClosePopup == null) return;
        ClosePopup(sender, new ClosePopupEventArgs(popup));
    }

    public static event EventHandler<ShowFadePanelEventArgs> ShowFadePanel;
    /// <summary>
    /// With the defaults, OnShowFadePanel(this, 1f, 0.5f, Ease.Linear) sends BringToFront true and
    /// a null Callback.
    /// </summary>
    public static void OnShowFadePanel(object sender, float alpha, float duration, Ease ease, bool bringToFront = true, UnityAction callback = null)
    {
        if (ShowFadePanel == null) return;
        ShowFadePanel(sender, new ShowFadePanelEventArgs(alpha, duration, ease, bringToFront, callback));
    }

    public static event EventHandler<HideFadePanelEventArgs> HideFadePanel;
    /// <summary>
    /// Same defaults as OnShowFadePanel, but there is no alpha parameter.
    /// </summary>
    public static void OnHideFadePanel(object sender, float duration, Ease ease, bool bringToFront = true, UnityAction callback = null)
    {
        if (HideFadePanel == null) return;
        HideFadePanel(sender, new HideFadePanelEventArgs(duration, ease, bringToFront, callback));
    }

    /// <summary>
    /// A separate notification from the Callback in ShowFadePanelEventArgs; listeners can use
    /// either one, and this hub does not link them.
    /// </summary>
    public static event EventHandler FadePanelInComplete;
    public static void OnFadePanelInComplete(object sender)
    {
        if (FadePanelInComplete == null) return;
        FadePanelInComplete(sender, EventArgs.Empty);
    }

    /// <summary>
    /// Raised on its own by whatever code calls it; nothing here ties it to HideFadePanel.
    /// </summary>
    public static event EventHandler FadePanelOutComplete;
    public static void OnFadePanelOutComplete(object sender)
    {
        if (FadePanelOutComplete == null) return;
        FadePanelOutComplete(sender, EventArgs.Empty);
    }

    public static event EventHandler<RepositionLevelGroupSelectionButtonEventArgs> RepositionLevelGroupSelectionButton;
    public static void OnRepositionLevelGroupSelectionButton(object sender, LevelGroupSelectionButton button)
    {
        if (RepositionLevelGroupSelectionButton == null) return;
        RepositionLevelGroupSelectionButton(sender, new RepositionLevelGroupSelectionButtonEventArgs(button));
    }

    public static event EventHandler<FocusLevelGroupButtonEventArgs> FocusLevelGroupButton;
    public static void OnFocusLevelGroupButton(object sender, LevelGroupSelectionButton button)
    {
        if (FocusLevelGroupButton == null) return;
        FocusLevelGroupButton(sender, new FocusLevelGroupButtonEventArgs(button));
    }

    public static event EventHandler<ShowInitialWordsPanelEventArgs> ShowInitialWordsPanel;
    public static void OnShowInitialWordsPanel(object sender, Vector3 position)
    {
        if (ShowInitialWordsPanel == null) return;
        ShowInitialWordsPanel(sender, new ShowInitialWordsPanelEventArgs(position));
    }
    
    public static event EventHandler<LoadSceneAttachmentEventArgs> LoadSceneAttachment;
    /// <summary>
    /// Both parameters are optional, so OnLoadSceneAttachment(this) sends a null panel and
    /// SlideInFromBelow false.
    /// </summary>
    public static void OnLoadSceneAttachment(object sender, RectTransform panelToAttach = null, bool slideInFromBelow = false)
    {
        if (LoadSceneAttachment == null) return;
        LoadSceneAttachment(sender, new LoadSceneAttachmentEventArgs(panelToAttach, slideInFromBelow));
    }

    public static event EventHandler<BackgroundGoToDiagonalEventArgs> BackgroundGoToDiagonal;
    /// <summary>
    /// All tween parameters are optional and default to an unanimated move with no delay, zero
    /// duration, Linear ease and no callback.
    /// </summary>
    public static void OnBackgroundGoToDiagonal(object sender, bool animate = false, float delay = 0f, float duration = 0f, Ease ease = Ease.Linear, UnityAction callback = null)
    {
        if (BackgroundGoToDiagonal == null) return;
        BackgroundGoToDiagonal(sender, new BackgroundGoToDiagonalEventArgs(animate, delay, duration, ease, callback));
    }

    public static event EventHandler<BackgroundGoToCoordinateEventArgs> BackgroundGoToCoordinate;
    /// <summary>
    /// OnBackgroundGoToCoordinate(this, 0.5f) yields Percentage 0.5, Animate false, Delay 0,
    /// Duration 0, Ease.Linear and a null Callback.
    /// </summary>
    public static void OnBackgroundGoToCoordinate(object sender, float percentage, bool animate = false, float delay = 0f, float duration = 0f, Ease ease = Ease.Linear, UnityAction callback = null)
    {
        if (BackgroundGoToCoordinate == null) return;
        BackgroundGoToCoordinate(sender, new BackgroundGoToCoordinateEventArgs(percentage, animate, delay, duration, ease, callback));
    }

    public static event EventHandler<BackgroundGoToVerticalEventArgs> BackgroundGoToVertical;
    /// <summary>
    /// Same optional parameters and defaults as OnBackgroundGoToDiagonal.
    /// </summary>
    public static void OnBackgroundGoToVertical(object sender, bool animate = false, float delay = 0f, float duration = 0f, Ease ease = Ease.Linear, UnityAction callback = null)
    {
        if (BackgroundGoToVertical == null) return;
        BackgroundGoToVertical(sender, new BackgroundGoToVerticalEventArgs(animate, delay, duration, ease, callback));
    }

    public static event EventHandler GameplaySceneInitialized;
    /// <summary>
    /// Carries no data, unlike the creation events it may accompany.
    /// </summary>
    public static void OnGameplaySceneInitialized(object sender)
    {
        if (GameplaySceneInitialized == null) return;
        GameplaySceneInitialized(sender, EventArgs.Empty);
    }

    public static event EventHandler<LoadHomeSceneEventArgs> LoadHomeScene;
    /// <summary>
    /// Defaults are showLogo true and logo null.
    /// </summary>
    public static void OnLoadHomeScene(object sender, bool showLogo = true, RectTransform logo = null)
    {
        if (LoadHomeScene == null) return;
        LoadHomeScene(sender, new LoadHomeSceneEventArgs(showLogo, logo));
    }

    public static event EventHandler<SetSceneToGoBackEventArgs> SetSceneToGoBack;
    /// <summary>
    /// The scene name is forwarded as given, including null or empty.
    /// </summary>
    public static void OnSetSceneToGoBack(object sender, string sceneToGoBack)
    {
        if (SetSceneToGoBack == null) return;
        SetSceneToGoBack(sender, new SetSceneToGoBackEventArgs(sceneToGoBack));
    }

    public static event EventHandler SetGiftActive;
    /// <summary>
    /// The raise method for SetGiftActive is named OnGiftActive, not OnSetGiftActive, so a search
    /// by event name alone will miss it.
    /// </summary>
    public static void OnGiftActive(object sender)
    {
        if (SetGiftActive == null) return;
        SetGiftActive(sender, EventArgs.Empty);
    }

    public static event EventHandler<SetSoundsActivedEventArgs> SetSoundsActived;
    /// <summary>
    /// playMusic is the only value sent; anything else about sound state stays with the handlers.
    /// </summary>
    public static void OnSetSoundsActived(object sender, bool playMusic)
    {
        if (SetSoundsActived == null) return;
        SetSoundsActived(sender, new SetSoundsActivedEventArgs(playMusic));
    }

    public static event EventHandler<SetRandomSoundToPlayEventArgs> SetRandomSoundToPlay;
    /// <summary>
    /// Raises SetRandomSoundToPlay even though the method is named OnRandomSoundToPlay; the clip
    /// reference goes through unchanged.
    /// </summary>
    public static void OnRandomSoundToPlay(object sender, AudioClip audio)
    {
        if (SetRandomSoundToPlay == null) return;
        SetRandomSoundToPlay(sender, new SetRandomSoundToPlayEventArgs(audio));
    }

    public static event EventHandler ButtonSliderUI;
    /// <summary>
    /// Carries no data; the three button events that follow are independent of one another.
    /// </summary>
    public static void OnButtonSliderUI(object sender)
    {
        if (ButtonSliderUI == null) return;
        ButtonSliderUI(sender, EventArgs.Empty);
    }

    public static event EventHandler ButtonOnUI;
    /// <summary>
    /// Plain EventHandler raised with EventArgs.Empty.
    /// </summary>
    public static void OnButtonOnUI(object sender)
    {
        if (ButtonOnUI == null) return;
        ButtonOnUI(sender, EventArgs.Empty);
    }

    public static event EventHandler ButtonOffUI;
    /// <summary>
    /// Plain EventHandler raised with EventArgs.Empty.
    /// </summary>
    public static void OnButtonOffUI(object sender)
    {
        if (ButtonOffUI == null) return;
        ButtonOffUI(sender, EventArgs.Empty);
    }

    
    public static event EventHandler RateButton;
    /// <summary>
    /// Carries no data.
    /// </summary>
    public static void OnRateButton(object sender)
    {
        if (RateButton == null) return;
        RateButton(sender, EventArgs.Empty);
    }

    public static event EventHandler SetMainMenuShowing;
    /// <summary>
    /// Raises SetMainMenuShowing although the method is named OnMainMenuShowing.
    /// </summary>
    public static void OnMainMenuShowing(object sender)
    {
        if (SetMainMenuShowing == null) return;
        SetMainMenuShowing(sender, EventArgs.Empty);
    }

    public static event EventHandler<GetScreenshotEventArgs> GetScreenshot;
    /// <summary>
    /// Forwards the texture reference, so all handlers share one texture object.
    /// </summary>
    public static void OnGetScreenshot(object sender, Texture2D screenshot)
    {
        if (GetScreenshot == null) return;
        GetScreenshot(sender, new GetScreenshotEventArgs(screenshot));
    }

    public static event EventHandler<TakeScreenshotEventArgs> TakeScreenshot;
    /// <summary>
    /// Allocates a new empty arguments object on each raise.
    /// </summary>
    public static void OnTakeScreenshot(object sender)
    {
        if (TakeScreenshot == null) return;
        TakeScreenshot(sender, new TakeScreenshotEventArgs());
    }

    public static event EventHandler<SetScreenshotMessageEventArgs> SetScreenshotMessage;
    /// <summary>
    /// message comes before author; swapping them swaps the fields handlers read.
    /// </summary>
    public static void OnSetScreenshotMessage(object sender, string message, string author)
    {
        if (SetScreenshotMessage == null) return;
        SetScreenshotMessage(sender, new SetScreenshotMessageEventArgs(message, author));
    }

    public static event EventHandler HighlightPiece;

    /// <summary>
    /// Sends no piece, so listeners can identify the piece only through sender or their own state.
    /// </summary>
    public static void OnHighlightPiece(object sender)
    {
        if (HighlightPiece == null) return;
        HighlightPiece(sender, EventArgs.Empty);
    }
    public static event EventHandler UnhighlightPiece;

    /// <summary>
    /// Counterpart of HighlightPiece, also without a piece argument.
    /// </summary>
    public static void OnUnhighlightPiece(object sender)
    {
        if (UnhighlightPiece == null) return;
        UnhighlightPiece(sender, EventArgs.Empty);
    }

    public static event EventHandler<PreLoadLevelEventArgs> PreLoadLevel;
    /// <summary>
    /// Forwards the caller's list reference, not a copy, so the caller and handlers share one list.
    /// </summary>
    public static void OnPreLoadLevel(object sender, IList<GameObject> levelGroups)
    {
        if (PreLoadLevel == null) return;
        PreLoadLevel(sender, new PreLoadLevelEventArgs(levelGroups));
    }
}
