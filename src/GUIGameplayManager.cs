/*
 * Runs the gameplay screen of a letter-sliding word puzzle: it builds the words panel and the
 * action buttons, turns Observer events into pieces on the board, and handles dragging, swapping,
 * hints, bought moves and the level-finish sequence. Awake and Start set up the UI, and OnEnable
 * subscribes the handlers that do the rest. GameManager.Instance.CanMove is the shared input gate:
 * it is switched off before each tween and back on in that tween's completion callback. Leaving
 * the screen always goes through FinalizeScene, which slides the active panel down and only then
 * runs the callback that loads the next scene. Moves left are counted as max plus paid minus used,
 * floored at zero.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using Facebook.Unity;

public class GUIGameplayManager : MonoBehaviour {
	public RectTransform MenuPanel;
	public RectTransform GamePanel;
	public GameObject BoardPanel;
	public RectTransform WordsPanel;
	public RectTransform TopRectButton;
	public GameObject MenuButton;
	public GameObject WordsPanelBtnContentHolder;
    public GameObject WordsPanelBtnIconOpen;
    public GameObject WordsPanelBtnIconClose;
    public Canvas Canvas;
	public Text PlayerBeaten;
	public Text LevelNumberText;
	public RectTransform Balloon;
	public RectTransform BallonInitialAnchor;
	public Text BalloonText;
	public RectTransform FootGap;
	/// <summary>
	/// Holds the inspector value, but InitializeWordsPanel replaces it with a fresh instance on
	/// trivia levels; InitHintButton skips the setup when it is null.
	/// </summary>
	public GameObject HintButton;
	public HintButton HintButtonClickArea;
	/// <summary>
	/// The swap and tutorial buttons are instantiated from prefabs in InitializeWordsPanel (the
	/// small or big variant, depending on the level type) and are parented into ButtonPanel later,
	/// in Start.
	/// </summary>
	private GameObject SwapButton;
	private SwapButton SwapButtonClickArea;
	private GameObject TutorialButton;
	private TutorialButton TutorialButtonClickArea;
	public Text MovesCounter;
	public HorizontalLayoutGroup ButtonPanel;
	private GridLayoutGroup _gridLayoutGroup;
	/// <summary>
	/// The hidden position of the words panel; its y is minus the height of the panel's parent, so
	/// the panel sits just below that area.
	/// </summary>
	private Vector3 _wordsPanelInitialPos;
	/// <summary>
	/// True while the hide tween runs, so show and close treat a panel that is half-way down as
	/// closed and can reverse it.
	/// </summary>
	private bool _isWordsPanelMovingDown;
	/// <summary>
	/// True from StartSwitchPieces until the swap animation completes or CancelSwap clears it; it
	/// drives the swap button state.
	/// </summary>
	private bool _switchingPieces;
	private int _swaps_used;
	/// <summary>
	/// _movesMax and _movesPaid come from the persisted level data, _movesTotal counts moves made;
	/// MovesLeft combines all three.
	/// </summary>
	private int _movesMax;
	private int _movesTotal;
	private int _movesPaid;
	/// <summary>
	/// Keeps the moves deal popup to at most one offer; it starts true when the persisted total has
	/// already reached the maximum.
	/// </summary>
	private bool _alreadyOfferMovesDeal;
	private bool _isDraggingPiece;
	/// <summary>
	/// True while the grid spacing tween runs; OnSwapButtonClick ignores clicks during it.
	/// </summary>
	private bool _isAnimatingGrid;
	/// <summary>
	/// Makes GoHome start its coroutine only once; nothing in this class clears it again.
	/// </summary>
	private bool _isHomePressed;
	/// <summary>
	/// Read in Setup before the level is finished, so later checks can tell a star earned in this
	/// play from one earned earlier.
	/// </summary>
	private bool _isAlreadyHasStar;
	/// <summary>
	/// The popup that Escape closes; ShowPopUp and InnerReset set it.
	/// </summary>
	private Popup _openPopup;
	/// <summary>
	/// The panel FinalizeScene slides out; GoMenu and GoGameplay switch it once their tweens end.
	/// </summary>
	private RectTransform _activePanel;
	/// <summary>
	/// Handle to the pending auto-close started by Hint; it runs on GameManager, so it has to be
	/// stopped there too.
	/// </summary>
	private Coroutine _closeWordPanel;
	/// <summary>
	/// Escape toggle: the first press opens the menu and sets it, the second goes home; GoGameplay
	/// clears it.
	/// </summary>
	private bool _goingHome;

	protected void Awake() {
		// Runs first, so a flagged player starts leaving before the rest of Awake builds the
		// screen; the remaining setup still runs.
		OnCheaterDetected ();
		// Pieces are first parented under this layout group so that it computes their cell
		// positions.
		_gridLayoutGroup = BoardPanel.GetComponentInChildren<GridLayoutGroup>();
		InitializeWordsPanel();

        // The theme comes from the current level group and becomes GamePanel's first child, so
        // Unity UI draws it behind every other child.
        GameObject faceGO = Instantiate(LevelsRegister.Instance.CurrentLevelGroup.GameplayFaceTheme);
        faceGO.transform.SetParent(GamePanel, false);
        faceGO.transform.SetAsFirstSibling();

        // The level id is padded to three digits, so id 7 is sent as "007".
        AnalyticManager.Instance.Track(new EventToTrack() {
			Event = "LEVEL_START",
			Tag = "LEVEL_START",
			Parameters = new Dictionary<string, object>() {
				{"LEVEL_NUMBER", LevelsRegister.Instance.CurrentLevel.Id.ToString("000")},
				{"SWAPS_QUANTITY", GameManager.Instance.SlettersSaveGame.Swap}
			}
		});
		_activePanel = GamePanel;
	}

	/// <summary>
	/// Setup runs before the buttons are parented; parenting in the order tutorial, hint, swap
	/// fixes their left-to-right order in the horizontal layout.
	/// </summary>
	protected void Start() {
		Setup();
		InitTutorialButton();
		InitHintButton();
		InitSwapButton();
	}

	/// <summary>
	/// Each subscription is removed again in OnDisable; LoadSceneAttachment is also dropped by
	/// InitializeScene after its first use, and removing a handler that is no longer attached does
	/// nothing.
	/// </summary>
	protected void OnEnable() {
		Observer.LoadSceneAttachment += OnLoadSceneAttachmentHandler;
		Observer.CreateLetter += OnCreateLetterHandler;
		Observer.CreateFixedLetter += OnCreateFixedLetterHandler;
		Observer.CreateHeavy += OnCreateHeavyHandler;
		Observer.CreateLight += OnCreateLightHandler;
		Observer.CreateSidescroller += OnCreateSidescrollerHandler;
		Observer.CreateJumping += OnCreateJumpingHandler;
		Observer.CreateEmptySpace += OnCreateEmptySpaceHandler;
		Observer.CreateBlock += OnCreateBlockHandler;
		Observer.BeginDragPiece += OnBeginDragPieceHandler;
		Observer.DragPiece += OnDragPieceHandler;
		Observer.EndDragPiece += OnEndDragPieceHandler;
		Observer.StartSwitchPieces += OnStartSwitchPiecesHandler;
		Observer.SwitchPieces += OnSwitchPiecesHandler;
		Observer.FinishLevel += OnFinishLevel;
		Observer.UpdateHintButton += OnUpdateHintButtonHandler;
		Observer.UpdateSwapButton += OnUpdateSwapButtonHandler;
		Observer.IncreaseMovesPaid += OnIncreaseMovesPaidHandler;
		Observer.UpdatePersistedLevelMoves += OnUpdatePersistedLevelMovesHandler;
		Observer.ShowMovesPopup += OnShowMovesPopupHandler;
	}

	protected void OnDisable() {
		Observer.LoadSceneAttachment -= OnLoadSceneAttachmentHandler;
		Observer.CreateLetter -= OnCreateLetterHandler;
		Observer.CreateFixedLetter -= OnCreateFixedLetterHandler;
		Observer.CreateHeavy -= OnCreateHeavyHandler;
		Observer.CreateLight -= OnCreateLightHandler;
		Observer.CreateSidescroller -= OnCreateSidescrollerHandler;
		Observer.CreateJumping -= OnCreateJumpingHandler;
		Observer.CreateEmptySpace -= OnCreateEmptySpaceHandler;
		Observer.CreateBlock -= OnCreateBlockHandler;
		Observer.BeginDragPiece -= OnBeginDragPieceHandler;
		Observer.DragPiece -= OnDragPieceHandler;
		Observer.EndDragPiece -= OnEndDragPieceHandler;
		Observer.StartSwitchPieces -= OnStartSwitchPiecesHandler;
		Observer.SwitchPieces -= OnSwitchPiecesHandler;
		Observer.FinishLevel -= OnFinishLevel;
		Observer.UpdateHintButton -= OnUpdateHintButtonHandler;
		Observer.UpdateSwapButton -= OnUpdateSwapButtonHandler;
		Observer.IncreaseMovesPaid -= OnIncreaseMovesPaidHandler;
		Observer.UpdatePersistedLevelMoves -= OnUpdatePersistedLevelMovesHandler;
		Observer.ShowMovesPopup -= OnShowMovesPopupHandler;
	}

	/// <summary>
	/// Escape first closes an open popup and forgets it; with no popup it alternates between
	/// opening the menu and going home.
	/// </summary>
	protected void Update() {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (_openPopup != null) {
				GameConfiguration conf = GameConfiguration.Instance;
				_openPopup.Close (() => OnHideFadePanel());
				_openPopup = null;
			} else {
				// Second press: the menu was opened by the first press or by GoMenu, so this one
				// leaves the level.
				if (_goingHome) {
					_goingHome = false;
					GoHome();
				} else {
					_goingHome = true;
					GoMenu();
				}
			}
		}
	}

    public void OnMenuButtonClick()
    {
        Observer.OnButtonOnUI(this);
        GoMenu();
    }
    public void OnGameplayButtonClick()
    {
        Observer.OnButtonOnUI(this);
        GoGameplay();
    }

    public void OnHomeButtonClick() {
		Observer.OnButtonOnUI (this);
		GoHome();
	}

	/// <summary>
	/// Swap mode is cancelled first, so the grid is not left spread out under the opening panel.
	/// </summary>
	public void OnWordsButtonClick() {
		Observer.OnButtonOnUI (this);
		CancelSwap();
		ShowWordsPanel();
	}

	public void OnSettingsButtonCLick() {
		Observer.OnButtonOnUI (this);
		GoToTutorial();
	}

	public void OnResetButtonClick() {
		Observer.OnButtonOnUI (this);
		Reset();
	}

	/// <summary>
	/// Clicks are ignored while the spacing tween runs. In swap mode a click cancels; otherwise,
	/// with swaps in stock, the words panel closes first and swap mode starts in its completion
	/// callback, and with none left the purchase popup opens.
	/// </summary>
	public void OnSwapButtonClick() {
		if (_isAnimatingGrid) {
			return;
		}

		if (_switchingPieces) {
			CancelSwap();
		} else {
			if (GameManager.Instance.SlettersSaveGame.Swap > 0) {
				CloseWordsPanel(Swap);
			} else {
				BuyMoreSwaps();
			}
		}
	}

	/// <summary>
	/// Any pending swap mode is cancelled; a hint is used only while the saved hint count is above
	/// zero, otherwise the purchase popup opens.
	/// </summary>
	public void OnHintButtonClick() {
		CancelSwap();
		
		if (GameManager.Instance.SlettersSaveGame.Hint > 0) {
			Hint();
		} else {
			BuyMoreHints();
		}
	}

	#region Observers

	/// <summary>
	/// Unsubscribes itself so it acts only once, then sends an attachment with no panel and no
	/// slide-in, which makes InitializeScene snap the panel into place.
	/// </summary>
	private void OnGameplaySceneLoadedHandler(object sender, EventArgs args) {
		Observer.GameplaySceneLoaded -= OnGameplaySceneLoadedHandler;
		Observer.OnLoadSceneAttachment(this, null, false);
	}

	/// <summary>
	/// InitializeScene removes this subscription, so only the first attachment after each
	/// subscription is handled.
	/// </summary>
	private void OnLoadSceneAttachmentHandler(object sender, Observer.LoadSceneAttachmentEventArgs args) {
		InitializeScene(args.PanelToAttach, args.SlideInFromBelow);
	}

	/// <summary>
	/// Each create handler forwards the grid row and column from its event to the matching creator
	/// below.
	/// </summary>
	private void OnCreateLetterHandler(object sender, Observer.CreateLetterEventArgs args) {
		CreateLetter(args.Letter, args.Row, args.Column);
	}

	private void OnCreateFixedLetterHandler(object sender, Observer.CreateFixedLetterEventArgs args) {
		CreateFixedLetter(args.Letter, args.Row, args.Column);
	}

	private void OnCreateHeavyHandler(object sender, Observer.CreateHeavyEventArgs args) {
		CreateHeavy(args.Letter, args.Row, args.Column);
	}

	private void OnCreateLightHandler(object sender, Observer.CreateLightEventArgs args) {
		CreateLight(args.Letter, args.Row, args.Column);
	}

	private void OnCreateSidescrollerHandler(object sender, Observer.CreateSidescrollerEventArgs args) {
		CreateSidescroller(args.Letter, args.Row, args.Column);
	}

	private void OnCreateJumpingHandler(object sender, Observer.CreateJumpingEventArgs args) {
		CreateJumping(args.Letter, args.Row, args.Column, args.MaxCounter);
	}

	private void OnCreateEmptySpaceHandler(object sender, Observer.CreateEmptySpaceEventArgs args) {
		CreateEmptySpace(args.Row, args.Column);
	}

	private void OnCreateBlockHandler(object sender, Observer.CreateBlockEventArgs args) {
		CreateBlock(args.Row, args.Column);
	}

	/// <summary>
	/// The three drag handlers forward to BeginDragPiece, DragPiece and EndDragPiece; each of those
	/// checks the CanMove gate itself.
	/// </summary>
	private void OnBeginDragPieceHandler(object sender, Observer.BeginDragPieceEventArgs args) {
		BeginDragPiece(args.Piece, args.Delta);
	}

	private void OnDragPieceHandler(object sender, Observer.DragPieceEventArgs args) {
		DragPiece(args.Piece, args.FingerPosition);
	}

	private void OnEndDragPieceHandler(object sender, Observer.EndDragPieceEventArgs args) {
		EndDragPiece(args.Piece);
	}

	private void OnStartSwitchPiecesHandler(object sender, EventArgs args) {
		StartSwitchPieces();
	}

	/// <summary>
	/// A switch event carries the two chosen pieces; StopSwitchPieces shrinks the grid back first
	/// and swaps them afterwards.
	/// </summary>
	private void OnSwitchPiecesHandler(object sender, Observer.SwitchPiecesEventArgs args) {
		StopSwitchPieces(args.FirstPiece, args.SecondPiece);
	}

	private void OnFinishLevel(object sende, Observer.FinishLevelEventArgs args) {
		FinishLevel(args.Level);
	}

	private void OnUpdateSwapButtonHandler(object sender, Observer.UpdateSwapButtonEventArgs args) {
		SetupSwapButton();
	}

	private void OnUpdateHintButtonHandler(object sender, Observer.UpdateHintButtonEventArgs args) {
		SetupHintButton();
	}

	/// <summary>
	/// Paid moves are added to the persisted level entry and saved remotely before the local count
	/// rises. The counter then counts up from the old moves left: with 0 left and 5 bought,
	/// sections 0 to 5 start six coroutines on GameManager, showing 0,1,…,5 at 0.2 s steps.
	/// </summary>
	private void OnIncreaseMovesPaidHandler(object sender, Observer.IncreaseMovesPaidEventArgs args) {
		GameManager.Instance.SlettersSaveGame.PersistedLevels[LevelsRegister.Instance.CurrentLevel.Id].MovesPaid += args.MovesPaid;
		GameManager.Instance.RemoteSaveGame();
		int firstSection = MovesLeft ();
		_movesPaid += args.MovesPaid;
		for (int section = firstSection; section <= MovesLeft(); section++) {
			GameManager.Instance.StartCoroutine(AnimationMoves (section));
		}
	}

	/// <summary>
	/// With max 20 and total 20, the deal flag becomes true and the moves popup is suppressed for
	/// this level.
	/// </summary>
	private void OnUpdatePersistedLevelMovesHandler(object sender, Observer.UpdatePersistedLevelMovesEventArgs args) {
		_alreadyOfferMovesDeal = args.MovesTotal >= args.MovesMax;
		_movesMax = args.MovesMax;
		_movesTotal = args.MovesTotal;
		_movesPaid = args.MovesPaid;

		UpdateMovementPanel ();
	}

	private void OnShowMovesPopupHandler(object sender, EventArgs args) {
		OfferPackOfMoviment ();
	}
	#endregion

	#region Setup

	/// <summary>
	/// The top bar stays hidden until InitializeScene shows it; the star flag is read before any
	/// finish can add a star.
	/// </summary>
	public void Setup() {
		_swaps_used = 0;
		TopRectButton.gameObject.SetActive(false);
		LevelNumberText.text = string.Format("Level {0}", LevelsRegister.Instance.CurrentLevel.LevelNumber);
		_isAlreadyHasStar = GameManager.Instance.SlettersSaveGame.StarsLevels.Contains (LevelsRegister.Instance.CurrentLevel.Id);
	}

	private void CreateLetter(string letter, int row, int column) {
		CreatePiece(GridUtil.LetterPrefab).SetupLetter(letter, row, column);
	}

	private void CreateFixedLetter(string letter, int row, int column) {
		CreatePiece(GridUtil.FixedLetterPrefab).SetupFixedLetter(letter, row, column);
	}

	private void CreateHeavy(string letter, int row, int column) {
		CreatePiece(GridUtil.HeavyPrefab).SetupHeavy(letter, row, column);
	}

	private void CreateLight(string letter, int row, int column) {
		CreatePiece(GridUtil.LightPrefab).SetupLight(letter, row, column);
	}

	private void CreateSidescroller(string letter, int row, int column) {
		CreatePiece(GridUtil.SidescrollerPrefab).SetupSidescroller(letter, row, column);
	}

	private void CreateJumping(string letter, int row, int column, int maxCounter) {
		CreatePiece(GridUtil.JumpingPrefab).SetupJumping(letter, row, column, maxCounter);
	}

	private void CreateEmptySpace(int row, int column) {
		CreatePiece(GameConfiguration.Instance.EmptySpacePrefab).SetupEmptySpace(row, column);
	}

	private void CreateBlock(int row, int column) {
		CreatePiece(GridUtil.BlockPrefab).SetupBlock(row, column);
	}

	/// <summary>
	/// The piece is parented under the grid layout with world position reset, so the layout places
	/// it. Any child Text gets the grid font size. The piece is returned at once so the caller can
	/// set it up, while the move to BoardPanel happens a frame later.
	/// </summary>
	private Piece CreatePiece(GameObject prefab) {
		GameObject pieceObject = Instantiate(prefab);
		pieceObject.transform.SetParent(_gridLayoutGroup.transform, false);
		Text text = pieceObject.GetComponentInChildren<Text>();
		if (text != null) {
			text.fontSize = GridUtil.PieceFontSize;
		}
		Piece piece = pieceObject.GetComponent<Piece>();
		StartCoroutine(WaitAFrameToFinishPieceCreation(piece));
		return piece;
	}

	/// <summary>
	/// After one frame the layout has positioned the piece; SetParent keeps world position by
	/// default, so the piece stays in its cell while leaving the layout's control, and only then is
	/// its creation announced.
	/// </summary>
	private IEnumerator WaitAFrameToFinishPieceCreation(Piece piece) {
		yield return null;
		piece.transform.SetParent(BoardPanel.transform);
		Observer.OnPieceCreated(this, piece);
	}

	#endregion

	#region Pieces

	/// <summary>
	/// Works out the drag limits in screen units. The axis is the larger delta component: delta (3,
	/// -5) gives a vertical drag. One cell step is (PieceSize + Spacing) × scaleFactor, for example
	/// (100 + 10) × 2 = 220.
	/// </summary>
	private void BeginDragPiece(Piece piece, Vector2 delta) {
		if (!GameManager.Instance.CanMove) {
			return;
		}

		if (!piece.CanMove) {
			return;
		}

		_isDraggingPiece = true;
		// Last sibling draws the piece above its neighbours while it is dragged.
		piece.transform.SetAsLastSibling();
		piece.StartPosition = piece.transform.position;
		piece.MovingHorizontally = Math.Abs(delta.x) > Math.Abs(delta.y);
		float spacing = (GridUtil.PieceSize + GridUtil.Spacing) * Canvas.scaleFactor;
		int rows = LevelsRegister.Instance.CurrentLevel.Rows;
		int columns = LevelsRegister.Instance.CurrentLevel.Columns;
		// Limits reach one cell either way, except at the board edge: a piece at x = 500 in column
		// 0 gets min 500 and max 720. Row 0 is the top row, so it pins the upper limit, and the
		// last row pins the lower one.
		piece.MinHorizontal = piece.Column == 0 ? piece.transform.position.x : piece.transform.position.x - spacing;
		piece.MaxHorizontal = piece.Column == columns - 1 ? piece.transform.position.x : piece.transform.position.x + spacing;
		// Direction flags pin a limit to the current position even inside the board.
		if (!piece.CanMoveLeft) {
			piece.MinHorizontal = piece.transform.position.x;
		}
		if (!piece.CanMoveRight) {
			piece.MaxHorizontal = piece.transform.position.x;
		}
		piece.MinVertical = piece.Row == rows - 1 ? piece.transform.position.y : piece.transform.position.y - spacing;
		piece.MaxVertical = piece.Row == 0 ? piece.transform.position.y : piece.transform.position.y + spacing;
		if (!piece.CanMoveUp) {
			piece.MaxVertical = piece.transform.position.y;
		}
		if (!piece.CanMoveDown) {
			piece.MinVertical = piece.transform.position.y;
		}
	}

	/// <summary>
	/// Moves only along the axis chosen at drag start, clamped to its limits: with a finger x of
	/// 900 and a max of 720, the piece sits at 720.
	/// </summary>
	private void DragPiece(Piece piece, Vector2 fingerPosition) {
		if (!GameManager.Instance.CanMove) {
			return;
		}

		if (!piece.CanMove) {
			return;
		}

		if (!_isDraggingPiece) {
			return;
		}

		float horizontal = Mathf.Clamp(fingerPosition.x, piece.MinHorizontal, piece.MaxHorizontal);
		Vector2 pieceHorizontalPosition = new Vector2(horizontal, piece.transform.position.y);
		float vertical = Mathf.Clamp(fingerPosition.y, piece.MinVertical, piece.MaxVertical);
		Vector2 pieceVerticalPosition = new Vector2(piece.transform.position.x, vertical);
		piece.transform.position = piece.MovingHorizontally ? pieceHorizontalPosition : pieceVerticalPosition;
	}

	/// <summary>
	/// The piece snaps into the nearest empty space when the distance it was dragged is at least a
	/// quarter of its distance to that space. Example: dragged 60, with the space 200 away, gives
	/// 50 ≤ 60, so it slides in; otherwise it slides back.
	/// </summary>
	private void EndDragPiece(Piece piece) {
		if (!GameManager.Instance.CanMove) {
			return;
		}

		if (!piece.CanMove) {
			return;
		}

		if (!_isDraggingPiece) {
			return;
		}

		Piece nearestPiece = GameManager.Instance.GetNearestEmptySpace(piece.transform.position);
		float distanceBetweenPieces = Vector2.Distance(piece.StartPosition, piece.transform.position);
		float distanceFromPieceToEmptySpace = Vector2.Distance(nearestPiece.transform.position, piece.transform.position) / 4;

		if (distanceFromPieceToEmptySpace <= distanceBetweenPieces) {
			// Input stays off until the slide ends; the completion callback moves the empty space
			// to the piece's old spot, counts one move, publishes the swap and may show the moves
			// offer.
			GameManager.Instance.CanMove = false;
			Observer.OnStartSwapPiece (this, piece, false);

            piece.transform.DOMove(nearestPiece.transform.position, GameConfiguration.Instance.SlidePieceAnimationDuration)
				.SetEase(GameConfiguration.Instance.SlidePieceAnimationEase)
				.OnComplete(() => {
					nearestPiece.transform.position = piece.StartPosition;
					GameManager.Instance.CanMove = true;
					piece.DraggedPiece = true;
					DecreaseMoves();
					Observer.OnSwapPiece(this, piece, nearestPiece, false);
					piece.ShowMovesOffer();
				});
		} else {
			// A failed drag slides the piece back and counts no move.
			GameManager.Instance.CanMove = false;
			piece.transform.DOMove(piece.StartPosition, GameConfiguration.Instance.SlidePieceAnimationDuration)
				.SetEase(GameConfiguration.Instance.SlidePieceAnimationEase)
				.OnComplete(() => {
					GameManager.Instance.CanMove = true;
				});
		}

		// Cleared here at once; after a successful slide, the completion callback later sets
		// DraggedPiece to true again.
		_isDraggingPiece = piece.DraggedPiece = false;
	}

	/// <summary>
	/// Repeated calls are ignored. Every piece is put back under the grid layout with world
	/// position reset, so the layout controls it again before the spacing tween.
	/// </summary>
	private void StartSwitchPieces() {
		if (_switchingPieces) {
			return;
		}

		GameManager.Instance.CanMove = false;
		_switchingPieces = true;
		_isAnimatingGrid = true;
		SetupSwapButton();
		Observer.OnStartSwitchPieces(this);

		Piece[,] pieces = PiecesRegister.Instance.Pieces;

		for (int x = 0; x < pieces.GetLength(0); x++) {
			for (int y = 0; y < pieces.GetLength(1); y++) {
				pieces[x, y].transform.SetParent(_gridLayoutGroup.transform, false); 
			}
		}

		StartCoroutine(WaitAFrameToStartSwitchPieces());
	}

	/// <summary>
	/// One frame later the layout has placed the pieces; the spacing then widens to
	/// SwitchPieceGridSpacing, and _isAnimatingGrid clears when that finishes.
	/// </summary>
	private IEnumerator WaitAFrameToStartSwitchPieces() {
		yield return null;
		GameConfiguration conf = GameConfiguration.Instance;
		Vector2 spacing = new Vector2(conf.SwitchPieceGridSpacing, conf.SwitchPieceGridSpacing);
		Observer.OnEnablingPieceButton (this, true, false);
		DOTween.To(() => _gridLayoutGroup.spacing, x => _gridLayoutGroup.spacing = x, spacing, conf.StartSwitchPieceAnimationDuration).SetEase(conf.StartSwitchPieceAnimationEase).OnComplete(() => {
			_isAnimatingGrid = false;
		});
	}

	/// <summary>
	/// Also used by CancelSwap with two nulls. The spacing goes back to GridUtil.Spacing before the
	/// frame-delayed step runs.
	/// </summary>
	private void StopSwitchPieces(Piece firstPiece, Piece secondPiece) {
		GameConfiguration conf = GameConfiguration.Instance;
		_isAnimatingGrid = true;
		DOTween.To(() => _gridLayoutGroup.spacing, x => _gridLayoutGroup.spacing = x, new Vector2(GridUtil.Spacing, GridUtil.Spacing), conf.StopSwitchPieceAnimationDuration).SetEase(conf.StopSwitchPieceAnimationEase).OnComplete(() => {
			StartCoroutine(WaitAFrameToStopSwitchPieces(firstPiece, secondPiece));
			_isAnimatingGrid = false;
		});
	}

	/// <summary>
	/// Pieces return to BoardPanel, keeping their world positions, so they stay where the shrunk
	/// grid put them.
	/// </summary>
	private IEnumerator WaitAFrameToStopSwitchPieces(Piece firstPiece, Piece secondPiece) {
		yield return null;
		Piece[,] pieces = PiecesRegister.Instance.Pieces;

		for (int row = 0; row < pieces.GetLength(0); row++) {
			for (int column = 0; column < pieces.GetLength(1); column++) {
				pieces[row, column].transform.SetParent(BoardPanel.transform); 
			}
		}

		// The chosen pieces lead to an animated swap and one swap used; with two nulls only the
		// button and input are restored.
		if (firstPiece != null || secondPiece != null) {
			SwitchPiece(firstPiece, secondPiece);
			DecreaseSwap();
		} else {
			SetupSwapButton();
			// A swap turns input back on itself once its tween ends.
			GameManager.Instance.CanMove = true;
		}
	}

	/// <summary>
	/// Both positions are read before any tween starts. Each scale tween runs half the duration and
	/// yoyos twice, so it lasts as long as the move. Only the second move's completion clears swap
	/// mode, counts a move and publishes the swap.
	/// </summary>
	private void SwitchPiece(Piece firstPiece, Piece secondPiece) {
		Vector3 firstPosition = firstPiece.transform.position;
		Vector3 secondPosition = secondPiece.transform.position;
		firstPiece.transform.SetAsLastSibling();
		secondPiece.transform.SetAsLastSibling();

		GameManager.Instance.CanMove = false;
        GameConfiguration conf = GameConfiguration.Instance;
		firstPiece.transform.DOScale(firstPiece.transform.localScale * conf.SwitchFirstPieceScaleFactor, conf.SwitchPieceAnimationDuration / 2f)
			.SetEase(conf.SwitchPieceAnimationEase).SetLoops(2, LoopType.Yoyo);
		firstPiece.transform.DOMove(secondPosition, conf.SwitchPieceAnimationDuration)
			.SetEase(conf.SwitchPieceAnimationEase);
		Observer.OnEndSwitchPieces (this);
		secondPiece.transform.DOScale(secondPiece.transform.localScale * conf.SwitchSecondPieceScaleFactor, conf.SwitchPieceAnimationDuration / 2f)
			.SetEase(conf.SwitchPieceAnimationEase).SetLoops(2, LoopType.Yoyo);

        secondPiece.transform.DOMove(firstPosition, conf.SwitchPieceAnimationDuration)
			.SetEase(conf.SwitchPieceAnimationEase)
			.OnComplete(() => {
				_switchingPieces = false;
				GameManager.Instance.CanMove = true;
				firstPiece.DraggedPiece = true;
				DecreaseMoves();
				Observer.OnSwapPiece(this, firstPiece, secondPiece, true);
				firstPiece.ShowMovesOffer();
				SetupSwapButton();
            });
	}

	#endregion

	#region Finish Level

	/// <summary>
	/// Input is locked for the whole finish sequence; nothing in this class turns it back on before
	/// the scene changes.
	/// </summary>
	private void FinishLevel(Level level) {
		GameManager.Instance.CanMove = false;
        StartCoroutine(InnerFinishLevel(level));
	}

	/// <summary>
	/// After the initial delay, each completed word's pieces flip colours and punch-scale one by
	/// one, skipping blank and "@" letters. For 2 words of 4 letters this waits 8 piece delays plus
	/// 2 word delays; then the balloon shows, the star is saved and the panel slides out.
	/// </summary>
	private IEnumerator InnerFinishLevel(Level level) {
		GameConfiguration conf = GameConfiguration.Instance;
		yield return new WaitForSeconds(conf.FinishLevelInitialDelay);
		if (GameManager.Instance.CompletedWords != null) {
			for (int i = 0; i < GameManager.Instance.CompletedWords.Count; i++) {
				for (int j = 0; j < GameManager.Instance.CompletedWords [i].Pieces.Count; j++) {
					if (string.IsNullOrEmpty (GameManager.Instance.CompletedWords [i].Pieces [j].Letter.Trim ())) {
						continue;
					}
                    if (GameManager.Instance.CompletedWords[i].Pieces[j].Letter == "@")
                    {
                        continue;
                    }

                    GameManager.Instance.CompletedWords [i].Pieces [j].SetupInvertedColors (LevelsRegister.Instance.CurrentLevelGroup);
					GameManager.Instance.CompletedWords[i].Pieces[j].transform.SetAsLastSibling();
					GameManager.Instance.CompletedWords [i].Pieces [j].transform
						.DOPunchScale(GameManager.Instance.CompletedWords[i].Pieces[j].transform.localScale * conf.FinishLevelAnimationScaleFactor, conf.FinishLevelAnimationDuration, 10, 1)
						.SetEase(conf.FinishLevelAnimationEase);
					yield return new WaitForSeconds(conf.FinishLevelDelayBetweenPieces);
				}

				yield return new WaitForSeconds(conf.FinishLevelDelayBetweenWords);
			}
		}
		yield return new WaitForSeconds (conf.FinishLevelDelayToCompleteLevel);
		ShowBalloon();
		SaveFinishStarLevel(level);
		// Waits for the balloon's delay and tween plus the extra pause, so the balloon has
		// finished before the panel leaves.
		yield return new WaitForSeconds(conf.MarvelousBalloonAnimationDuration + conf.MarvelousBalloonAnimationDelay + conf.PostMarvelousBalloonDelay);
		FinalizeScene(() => {
			StartCoroutine(OpenFinishLevelScene(level));
        });
	}

	/// <summary>
	/// A random message sets the text and the sound. From() makes the move tween run from the
	/// anchor to the balloon's current position, while it scales to 1.
	/// </summary>
	private void ShowBalloon() {
		GameConfiguration conf = GameConfiguration.Instance;
		FinishLevelMessage finishLevelMessage = FinishLevelMessages.Instance.GetRandomMessage();
		BalloonText.text = finishLevelMessage.Message;
        Observer.OnRandomSoundToPlay(this, finishLevelMessage.Sound);
        Balloon.DOScale(1, conf.MarvelousBalloonAnimationDuration).SetDelay(conf.MarvelousBalloonAnimationDelay).SetEase(conf.MarvelousBalloonAnimationEase);
		Balloon.DOMove(BallonInitialAnchor.position, conf.MarvelousBalloonAnimationDuration).SetDelay(conf.MarvelousBalloonAnimationDelay).SetEase(conf.MarvelousBalloonAnimationEase).From();
	}

	/// <summary>
	/// Exactly one result scene is loaded additively, first match winning: a newly unlocked group,
	/// then the first finish of the last free level, then a newly earned star, otherwise the plain
	/// finish scene.
	/// </summary>
	private IEnumerator OpenFinishLevelScene(Level level) {
		GameConfiguration conf = GameConfiguration.Instance;
		LevelGroup currentGroup = LevelsRegister.Instance.CurrentLevelGroup;
		LevelGroup nextGroup = LevelsRegister.Instance.GetNextLevelGroupToUnlock();
		Level currentLevel = LevelsRegister.Instance.CurrentLevel;
		GroupCategory category = currentGroup.GroupCategory;
		LevelOrder levelOrder = GroupCategories.Instance.GetLevelOrder(category);
		if (!GameManager.Instance.SlettersSaveGame.UnlockedGroups.Contains (nextGroup.Id) && !currentGroup.Id.Equals(nextGroup.Id)) {
			SceneManager.LoadScene("FinishGroup", LoadSceneMode.Additive);
			SceneManager.LoadSceneAsync("FinishGroupShare", LoadSceneMode.Additive);
		} else if (levelOrder.IsLastFreeLevel (currentGroup, currentLevel) && !GameManager.Instance.SlettersSaveGame.FinishedLevels.Contains(LevelsRegister.Instance.CurrentLevel.Id)) {
			SceneManager.LoadScene("FinishFreePaid", LoadSceneMode.Additive);
		} else if (GameManager.Instance.SlettersSaveGame.StarsLevels.Contains(currentLevel.Id) && !_isAlreadyHasStar) {
			SceneManager.LoadScene("LevelStar", LoadSceneMode.Additive);
			SceneManager.LoadSceneAsync("LevelStarShare", LoadSceneMode.Additive);
		} else {
			SceneManager.LoadScene("FinishLevel", LoadSceneMode.Additive);
			SceneManager.LoadSceneAsync("FinishLevelShare", LoadSceneMode.Additive);
		}
		// After one frame GamePanel is published as the panel to attach, with no slide-in.
		GameManager.Instance.IncreaseLevelCount();
		yield return null;
		Observer.OnLoadSceneAttachment(this, GamePanel, false);

		// Runs on GameManager, so the saving outlives this screen.
		GameManager.Instance.StartCoroutine (SaveFinishedLevel (level));

		yield return new WaitForSeconds(conf.FinishLevelSceneAnimationInDuration);

	}

	/// <summary>
	/// LevelUp is requested only on the first finish, and its callback records the level; the save
	/// and the move statistics are sent on every finish.
	/// </summary>
	private IEnumerator SaveFinishedLevel(Level level) {
		yield return null;
		if (!GameManager.Instance.SlettersSaveGame.FinishedLevels.Contains (level.Id)) {
			GameManager.Instance.StartCoroutine(ServerManager.Instance.LevelUp(level, SaveFinishLevels));
		}
		GameManager.Instance.RemoteSaveGame();
		GameManager.Instance.StartCoroutine(ServerManager.Instance.LevelUserStatistics(level, _movesTotal));
	}

	#endregion

	#region Initializing

	/// <summary>
	/// Handles one attachment and then unsubscribes. There are three cases: slide up from below,
	/// adopt a panel from the previous screen, or snap into place.
	/// </summary>
	private void InitializeScene(RectTransform panelToAttach, bool slideInFromBelow) {
		Observer.LoadSceneAttachment -= OnLoadSceneAttachmentHandler;
		TopRectButton.gameObject.SetActive(true);
		GameConfiguration conf = GameConfiguration.Instance;

		// When slideInFromBelow is true (a fresh load after a reset, or from Home, Gift or Editor), the
		// panel slides up from one panel-height below the screen.
		if (slideInFromBelow) {
			FootGap.gameObject.SetActive(true);

			// Starts one panel height below, for example at y = -1600 for a height of 1600, and
			// tweens y to 0; input and the foot gap change only when it arrives.
			GamePanel.anchoredPosition = new Vector2(GamePanel.anchoredPosition.x, -GamePanel.sizeDelta.y);
			DOTween.To(()=> GamePanel.anchoredPosition, x=> GamePanel.anchoredPosition = x, new Vector2(GamePanel.anchoredPosition.x, 0), conf.GameplaySceneAnimationInDuration)
				.SetDelay(conf.GameplaySceneAnimationInDelay)
				.SetEase(conf.GameplaySceneAnimationInEase)
				.OnComplete(() => {
					GameManager.Instance.CanMove = true;
					FootGap.gameObject.SetActive(false);
				});
		} else {
			// The previous screen's panel is parented under GamePanel so it moves with it, and the
			// finish scenes are unloaded both before and after the tween.
			if (panelToAttach != null) {
				Observer.OnBackgroundGoToVertical(this, true, conf.GameplaySceneBackgroundAnimationInDelay, conf.GameplaySceneBackgroundAnimationInDuration, conf.GameplaySceneBackgroundAnimationInEase);
				panelToAttach.SetParent(GamePanel);
                SceneManagerUtil.UnloadScene("FinishLevel");
                SceneManagerUtil.UnloadScene("FinishGroup");
                DOTween.To(() => GamePanel.anchoredPosition, x => GamePanel.anchoredPosition = x, new Vector2(GamePanel.anchoredPosition.x, 0), conf.GameplaySceneAnimationInDuration)
					.SetDelay(conf.GameplaySceneAnimationInDelay)
					.SetEase(conf.GameplaySceneAnimationInEase)
					.OnComplete(() => {
                        SceneManagerUtil.UnloadScene("FinishLevel");
                        SceneManagerUtil.UnloadScene("FinishGroup");
                        SceneManagerUtil.UnloadScene("Words");
                        SceneManagerUtil.UnloadScene("FinishLevelShare");
                        SceneManagerUtil.UnloadScene("FinishGroupShare");
                        SceneManagerUtil.UnloadScene("Like");
                        SceneManagerUtil.UnloadScene("GroupsMenu");
                        SceneManagerUtil.UnloadScene("FinishFreePaid");
                        SceneManagerUtil.UnloadScene("LevelStar");
                        SceneManagerUtil.UnloadScene("LevelStarShare");
                        Observer.OnGameplaySceneInitialized(this);
						// Group buttons go back under GameManager, collapsed, before the attached
						// panel is destroyed; input returns one frame later.
						foreach(LevelGroupSelectionButton levelGroupSelectionButton in GameManager.Instance.LevelGroupSelectionButtons) {
							levelGroupSelectionButton.transform.SetParent(GameManager.Instance.gameObject.transform, false);
							levelGroupSelectionButton.Collapse();
						}
                        Destroy(panelToAttach.gameObject);
                        StartCoroutine(InnerInitializeScene());
					});
			} else {
				// With no panel there is no animation: the panel is placed at once and input is
				// enabled immediately.
				GamePanel.anchoredPosition = new Vector2(GamePanel.anchoredPosition.x, 0);
				Observer.OnBackgroundGoToVertical(this, false, 0, 0, Ease.Linear);
				GameManager.Instance.CanMove = true;
			}
		}
	}

	private IEnumerator InnerInitializeScene() {
		yield return null;
		GameManager.Instance.CanMove = true;
	}

	/// <summary>
	/// The top bar rises by its height plus 500 while the active panel drops by its own height. On
	/// completion the panel is deactivated and the callback runs, so callers load the next scene
	/// only after the panel is gone.
	/// </summary>
	private void FinalizeScene(UnityAction callback) {
		GameConfiguration conf = GameConfiguration.Instance;

		FootGap.gameObject.SetActive(true);
		TopRectButton.DOMoveY(TopRectButton.transform.position.y + TopRectButton.rect.height + 500, GameConfiguration.Instance.GameplaySceneHomeButtonAnimationOutDuration)
			.SetDelay(GameConfiguration.Instance.GameplaySceneHomeButtonAnimationOutDelay)
			.SetEase(GameConfiguration.Instance.GameplaySceneHomeButtonAnimationOutEase);
		DOTween.To(()=> _activePanel.anchoredPosition, x=> _activePanel.anchoredPosition = x, new Vector2(_activePanel.anchoredPosition.x, -_activePanel.rect.height), conf.GameplaySceneAnimationOutDuration)
			.SetDelay(conf.GameplaySceneAnimationOutDelay)
			.SetEase(conf.GameplaySceneAnimationOutEase)
			.OnComplete(() => {
				_activePanel.gameObject.SetActive(false);
				callback();
			});
	}

	/// <summary>
	/// Asks the server for the player count, fills the words panel for trivia or regular levels,
	/// creates the button prefabs, and parks the panel hidden.
	/// </summary>
	private void InitializeWordsPanel() {
		Level level = LevelsRegister.Instance.CurrentLevel;
		LevelGroup group = LevelsRegister.Instance.CurrentLevelGroup;
		GameConfiguration conf = GameConfiguration.Instance;

		GameManager.Instance.StartCoroutine(ServerManager.Instance.Players(level, BindPlayerBeaten));
		TriviaPanel triviaPanel = WordsPanel.GetComponent<TriviaPanel>();

		if (level.IsTrivia) {
			TutorialButton = Instantiate(GameConfiguration.Instance.TutorialButtonSmall);
			SwapButton = Instantiate(GameConfiguration.Instance.SwapButtonSmall);
			HintButton = Instantiate(GameConfiguration.Instance.HintButton);

			// Words that are blank after trimming are dropped before the trivia panel binds them.
			List<string> words = level.Words.Where(w => !string.IsNullOrEmpty(w.Trim())).ToList();
			triviaPanel.Bind(words);

			for (int i = 0; i < level.TriviaMarquee.Count; i++) {
				GameObject wordObject = Instantiate(conf.MarqueeTextPrefab);
				wordObject.transform.SetParent(WordsPanelBtnContentHolder.transform, false);
				Text textComponent = wordObject.GetComponent<Text>();
				// The first marquee line is title case and the others lower case.
				textComponent.text = i.Equals(0) ? level.TriviaMarquee[i].ToTitleCase() : level.TriviaMarquee[i].ToLower();
				textComponent.color = group.ExtraTextColor;
			}
        } else {
			TutorialButton = Instantiate(GameConfiguration.Instance.TutorialButtonBig);
			SwapButton = Instantiate(GameConfiguration.Instance.SwapButtonBig);

			// Each non-blank word gets an upper-case panel entry and an upper-case marquee copy;
			// the trivia title and text are hidden.
			for (int i = 0; i < level.Words.Count; i++) {
				if (string.IsNullOrEmpty(level.Words[i].Trim())) {
					continue;
				}

				GameObject wordObject = Instantiate(conf.WordPrefab);
				wordObject.transform.SetParent(WordsPanel.transform, false);
				wordObject.GetComponent<Word>().Text.text = level.Words[i].ToUpper();

				GameObject btnWordObject = Instantiate(conf.MarqueeTextPrefab);
				btnWordObject.transform.SetParent(WordsPanelBtnContentHolder.transform, false);
				Text textComponent = btnWordObject.GetComponent<Text>();
				textComponent.text = level.Words[i].ToUpper();
				textComponent.color = group.ExtraTextColor;
			}

			triviaPanel.Title.gameObject.SetActive(false);
			triviaPanel.TriviaText.gameObject.SetActive(false);
		}

		_wordsPanelInitialPos = Vector3.zero;
		// The hidden y is minus the parent's height: a parent 800 high gives -800.
		_wordsPanelInitialPos.y = -WordsPanel.transform.parent.gameObject.GetComponent<RectTransform>().sizeDelta.y;
		WordsPanel.localPosition = _wordsPanelInitialPos;
		WordsPanel.gameObject.SetActive(false);
	}
	#endregion

	#region Home

	private void GoHome() {
		if (!_isHomePressed) {
			StartCoroutine(InnerGoHome());
			_isHomePressed = true;
		}
	}

	/// <summary>
	/// An active swap is cancelled first, with a wait of StartSwitchPieceAnimationDuration plus
	/// 0.05 s before the exit event.
	/// </summary>
	private IEnumerator InnerGoHome() {
		GameConfiguration conf = GameConfiguration.Instance;

		if (_switchingPieces) {
			CancelSwap();
			yield return new WaitForSeconds(conf.StartSwitchPieceAnimationDuration + 0.05f);
		}

		Observer.OnExitLevel(this);

		// Runs on GameManager so it keeps going as this screen is torn down.
		GameManager.Instance.StartCoroutine (FadeGameplayOut());
	}

	private IEnumerator FadeGameplayOut() {
		GameConfiguration conf = GameConfiguration.Instance;

		yield return new WaitForSeconds(conf.ExitLevelGoToHomeDelay);
		Observer.OnBackgroundGoToCoordinate(this, conf.BackgroundHeightPercentage, true, conf.GameplaySceneBackgroundAnimationOutDelay, conf.GameplaySceneBackgroundAnimationOutDuration, conf.GameplaySceneBackgroundAnimationOutEase);
		FinalizeScene(() => {
			GameManager.Instance.StartCoroutine (WaitAFrameToLoadHomeScene ());
		});
	}

	/// <summary>
	/// The scene loads in the next frame, so the home event waits one frame.
	/// </summary>
	private IEnumerator WaitAFrameToLoadHomeScene() {
		SceneManager.LoadScene("Home");
		yield return null;
		Observer.OnLoadHomeScene(this, true);
	}

	#endregion

	#region WordsPanel

	/// <summary>
	/// Toggles: a hidden or hiding panel slides up, otherwise it slides down and deactivates at the
	/// end; DOKill first stops any running panel tween.
	/// </summary>
	private void ShowWordsPanel() {
		if (!WordsPanel.gameObject.activeSelf || _isWordsPanelMovingDown) {
			WordsPanel.DOKill();
            WordsPanelBtnIconClose.SetActive(true);
            WordsPanelBtnIconOpen.SetActive(false);
            WordsPanel.gameObject.SetActive(true);
			WordsPanel.DOLocalMoveY(0, GameConfiguration.Instance.WordsPanelAnimationInDuration)
				.SetDelay(GameConfiguration.Instance.WordsPanelAnimationInDelay)
				.SetEase(GameConfiguration.Instance.WordsPanelAnimationInEase);
			_isWordsPanelMovingDown = false;
		} else {
            WordsPanelBtnIconClose.SetActive(false);
            WordsPanelBtnIconOpen.SetActive(true);
            WordsPanel.DOKill();
			WordsPanel.DOLocalMoveY(_wordsPanelInitialPos.y, GameConfiguration.Instance.WordsPanelAnimationOutDuration)
				.SetDelay(GameConfiguration.Instance.WordsPanelAnimationOutDelay)
				.SetEase(GameConfiguration.Instance.WordsPanelAnimationOutEase)
				.OnComplete(OnWordsPanelFullyHidden);
			_isWordsPanelMovingDown = true;
		}
	}

	private void OnWordsPanelFullyHidden() {
		WordsPanel.gameObject.SetActive(false);
		_isWordsPanelMovingDown = false;
	}
	
	/// <summary>
	/// Uses the hint once the panel has finished opening, or at once if it is already open.
	/// </summary>
	private void ShowWordsPanelThroughtHint() {
		if (!WordsPanel.gameObject.activeSelf || _isWordsPanelMovingDown) {
			WordsPanel.DOKill();
			WordsPanelBtnIconClose.SetActive(true);
			WordsPanelBtnIconOpen.SetActive(false);
			WordsPanel.gameObject.SetActive(true);
			WordsPanel.DOLocalMoveY(0, GameConfiguration.Instance.WordsPanelAnimationInDuration)
				.SetDelay(GameConfiguration.Instance.WordsPanelAnimationInDelay)
				.SetEase(GameConfiguration.Instance.WordsPanelAnimationInEase)
				.OnComplete (() => {
					UseHint();
				});
			_isWordsPanelMovingDown = false;
		} else {
			UseHint();
		}
	}

	/// <summary>
	/// The callback runs after the hide tween, or immediately when the panel is already hidden;
	/// DOKill drops the earlier tween's completion.
	/// </summary>
	private void CloseWordsPanel(UnityAction callback = null) {
		if (WordsPanel.gameObject.activeSelf || _isWordsPanelMovingDown) {
            WordsPanelBtnIconClose.SetActive(false);
            WordsPanelBtnIconOpen.SetActive(true);
            WordsPanel.DOKill();
			WordsPanel.DOLocalMoveY(_wordsPanelInitialPos.y, GameConfiguration.Instance.WordsPanelAnimationOutDuration)
				.SetDelay(GameConfiguration.Instance.WordsPanelAnimationOutDelay)
				.SetEase(GameConfiguration.Instance.WordsPanelAnimationOutEase)
				.OnComplete(() => {
					OnWordsPanelFullyHidden();

					if (callback != null) {
						callback();
					}
				});
			_isWordsPanelMovingDown = true;
		} else {
			if (callback != null) {
				callback();
			}
		}
	}
	#endregion

	#region Tutorial

	private void GoToTutorial() {
		StartCoroutine(InnerGoToTutorial());
	}

	/// <summary>
	/// As with going home, an active swap is cancelled and its grid animation waited out first.
	/// </summary>
	private IEnumerator InnerGoToTutorial() {
		GameConfiguration conf = GameConfiguration.Instance;

		if (_switchingPieces) {
			CancelSwap();
			yield return new WaitForSeconds(conf.StartSwitchPieceAnimationDuration + 0.05f);
		}

		FinalizeScene(() => {
			// Inside FinalizeScene's callback, the background is moved and the Tutorial scene
			// loaded; Tutorial is then told to return to "Gameplay".
			Observer.OnBackgroundGoToCoordinate(this, 0, true, 0, 0.6f, Ease.Linear);
			SceneManager.LoadScene("Tutorial");
			GameManager.Instance.StartCoroutine (WaitAFrameToGoToTutorial());
		});
	}

	private IEnumerator WaitAFrameToGoToTutorial() {
		yield return null;
		Observer.OnSetSceneToGoBack(this, "Gameplay");
	}

	#endregion

	#region Reset

	/// <summary>
	/// With swap mode active, cancelling it adds a delay before the confirmation popup.
	/// </summary>
	private void Reset() {
		GameConfiguration conf = GameConfiguration.Instance;

		if (_switchingPieces) {
			CancelSwap();
			StartCoroutine(InnerReset(conf.StartSwitchPieceAnimationDuration + 0.05f));
		} else {
			StartCoroutine(InnerReset(0));
		}
	}

	private IEnumerator InnerReset(float delay) {
		yield return new WaitForSeconds(delay);

		// The popup is not shown if input is locked by then, for example during a slide or the
		// finish sequence.
		if (!GameManager.Instance.CanMove) {
			yield break;
		}

		GameConfiguration conf = GameConfiguration.Instance;
		List<PopupButton> buttons = new List<PopupButton>()
        {
            new PopupButton() { 
                Text = "Yes", 
                Prefab = GameConfiguration.Instance.PopupButtonPrefab, 
                Action = delegate(Popup popup) { 
                    popup.Close(() => {
                        OnHideFadePanel();
                        // Yes re-adds the attachment handler InitializeScene removed, locks input,
                        // slides out, resets game state and reloads Gameplay.
                        Observer.LoadSceneAttachment += OnLoadSceneAttachmentHandler;
                        GameManager.Instance.CanMove = false;
                        FinalizeScene(() => {
                            GameManager.Instance.Reset();
                            // Runs on GameManager so the coroutine survives the reload. After a
                            // frame it sends the attachment with slideInFromBelow set.
                            GameManager.Instance.StartCoroutine(WaitAFrameToReloadSceneAfterReset());
                            SceneManager.LoadScene("Gameplay");
                        });
                    });
                }
            },
            new PopupButton() { 
                Text = "No", 
                Prefab = GameConfiguration.Instance.PopupButtonPrefab, 
                Action = delegate(Popup popup) { 
                    popup.Close(() => OnHideFadePanel());
                }
            }
        };
		_openPopup = PopupManager.Instance.CreatePopup("Do you really want to reset this level?", buttons.ToArray ());
	}

	private IEnumerator WaitAFrameToReloadSceneAfterReset() {
		yield return null;
		Observer.OnLoadSceneAttachment(this, null, true);
	}
	#endregion

	#region Swap

	private void Swap() {
		StartSwitchPieces();
	}

	private void InitSwapButton() {
		SwapButton.transform.SetParent(ButtonPanel.transform, false);
		SwapButtonClickArea = SwapButton.GetComponent<SwapButton>();
		SwapButtonClickArea.ClickArea.onClick.AddListener(OnSwapButtonClick);
		SetupSwapButton();
	}
	
	/// <summary>
	/// Passes the current mode so the button can show swap or cancel.
	/// </summary>
	private void SetupSwapButton() {
		if (SwapButtonClickArea != null) {
			SwapButtonClickArea.SetupSwapButton(_switchingPieces);
		}
	}

	/// <summary>
	/// The flag is cleared before StopSwitchPieces, whose null-piece path later restores the button
	/// and input.
	/// </summary>
	private void CancelSwap() {
		if (!_switchingPieces) {
			return;
		}

		_switchingPieces = false;
		Observer.OnCancelSwitchPieces(this);
		GameManager.Instance.CancelSwitchPieces();
		StopSwitchPieces(null, null);
	}


	private void BuyMoreSwaps() {
		ShowPopUp(GameConfiguration.Instance.SwapPoup, "SWAP");
	}
	#endregion

	#region Tutorial

	private void InitTutorialButton() {
		TutorialButton.transform.SetParent(ButtonPanel.transform, false);
		TutorialButtonClickArea = TutorialButton.GetComponent<TutorialButton>();
		SetupTutorialButton();
	}

	/// <summary>
	/// Each call adds one more listener; only InitTutorialButton calls it.
	/// </summary>
	private void SetupTutorialButton() {
		TutorialButtonClickArea.ClickArea.onClick.AddListener(GoToTutorial);
	}
	#endregion

	#region Hint
	/// <summary>
	/// Opens the panel to use the hint and restarts the auto-close timer, so repeated hints close
	/// the panel 2 s after the last one.
	/// </summary>
	private void Hint() {
		ShowWordsPanelThroughtHint();
		
		if (_closeWordPanel != null) {
			GameManager.Instance.StopCoroutine(_closeWordPanel);
		}
		
		_closeWordPanel = GameManager.Instance.StartCoroutine(CloseWordsPanelDelay());
	}

	IEnumerator CloseWordsPanelDelay(int time = 2) {
		yield return new WaitForSeconds(time);
		CloseWordsPanel();
	}

	private void UseHint() {
		Observer.OnHintButton(this);
		SetupHintButton();
	}

	/// <summary>
	/// Null on a regular level when the inspector left it empty, and then no hint button is set up.
	/// </summary>
	private void InitHintButton() {
		if (HintButton == null) {
			return;
		}

		HintButton.transform.SetParent(ButtonPanel.transform, false);
		HintButtonClickArea = HintButton.GetComponent<HintButton>();
		HintButtonClickArea.ClickArea.onClick.AddListener(OnHintButtonClick);
		SetupHintButton();
	}

	private void SetupHintButton() {
		if (HintButtonClickArea != null) {
			HintButtonClickArea.SetupHintButton();
		}
	}

	private void BuyMoreHints() {
		ShowPopUp(GameConfiguration.Instance.HintPoup, "HINT");
	}
	#endregion

	private void BindPlayerBeaten(long players) {
		if (PlayerBeaten != null) {
			PlayerBeaten.text = players.ToString();	
		}
	}

	/// <summary>
	/// Callback from LevelUp: it records the level and tracks a per-level event and a finish event
	/// with the swaps used.
	/// </summary>
	private void SaveFinishLevels(Level level) {
		GameManager.Instance.SlettersSaveGame.FinishedLevels.Add(level.Id);
		AnalyticManager.Instance.Track (new List<EventToTrack>() {
			new EventToTrack() {
				Event = string.Format ("FINISHED_LEVEL_{0}", level.Id),
					Tag = string.Format ("FINISHED_LEVEL_{0}", level.Id)
			},
			new EventToTrack() {
				Event = "LEVEL_FINISH",
					Tag = "LEVEL_FINISH",
					Parameters = new Dictionary<string, object>() {
						{"LEVEL_NUMBER", level.Id.ToString("000")},
						{"SWAPS_USED", _swaps_used}
					}
			}
		});
		// The unique swap event is sent only when at least one swap was used in this play.
		if (_swaps_used > 0) {
			AnalyticManager.Instance.Track(new EventToTrack() {
				Event = "USER_SWAP_UNIQUE",
				Tag = string.Format("USER_SWAP_UNIQUE_{0}", LevelsRegister.Instance.CurrentLevel.Id.ToString("000")),
				Parameters = new Dictionary<string, object>() {
					{"LEVEL_NUMBER", LevelsRegister.Instance.CurrentLevel.Id.ToString("000")}
				},
				Unique = true
			});
		}
	}

	private void SaveFinishStarLevel(Level level) {
		// Saved only when the player stayed within the moves and had no star before.
		if (WasPlayerWinStar () && !_isAlreadyHasStar) {
			GameManager.Instance.SlettersSaveGame.StarsLevels.Add(level.Id);
		}
	}

	/// <summary>
	/// Counts the swap globally and for this play's analytics.
	/// </summary>
	public	void DecreaseSwap() {
		GameManager.Instance.DecreaseSwap();
		_swaps_used++;
	}

	private void OnCheaterDetected() {
		if (GameManager.Instance.CheaterDetected) {
			GoHome();
		}
	}

	/// <summary>
	/// Star when max + paid − total ≥ 0: max 10, paid 5, total 15 gives 0, so yes; total 16 gives
	/// no star.
	/// </summary>
	public bool WasPlayerWinStar () {
		return (_movesMax + _movesPaid - _movesTotal) >= 0 && !_isAlreadyHasStar;
	}

	/// <summary>
	/// Floored at zero: max 10, paid 0, total 12 shows 0, not -2.
	/// </summary>
	public int MovesLeft () {
		return (_movesMax + _movesPaid - _movesTotal) < 0 ? 0 : (_movesMax + _movesPaid - _movesTotal);
	}

	/// <summary>
	/// Called once per completed slide or swap.
	/// </summary>
	void DecreaseMoves () {
		_movesTotal++;
		UpdateMovementPanel ();
	}

	private void UpdateMovementPanel () {
		MovesCounter.text = MovesLeft ().ToString ();
	}

	/// <summary>
	/// Offered only with no moves left, the deal enabled, no earlier offer, no star and the level
	/// not completed; the flag is then set so it shows once.
	/// </summary>
	private void OfferPackOfMoviment () {
		if (MovesLeft() > 0 || !GameConfiguration.Instance.ShowSpecialDealMoreMoves || _alreadyOfferMovesDeal
			|| _isAlreadyHasStar || GameManager.Instance.CompletedLevel) {
			return;
		}

		_alreadyOfferMovesDeal = true;
		GameObject movesPopupPrefab = GameConfiguration.Instance.IAPPoupMoreMovesPurchased;
		// The popup prefab's component is set up with the "5_moves" product before the prefab is
		// handed to the popup manager.
		IAPMovesPopup IAPpopup = movesPopupPrefab.GetComponent<IAPMovesPopup> ();
		IAPpopup.Setup (InAppFactory.GetProduct ("5_moves"));
		ShowPopUp (movesPopupPrefab, string.Empty);
	}

	/// <summary>
	/// Each value waits value × 0.2 s, so 3 shows at 0.6 s and the counter counts up in order.
	/// </summary>
	IEnumerator AnimationMoves (int value) {
		yield return new WaitForSeconds (value * 0.2f);
		MovesCounter.text = value.ToString ();
	}

	/// <summary>
	/// Popups get no buttons here; they are kept so Escape can close them.
	/// </summary>
	private void ShowPopUp(GameObject prefab, string text) {
		List<PopupButton> buttons = new List<PopupButton>();
        _openPopup = PopupManager.Instance.CreatePopup(prefab, text, buttons.ToArray());
	}


	private void OnShowFadePanel(UnityAction callback = null) {
		Observer.OnShowFadePanel(this, GameConfiguration.Instance.PopupFadePanelAlpha, GameConfiguration.Instance.PopupFadePanelInAnimationDuration, GameConfiguration.Instance.PopupFadePanelInAnimationEase, callback:callback);
	}

	/// <summary>
	/// Popup close callbacks use this to fade the panel out with the configured timing.
	/// </summary>
	private void OnHideFadePanel(UnityAction callback = null) {
		Observer.OnHideFadePanel(this, GameConfiguration.Instance.PopupFadePanelOutAnimationDuration, GameConfiguration.Instance.PopupFadePanelOutAnimationEase, callback:callback);
	}

	/// <summary>
	/// Slides GamePanel down by its height plus 20 × scaleFactor (1000 high at scale 2 gives
	/// -1040), revealing the menu; _activePanel switches once the slide ends.
	/// </summary>
	public void GoMenu() {
		_goingHome = true;
		MenuPanel.gameObject.SetActive(true);
		MenuButton.gameObject.SetActive(false);
		FootGap.gameObject.SetActive(true);
		TransitionMenu(() => {
			_activePanel = MenuPanel;
			FootGap.gameObject.SetActive(false);
		},  -GamePanel.rect.height - (20 * Canvas.scaleFactor), GameConfiguration.Instance.GameplaySceneAnimationOutDuration);
	}


	/// <summary>
	/// Slides GamePanel back to 0 and hides the menu once it arrives.
	/// </summary>
	public void GoGameplay() {
		_goingHome = false;
		MenuButton.gameObject.SetActive(true);
		TransitionMenu(() => {
			_activePanel = GamePanel;
			MenuPanel.gameObject.SetActive(false);
		},  0f, GameConfiguration.Instance.GameplayMenuSceneAnimationOutDuration);
    }

	/// <summary>
	/// Tweens GamePanel's y to the given position with the shared out-delay and ease, then runs the
	/// callback.
	/// </summary>
	public void TransitionMenu(UnityAction callback, float position, float duration) {
		DOTween.To(()=> GamePanel.anchoredPosition, x=> GamePanel.anchoredPosition = x, new Vector2(GamePanel.anchoredPosition.x, position), duration)
			.SetDelay(GameConfiguration.Instance.GameplaySceneAnimationOutDelay)
			.SetEase(GameConfiguration.Instance.GameplaySceneAnimationOutEase)
			.OnComplete(() => {
				callback();
			});
	}
}
