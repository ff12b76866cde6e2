/*
 * Holds the game's tunable settings in one Unity ScriptableObject asset: contact and store
 * identifiers, advertising and analytics ids, starting counts for swaps and hints, gift and
 * notification timing, prefab references, and the delay, duration and DOTween ease of the
 * animations in each scene. It has no methods. Every member is a public field that Unity
 * serializes into the asset, so values are set in the Inspector and other code reads the fields
 * directly. Unity stores values by field name, so renaming a field here drops its saved value from
 * existing assets. Fields without an initializer start at zero, false, null or the enum's first
 * member until the asset sets them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// CreateAssetMenu adds this menu name to the editor's Assets &gt; Create menu, and new assets made
/// from it are named GameConfiguration by default. The actual setting values live in such an asset,
/// not in this class.
/// </summary>
[CreateAssetMenu(fileName = "GameConfiguration", menuName = "Create new GameConfiguration")]
public class GameConfiguration : AdvancedScriptableObject<GameConfiguration> 
{
	#region Variables

	// GLOBAL
	[Header("Global")]
	[InspectorName("Contact e-mail")]
	public string ContactEmail;
	/// <summary>
	/// Sits under the Global header with ContactEmail. No code here joins the two strings or checks
	/// their format.
	/// </summary>
	[InspectorName("Contact subject")]
	public string ContactSubject;
	/// <summary>
	/// The Apple and Android store ids are separate strings, so code for one platform reads only
	/// its own field. Neither id is validated here.
	/// </summary>
	[InspectorName("Apple app id")]
	public string AppleAppId;
	/// <summary>
	/// Like its Apple counterpart, this string is stored exactly as typed in the asset, with no
	/// trimming or format check.
	/// </summary>
	[InspectorName("Android app id")]
	public string AndroidAppId;

	// GLOBAL ADVERTISING
	[Header("Global Advertising")]
	[InspectorName("Advertising Apple app id")]
	public string UnityAdvertisingAppleID;
	/// <summary>
	/// The advertising ids use the same per-platform split as the store ids above, but in a
	/// separate pair of fields. A value entered in one pair is not copied to the other.
	/// </summary>
	[InspectorName("Advertising Android app id")]
	public string UnityAdvertisingAndroidID;

	// GLOBAL ANALYTIC
	[Header("Global Analytic")]
	[InspectorName("Analytic Appsflyer app id")]
	public string AppsflyerAppID ;

	// GAMEPLAY CONFIGURATION
	[Header("Gameplay Configuration")]
	[InspectorName("Round Quantity To Show Rate")]
	public long RoundQuantityToShowRate;
	/// <summary>
	/// RoundQuantityToShowRate above is a long while this count is an int. Both are plain counts
	/// with no range check, so zero or a negative value is stored as given.
	/// </summary>
	[InspectorName("Round Quantity To Show Notification")]
	public int RoundQuantityToShowNotification;
	/// <summary>
	/// A plain int whose unit the class neither states nor enforces. The code that reads it decides
	/// how it is measured.
	/// </summary>
	[InspectorName("Time Limit for Rewarded Videos")]
	public int TimeLimitForRewardedVideos;
	/// <summary>
	/// The starting swap count and the hint count below are ints with no lower bound, so a negative
	/// value in the asset is kept as is.
	/// </summary>
	[InspectorName("Initial Quantity of Swaps")]
	public int InitialSwap;
	/// <summary>
	/// Paired with InitialSwap as the other starting allowance. Both are read from the asset as
	/// stored.
	/// </summary>
	[InspectorName("Initial Quantity of Hints")]
	public int InitialHint;
	/// <summary>
	/// The Inspector shows this list as a resizable array. Nothing here sorts its entries, bounds
	/// them or removes duplicates, so a repeated day stays in the list twice.
	/// </summary>
	[InspectorName("Day of Gift")]
	public List<int> DaysOfGift;
	/// <summary>
	/// Another int timing value with no stated unit or minimum, kept beside the gift days it
	/// relates to by name.
	/// </summary>
	[InspectorName("Time Limit for Daily Gifts")]
	public int TimeLimitForDailyGifts;
	/// <summary>
	/// Defaults to false, so the special deal for more moves stays off unless the asset turns it
	/// on.
	/// </summary>
	[InspectorName("Show Special Deal For More Moves")]
	public bool ShowSpecialDealMoreMoves;

	/// <summary>
	/// This header gives the thought-of-day interval its own Inspector section. Like the other
	/// timing ints, it has no unit or lower bound in this class.
	/// </summary>
	[Header("Push Notification Advertising")]
	[InspectorName("Push Notification Thought of Day Interval")]
	public int PushNotificationToughtOfDayInterval;

    // LEVEL SELECT
    [Space(20)]
	[Header("Level group button")]
	[InspectorName("Prefab")] public GameObject LevelGroupPrefab;
	/// <summary>
	/// The Level group prefabs stay null until a prefab is assigned in the asset. Each one is a
	/// separate reference, so replacing one does not affect the others.
	/// </summary>
	[InspectorName("Letter prefab")] public GameObject LevelGroupNameLetterPrefab;
	[InspectorName("Dummy prefab")] public GameObject LevelGroupDummyPrefab;
	[InspectorName("Buy prefab")] public GameObject LevelGroupBuyPrefab;
	/// <summary>
	/// Each animation in this group is a float duration paired with a DOTween Ease. The header
	/// animation also has its own delay, so those three values together describe one tween.
	/// </summary>
	[InspectorName("Anim. in dur.")] public float LevelGroupAnimationInDuration;
	[InspectorName("Anim. in ease")] public Ease LevelGroupAnimationInEase;
	/// <summary>
	/// The out animation has a duration and ease but no delay field, unlike the header animation
	/// below.
	/// </summary>
	[InspectorName("Anim. out dur.")] public float LevelGroupAnimationOutDuration;
	[InspectorName("Anim out ease")] public Ease LevelGroupAnimationOutEase;
	/// <summary>
	/// A delay kept apart from the group's in animation, so the header can start later than the
	/// group itself.
	/// </summary>
	[InspectorName("Header anim delay")] public float LevelGroupHeaderAnimationInDelay;
	[InspectorName("Header anim duration")] public float LevelGroupHeaderAnimationInDuration;
	[InspectorName("Header anim ease")] public Ease LevelGroupHeaderAnimationInEase;
	
	// SLIDER BUTTON
	[Space(20)]
	[Header("Slider buttons")]
	[InspectorName("Anim. dur.")] public float SliderButtonAnimationDuration;
	/// <summary>
	/// Together with the duration above and the ease below, this delay describes one slider button
	/// tween.
	/// </summary>
	[InspectorName("Anim. delay")] public float SliderButtonAnimationDelay;
	[InspectorName("Anim. ease")] public Ease SliderButtonAnimationEase;
	/// <summary>
	/// A separate wait stored with the slider tween. The class does not add it to the duration or
	/// the delay.
	/// </summary>
	[InspectorName("Delay after")] public float SliderButtonAnimationDelayAfter;

	// OPEN LEVEL
	[Space(20)]
	[Header("Open level button")]
	[InspectorName("Prefab")] public GameObject OpenLevelButtonPrefab;

	// WORDS
	[Space(20)]
	[Header("Words")]
	[InspectorName("Prefab")] public GameObject WordPrefab;
	/// <summary>
	/// The marquee prefab sits under the Words header next to WordPrefab as a second, independent
	/// reference.
	/// </summary>
	[InspectorName("Marquee Prefab")] public GameObject MarqueeTextPrefab; 

	// TRIVIA
	[InspectorName("Trivia Word Prefab")] public GameObject TriviaWord;
	/// <summary>
	/// The trivia prefabs have no Header or Space of their own, so the Inspector lists them under
	/// the Words header.
	/// </summary>
	[InspectorName("Trivia Letter Prefab")] public GameObject TriviaLetter;

	// PIECES
	[Space(20)]
	[Header("Pieces prefabs")]
	[InspectorName("Empty space")] public GameObject EmptySpacePrefab;
	/// <summary>
	/// Each suffix from 3 to 6 has the same seven piece kinds, and the grid settings below use the
	/// same suffixes. The class has no lookup by number, so adding a suffix means adding seven
	/// prefab fields here plus a spacing, size and font size.
	/// </summary>
	[InspectorName("Letter 3")] public GameObject LetterPrefab3;
	[InspectorName("Fixed 3")] public GameObject FixedLetterPrefab3;
	[InspectorName("Block 3")] public GameObject BlockPrefab3;
	[InspectorName("Heavy 3")] public GameObject HeavyPrefab3;
	[InspectorName("Light 3")] public GameObject LightPrefab3;
	[InspectorName("Jump 3")] public GameObject JumpingPrefab3;
	[InspectorName("Sidescroller 3")] public GameObject SidescrollerPrefab3;

	/// <summary>
	/// The suffix 4 set, in the same order as suffix 3: letter, fixed, block, heavy, light, jump
	/// and sidescroller.
	/// </summary>
	[InspectorName("Letter 4")] public GameObject LetterPrefab4;
	[InspectorName("Fixed 4")] public GameObject FixedLetterPrefab4;
	[InspectorName("Block 4")] public GameObject BlockPrefab4;
	[InspectorName("Heavy 4")] public GameObject HeavyPrefab4;
	[InspectorName("Light 4")] public GameObject LightPrefab4;
	[InspectorName("Jump 4")] public GameObject JumpingPrefab4;
	[InspectorName("Sidescroller 4")] public GameObject SidescrollerPrefab4;

	/// <summary>
	/// The suffix 5 set, in the same seven-kind order.
	/// </summary>
	[InspectorName("Letter 5")] public GameObject LetterPrefab5;
	[InspectorName("Fixed 5")] public GameObject FixedLetterPrefab5;
	[InspectorName("Block 5")] public GameObject BlockPrefab5;
	[InspectorName("Heavy 5")] public GameObject HeavyPrefab5;
	[InspectorName("Light 5")] public GameObject LightPrefab5;
	[InspectorName("Jump 5")] public GameObject JumpingPrefab5;
	[InspectorName("Sidescroller 5")] public GameObject SidescrollerPrefab5;

	/// <summary>
	/// The suffix 6 set, the last of the four parallel groups.
	/// </summary>
	[InspectorName("Letter 6")] public GameObject LetterPrefab6;
	[InspectorName("Fixed 6")] public GameObject FixedLetterPrefab6;
	[InspectorName("Block 6")] public GameObject BlockPrefab6;
	[InspectorName("Heavy 6")] public GameObject HeavyPrefab6;
	[InspectorName("Light 6")] public GameObject LightPrefab6;
	[InspectorName("Jump 6")] public GameObject JumpingPrefab6;
	[InspectorName("Sidescroller 6")] public GameObject SidescrollerPrefab6;

	// GRID CONFIGURATION
	[Space(20)]
	[Header("Grid configuration")]
	[InspectorName("Spacing 3")] public float PiecesSpacing3;
	/// <summary>
	/// Spacing and size are floats while font size is an int. There is one such trio per suffix,
	/// matching the piece prefab sets above.
	/// </summary>
	[InspectorName("Size 3")] public float PieceSize3;
	[InspectorName("Font size 3")] public int PieceFontSize3;

	/// <summary>
	/// The suffix 4 trio. Nothing here keeps these values consistent with the other suffixes.
	/// </summary>
	[InspectorName("Spacing 4")] public float PiecesSpacing4;
	[InspectorName("Size 4")] public float PieceSize4;
	[InspectorName("Font size 4")] public int PieceFontSize4;

	/// <summary>
	/// The suffix 5 trio, stored the same way.
	/// </summary>
	[InspectorName("Spacing 5")] public float PiecesSpacing5;
	[InspectorName("Size 5")] public float PieceSize5;
	[InspectorName("Font size 5")] public int PieceFontSize5;

	/// <summary>
	/// The suffix 6 trio, read by the field names PiecesSpacing6, PieceSize6 and PieceFontSize6.
	/// </summary>
	[InspectorName("Spacing 5")] public float PiecesSpacing6;
	[InspectorName("Size 5")] public float PieceSize6;
	[InspectorName("Font size 5")] public int PieceFontSize6;

	// SLIDE PIECE
	[Space(20)]
	[Header("Slide piece")]
	[InspectorName("Anim. dur.")] public float SlidePieceAnimationDuration;
	/// <summary>
	/// The slide tween's ease, paired with the single duration above and with no delay.
	/// </summary>
	[InspectorName("Anim. ease")] public Ease SlidePieceAnimationEase;

	// SWITCH PIECES
	[Space(20)]
	[Header("Switch piece")]
	[InspectorName("Grid spacing")] public float SwitchPieceGridSpacing;
	/// <summary>
	/// Start, stop and the switch itself each have their own duration and ease. DelayToSwitchPieces
	/// is a separate value kept with the switch tween.
	/// </summary>
	[InspectorName("Start anim. dur.")] public float StartSwitchPieceAnimationDuration;
	[InspectorName("Start anim. ease")] public Ease StartSwitchPieceAnimationEase;
	[InspectorName("Stop anim. dur.")] public float StopSwitchPieceAnimationDuration;
	[InspectorName("Stop anim. ease")] public Ease StopSwitchPieceAnimationEase;
	[InspectorName("Switch anim. delay")] public float DelayToSwitchPieces;
	[InspectorName("Switch anim. dur.")] public float SwitchPieceAnimationDuration;
	[InspectorName("Switch anim. ease")] public Ease SwitchPieceAnimationEase;
	/// <summary>
	/// There are two scale factors, so the first and second pieces of a switch can be scaled by
	/// different amounts. A factor of 1 would be stored like any other float.
	/// </summary>
	[InspectorName("First scale factor")] public float SwitchFirstPieceScaleFactor;
	[InspectorName("Second scale factor")] public float SwitchSecondPieceScaleFactor;

	// SHAKE PIECE
	[Space(20)]
	[Header("Shake piece")]
	[InspectorName("Max angle")] public float ShakePieceMaxAngle;
	/// <summary>
	/// ShakePieceMaxAngle above is a float with no bound, and it is stored together with this
	/// duration and the ease below.
	/// </summary>
	[InspectorName("Anim. dur.")] public float ShakePieceAnimationDuration;
	[InspectorName("Anim. ease")] public Ease ShakePieceAnimationEase;

	// FINISH LEVEL
	[Space(20)]
	[Header("Finish level")]
	[InspectorName("Initial delay")] public float FinishLevelInitialDelay;
	/// <summary>
	/// The finish sequence keeps an initial delay, delays between pieces and between words, and a
	/// final delay as separate values. The class does not add them into a total.
	/// </summary>
	[InspectorName("Pieces delay")] public float FinishLevelDelayBetweenPieces;
	[InspectorName("Words delay")] public float FinishLevelDelayBetweenWords;
	[InspectorName("Anim. dur.")] public float FinishLevelAnimationDuration;
	[InspectorName("Anim. ease")] public Ease FinishLevelAnimationEase;
	/// <summary>
	/// A plain float multiplier for the finish animation, stored without a range check.
	/// </summary>
	[InspectorName("Scale factor")] public float FinishLevelAnimationScaleFactor;
	[InspectorName("Final delay")] public float FinishLevelDelayToCompleteLevel;
	/// <summary>
	/// The marvelous balloon has its own delay, duration and ease, plus a separate post delay
	/// below.
	/// </summary>
	[InspectorName("Marvelous Balloon anim delay")] public float MarvelousBalloonAnimationDelay;
	[InspectorName("Marvelous Balloon anim dur.")] public float MarvelousBalloonAnimationDuration;
	[InspectorName("Marvelous Balloon anim ease")] public Ease MarvelousBalloonAnimationEase;
	[InspectorName("Post Marvelous Balloon delay")] public float PostMarvelousBalloonDelay;

	// EXIT LEVEL
	[Space(20)]
	[Header("Exit level")]
	[InspectorName("Delay to go to Home")] public float ExitLevelGoToHomeDelay;
	
	// POPUPS
	[Space(20)]
	[Header("Popup")]
	[InspectorName("Prefab")] public GameObject PopupPrefab;
	/// <summary>
	/// The popup button prefabs are separate references for plain, IAP and IAP-with-ads buttons.
	/// Each stays null until it is assigned.
	/// </summary>
	[InspectorName("Button prefab")] public GameObject PopupButtonPrefab;
	[InspectorName("Button IAP prefab")] public GameObject PopupButtonIAPPrefab;
	[InspectorName("Button IAP Ads prefab")] public GameObject PopupButtonIAPAdsPrefab;
	/// <summary>
	/// SwapPoup, HintPoup and the IAPPoup fields are used under these names. Renaming them would
	/// drop their assigned prefabs from the asset.
	/// </summary>
	[InspectorName("Swap Popup")] public GameObject SwapPoup;
	[InspectorName("Hint Popup")] public GameObject HintPoup;
	[InspectorName("IAP Popup Purchased")] public GameObject IAPPoupPurchased;
	[InspectorName("IAP Popup Gift Purchased")] public GameObject IAPPoupGiftPurchased;
	[InspectorName("IAP Popup More Moves Purchased")] public GameObject IAPPoupMoreMovesPurchased;
	/// <summary>
	/// Opening a popup uses a delay, a duration and an ease. Closing uses its own duration and
	/// ease, and its delay field comes after them.
	/// </summary>
	[InspectorName("Anim. open init.")] public float PopupAnimationDelayOpenDuration;
	[InspectorName("Anim. open dur.")] public float PopupAnimationOpenDuration;
	[InspectorName("Anim. open ease")] public Ease PopupAnimationOpenEase;
	[InspectorName("Anim. close dur.")] public float PopupAnimationCloseDuration;
	[InspectorName("Anim. close ease")] public Ease PopupAnimationCloseEase;
	/// <summary>
	/// The close delay, the counterpart of PopupAnimationDelayOpenDuration.
	/// </summary>
	[InspectorName("Anim. close init.")] public float PopupAnimationDelayCloseDuration;
	// ***************************
	// ** POPUP - FADE PANEL
	// ***************************
	[Space(20)]
	[Header("Fade panel")]
	[InspectorName("Prefab")] public GameObject FadePanelPrefab;
	/// <summary>
	/// FadePanelColor has its own alpha channel, and PopupFadePanelAlpha is a separate float. The
	/// class does not combine the two.
	/// </summary>
	[InspectorName("Color")] public Color FadePanelColor;
	[InspectorName("Alpha")] public float PopupFadePanelAlpha;
	/// <summary>
	/// The fade panel's in and out tweens each have a duration and ease but no delay field.
	/// </summary>
	[InspectorName("Anim. in dur.")] public float PopupFadePanelInAnimationDuration;
	[InspectorName("Anim. in ease")] public Ease PopupFadePanelInAnimationEase;
	[InspectorName("Anim. out dur.")] public float PopupFadePanelOutAnimationDuration;
	[InspectorName("Anim. out ease")] public Ease PopupFadePanelOutAnimationEase;
	
	// ***************************
	// ** BOOTSTRAP SCENE
	// ***************************
	[Space(20)]
	[Header("Bootstrap scene")]
	[InspectorName("Initial delay")] public float BootstrapInitialDelay;
	/// <summary>
	/// The bootstrap logo tween's delay, separate from the scene's initial delay above and its
	/// final delay below.
	/// </summary>
	[InspectorName("Logo anim. delay")] public float BootstrapSceneLogoAnimationDelay;
	[InspectorName("Logo anim. dur.")] public float BootstrapSceneLogoAnimationDuration;
	[InspectorName("Logo anim. ease")] public Ease BootstrapSceneLogoAnimationEase;
	/// <summary>
	/// The background in tween for the bootstrap scene: delay, duration and ease.
	/// </summary>
	[InspectorName("BG anim. in delay")] public float BootstrapBackgroundAnimationInDelay;
	[InspectorName("BG anim. in duration")] public float BootstrapBackgroundAnimationInDuration;
	[InspectorName("BG anim. in ease")] public Ease BootstrapBackgroundAnimationInEase;
	/// <summary>
	/// A final wait stored after the logo and background values. It is not added to either tween
	/// here.
	/// </summary>
	[InspectorName("Final delay")] public float BootstrapSceneFinalDelay;

	// ***************************
	// ** HOME SCENE
	// ***************************
	[Space(20)]
	[Header("Home scene")]
	[InspectorName("BG anim. in delay")] public float BackgroundAnimationInDelay;
	/// <summary>
	/// The Home scene stores an in and an out tween for the background, logo and balloon, each with
	/// a delay, duration and ease. That makes eighteen fields in six triples.
	/// </summary>
	[InspectorName("BG anim. in dur.")] public float BackgroundAnimationInDuration;
	[InspectorName("BG anim. in ease")] public Ease BackgroundAnimationInEase;
	[InspectorName("BG anim. out delay")] public float BackgroundAnimationOutDelay;
	[InspectorName("BG anim. out dur.")] public float BackgroundAnimationOutDuration;
	[InspectorName("BG anim. out ease")] public Ease BackgroundAnimationOutEase;
	/// <summary>
	/// The logo's in and out triples follow the same layout as the background's.
	/// </summary>
	[InspectorName("Logo anim. in delay")] public float LogoAnimationInDelay;
	[InspectorName("Logo anim. in dur.")] public float LogoAnimationInDuration;
	[InspectorName("Logo anim. in ease")] public Ease LogoAnimationInEase;
	[InspectorName("Logo anim. out delay")] public float LogoAnimationOutDelay;
	[InspectorName("Logo anim. out dur.")] public float LogoAnimationOutDuration;
	[InspectorName("Logo anim. out ease")] public Ease LogoAnimationOutEase;
	/// <summary>
	/// The balloon's in and out triples close the Home scene group.
	/// </summary>
	[InspectorName("Balloon anim. in delay")] public float BalloonAnimationInDelay;
	[InspectorName("Balloon anim. in dur.")] public float BalloonAnimationInDuration;
	[InspectorName("Balloon anim. in ease")] public Ease BalloonAnimationInEase;
	[InspectorName("Balloon anim. out delay")] public float BalloonAnimationOutDelay;
	[InspectorName("Balloon anim. out dur.")] public float BalloonAnimationOutDuration;
	[InspectorName("Balloon anim. out ease")] public Ease BalloonAnimationOutEase;

	// ***************************
	// ** MAIN MENU SCENE
	// ***************************
	[Space(20)]
	[Header("Main menu scene")]
	[InspectorName("BG percentage")] public float MainMenuSceneBackgroundPercentage;
	/// <summary>
	/// The main menu background has in and out tweens, each with a delay, duration and ease. The
	/// percentage above is a float with no range check.
	/// </summary>
	[InspectorName("BG anim. in delay")] public float MainMenuSceneBackgroundAnimationDelay;
	[InspectorName("BG anim. in dur.")] public float MainMenuSceneBackgroundAnimationDuration;
	[InspectorName("BG anim. in ease")] public Ease MainMenuSceneBackgroundAnimationEase;
	[InspectorName("BG anim. out delay")] public float MainMenuSceneBackgroundAnimationOutDelay;
	[InspectorName("BG anim. out dur.")] public float MainMenuSceneBackgroundAnimationOutDuration;
	[InspectorName("BG anim. out ease")] public Ease MainMenuSceneBackgroundAnimationOutEase;
	

	// ***************************
	// ** LEVEL SELECT SCENE
	// ***************************
	[Space(20)]
	[Header("Level selection scene")]
	[InspectorName("Button anim. in delay")] public float LevelSelectionAnimationInitialDelay;
	/// <summary>
	/// Besides the starting duration and delay, there are separate decrement fields. The class does
	/// no arithmetic with them, so how they change values from button to button is decided by the
	/// code that reads them.
	/// </summary>
	[InspectorName("Button anim. in dur.")] public float LevelSelectionAnimationInitialDuration;
	[InspectorName("Button anim. in dur. decrement")] public float LevelSelectionAnimationDurationDecrement;
	[InspectorName("Button anim. in delay decrement")] public float LevelSelectionAnimationDelayDecrement;
	[InspectorName("Button anim. in ease")] public Ease LevelSelectionAnimationEase;
	/// <summary>
	/// The level group out tween uses its own delay, duration and ease, separate from the in values
	/// above.
	/// </summary>
	[InspectorName("Button anim. out delay")] public float LevelSelectionSceneLevelGroupAnimationOutDelay;
	[InspectorName("Button anim. out dur.")] public float LevelSelectionSceneLevelGroupAnimationOutDuration;
	[InspectorName("Button anim. out ease")] public Ease LevelSelectionSceneLevelGroupAnimationOutEase;
	/// <summary>
	/// The top bar has in and out triples of its own, so it can move independently of the buttons.
	/// </summary>
	[InspectorName("Top bar anim. in delay")] public float LevelSelectionTopBarAnimationInDelay;
	[InspectorName("Top bar anim. in dur.")] public float LevelSelectionTopBarAnimationInDuration;
	[InspectorName("Top bar anim. in ease")] public Ease LevelSelectionTopBarAnimationInEase;
	[InspectorName("Top bar anim. out delay")] public float LevelSelectionTopBarAnimationOutDelay;
	[InspectorName("Top bar anim. out dur.")] public float LevelSelectionTopBarAnimationOutDuration;
	[InspectorName("Top bar anim. out ease")] public Ease LevelSelectionTopBarAnimationOutEase;

	// ***************************
	// ** LEVEL SELECT BACKGROUND
	// ***************************
	[InspectorName("BG height (%)")] public float LevelSelectionSceneBackgroundPercentage;
	/// <summary>
	/// These background fields have no Header of their own, so the Inspector shows them under Level
	/// selection scene.
	/// </summary>
	[InspectorName("BG anim. in delay")] public float LevelSelectionSceneBackgroundAnimationInDelay;
	[InspectorName("BG anim. in dur.")] public float LevelSelectionSceneBackgroundAnimationInDuration;
	[InspectorName("BG anim. in ease")] public Ease LevelSelectionSceneBackgroundAnimationInEase;
	[InspectorName("BG anim. out delay")] public float LevelSelectionSceneBackgroundAnimationOutDelay;
	[InspectorName("BG anim. out dur.")] public float LevelSelectionSceneBackgroundAnimationOutDuration;
	[InspectorName("BG anim. out ease")] public Ease LevelSelectionSceneBackgroundAnimationOutEase;
	
	// ***************************
	// ** GAMEPLAY SCENE
	// ***************************
	[Space(20)]
	[Header("Gameplay scene")]
	[InspectorName("Anim. in delay")] public float GameplaySceneAnimationInDelay;
	/// <summary>
	/// The gameplay scene's in and out tweens each have a delay, duration and ease.
	/// </summary>
	[InspectorName("Anim. in dur.")] public float GameplaySceneAnimationInDuration;
	[InspectorName("Anim. in ease")] public Ease GameplaySceneAnimationInEase;
	[InspectorName("Anim. out delay")] public float GameplaySceneAnimationOutDelay;
	[InspectorName("Anim. out dur.")] public float GameplaySceneAnimationOutDuration;
	[InspectorName("Anim. out ease")] public Ease GameplaySceneAnimationOutEase;
	/// <summary>
	/// The home button's out tween is kept apart from the scene's out tween, so it can run with
	/// different timing.
	/// </summary>
	[InspectorName("Home button anim. out delay")] public float GameplaySceneHomeButtonAnimationOutDelay;
	[InspectorName("Home button anim. out dur.")] public float GameplaySceneHomeButtonAnimationOutDuration;
	[InspectorName("Home button anim. out ease")] public Ease GameplaySceneHomeButtonAnimationOutEase;

	// ***************************
	// ** GAMEPLAY BACKGROUND
	// ***************************
	[InspectorName("BG anim. in delay")] public float GameplaySceneBackgroundAnimationInDelay;
	/// <summary>
	/// Like the level selection background, these fields appear under the Gameplay scene header
	/// because they add none of their own.
	/// </summary>
	[InspectorName("BG anim. in dur.")] public float GameplaySceneBackgroundAnimationInDuration;
	[InspectorName("BG anim. in ease")] public Ease GameplaySceneBackgroundAnimationInEase;
	[InspectorName("BG anim. out delay")] public float GameplaySceneBackgroundAnimationOutDelay;
	[InspectorName("BG anim. out dur.")] public float GameplaySceneBackgroundAnimationOutDuration;
	[InspectorName("BG anim. out ease")] public Ease GameplaySceneBackgroundAnimationOutEase;

	// ***************************
	// ** GAMEPLAY - WORDS PANEL
	// ***************************
	[InspectorName("Words panel anim. in delay")] public float WordsPanelAnimationInDelay;
	/// <summary>
	/// Unlike most fields here, the words panel values have initializers: duration 1 and
	/// Ease.Linear. Unity uses them for newly created assets and for assets saved before the field
	/// existed. Otherwise the saved value wins.
	/// </summary>
	[InspectorName("Words panel anim. in dur.")] public float WordsPanelAnimationInDuration = 1;
	[InspectorName("Words panel anim. in ease")] public Ease WordsPanelAnimationInEase = Ease.Linear;
	[InspectorName("Words panel anim. out delay")] public float WordsPanelAnimationOutDelay;
	[InspectorName("Words panel anim. out dur.")] public float WordsPanelAnimationOutDuration = 1;
	[InspectorName("Words panel anim. out ease")] public Ease WordsPanelAnimationOutEase = Ease.Linear;

	// ***************************
	// ** GAMEPLAY - WORDS BUTTON
	// ***************************
	[InspectorName("Words button anim. dur.")] public float WordsButtonAnimationDuration = 60;
	[InspectorName("Words button scroll interval.")] public float WordsButtonScrollInterval = 2;

	// ***************************
	// ** GAMEPLAY - MENU SCENE
	// ***************************
	[InspectorName("Menu Anim. out dur.")] public float GameplayMenuSceneAnimationOutDuration;
	
	// ***************************
	// ** GAMEPLAY - TUTORIAL BUTTON
	// ***************************
	[InspectorName("Tutorial Button Big")] public GameObject TutorialButtonBig;
	/// <summary>
	/// The tutorial, swap and hint button prefabs come in big and small variants, except the hint
	/// button. All of them appear under the Gameplay scene header.
	/// </summary>
	[InspectorName("Tutorial Button Small")] public GameObject TutorialButtonSmall;
	[InspectorName("Swap Button Big")] public GameObject SwapButtonBig;
	[InspectorName("Swap Button Small")] public GameObject SwapButtonSmall;
	[InspectorName("Hint Button ")] public GameObject HintButton;

	// ***************************
	// ** FINISH LEVEL SCENE
	// ***************************
	[Space(20)]
	[Header("Finish level scene")]
	[InspectorName("BG anim. out delay")] public float FinishLevelSceneBackgroundAnimationOutDelay;
	/// <summary>
	/// The finish level scene's background has only an out triple. The scene's own in and out
	/// triples come after it.
	/// </summary>
	[InspectorName("BG anim. out dur.")] public float FinishLevelSceneBackgroundAnimationOutDuration;
	[InspectorName("BG anim. out ease")] public Ease FinishLevelSceneBackgroundAnimationOutEase;
	/// <summary>
	/// The scene's in tween for finish level: delay, duration and ease.
	/// </summary>
	[InspectorName("Anim. in delay")] public float FinishLevelSceneAnimationInDelay;
	[InspectorName("Anim. in dur.")] public float FinishLevelSceneAnimationInDuration;
	[InspectorName("Anim. in ease")] public Ease FinishLevelSceneAnimationInEase;
	[InspectorName("Anim. out delay")] public float FinishLevelSceneAnimationOutDelay;
	[InspectorName("Anim. out dur.")] public float FinishLevelSceneAnimationOutDuration;
	[InspectorName("Anim. out ease")] public Ease FinishLevelSceneAnimationOutEase;
	
	// ***************************
	// ** FINISH FREE PAID LEVEL SCENE
	// ***************************
	[Space(20)]
	[Header("Finish free paid scene")]
	[InspectorName("BG perncentage")] public float FinishFreePaidSceneBackgroundPercentage;
	/// <summary>
	/// Under the same header as the percentage above are one background delay, duration and ease,
	/// with no in/out split.
	/// </summary>
	[InspectorName("BG anim. delay")] public float FinishFreePaidSceneBackgroundDelay;
	[InspectorName("BG anim. dur")] public float FinishFreePaidSceneBackgroundDuration;
	[InspectorName("BG anim. ease")] public Ease FinishFreePaidSceneBackgroundEase;
	
	// ***************************
	// ** SETTINGS SCENE
	// ***************************
	[Space(20)]
	[Header("Settings scene")]
	[InspectorName("BG anim. out delay")] public float SettingsSceneBackgroundAnimationOutDelay;
	/// <summary>
	/// The settings scene follows the same pattern as finish level: a background out triple, then
	/// in and out triples for the scene.
	/// </summary>
	[InspectorName("BG anim. out dur.")] public float SettingsSceneBackgroundAnimationOutDuration;
	[InspectorName("BG anim. out ease")] public Ease SettingsSceneBackgroundAnimationOutEase;
	[InspectorName("Anim. in delay")] public float SettingsSceneAnimationInDelay;
	[InspectorName("Anim. in dur.")] public float SettingsSceneAnimationInDuration;
	[InspectorName("Anim. in ease")] public Ease SettingsSceneAnimationInEase;
	[InspectorName("Anim. out delay")] public float SettingsSceneAnimationOutDelay;
	[InspectorName("Anim. out dur.")] public float SettingsSceneAnimationOutDuration;
	[InspectorName("Anim. out ease")] public Ease SettingsSceneAnimationOutEase;
	
	// ***************************
	// ** SHOP SCENE
	// ***************************
	[Space(20)]
	[Header("Shop scene")]
	[InspectorName("BG anim. out delay")] public float ShopSceneBackgroundAnimationOutDelay;
	/// <summary>
	/// The shop scene uses the same nine-field pattern as the settings scene.
	/// </summary>
	[InspectorName("BG anim. out dur.")] public float ShopSceneBackgroundAnimationOutDuration;
	[InspectorName("BG anim. out ease")] public Ease ShopSceneBackgroundAnimationOutEase;
	[InspectorName("Anim. in delay")] public float ShopSceneAnimationInDelay;
	[InspectorName("Anim. in dur.")] public float ShopSceneAnimationInDuration;
	[InspectorName("Anim. in ease")] public Ease ShopSceneAnimationInEase;
	[InspectorName("Anim. out delay")] public float ShopSceneAnimationOutDelay;
	[InspectorName("Anim. out dur.")] public float ShopSceneAnimationOutDuration;
	[InspectorName("Anim. out ease")] public Ease ShopSceneAnimationOutEase;
	
	// ***************************
	// ** TUTORIAL SCENE
	// ***************************
	[Space(20)]
	[Header("Tutorial scene")]
	[InspectorName("BG anim. out delay")] public float TutorialSceneBackgroundAnimationOutDelay;
	/// <summary>
	/// The tutorial scene uses that pattern too, with a separate slide duration and ease added at
	/// the end.
	/// </summary>
	[InspectorName("BG anim. out dur.")] public float TutorialSceneBackgroundAnimationOutDuration;
	[InspectorName("BG anim. out ease")] public Ease TutorialSceneBackgroundAnimationOutEase;
	[InspectorName("Anim. in delay")] public float TutorialSceneAnimationInDelay;
	[InspectorName("Anim. in dur.")] public float TutorialSceneAnimationInDuration;
	[InspectorName("Anim. in ease")]	public Ease TutorialSceneAnimationInEase;
	[InspectorName("Anim. out delay")] public float TutorialSceneAnimationOutDelay;
	[InspectorName("Anim. out dur.")] public float TutorialSceneAnimationOutDuration;
	[InspectorName("Anim. out ease")] public Ease TutorialSceneAnimationOutEase;
	/// <summary>
	/// The slide tween is stored apart from the scene's in and out tweens, so changing one does not
	/// change the other.
	/// </summary>
	[InspectorName("Tutorial slide dur.")] public float TutorialSlideDuration;
	[InspectorName("Tutorial slide ease")] public Ease TutorialSlideEase;
	
	// ***************************
	// ** GIFT SCENE
	// ***************************
	[Space(20)]
	[Header("Gift scene")]
	[InspectorName("BG anim. out delay")] public float GiftSceneBackgroundAnimationOutDelay;
	/// <summary>
	/// The gift scene repeats the same nine-field pattern of background out, scene in and scene
	/// out.
	/// </summary>
	[InspectorName("BG anim. out dur.")] public float GiftSceneBackgroundAnimationOutDuration;
	[InspectorName("BG anim. out ease")] public Ease GiftSceneBackgroundAnimationOutEase;
	[InspectorName("Anim. in delay")] public float GiftSceneAnimationInDelay;
	[InspectorName("Anim. in dur.")] public float GiftSceneAnimationInDuration;
	[InspectorName("Anim. in ease")] public Ease GiftSceneAnimationInEase;
	[InspectorName("Anim. out delay")] public float GiftSceneAnimationOutDelay;
	[InspectorName("Anim. out dur.")] public float GiftSceneAnimationOutDuration;
	[InspectorName("Anim. out ease")] public Ease GiftSceneAnimationOutEase;
	
	// ***************************
	// ** BACKGROUND
	// ***************************
	[Space(20)]
	[Header("Background")]
	[InspectorName("BG anim. delay")] public float BackgroundAnimationDelay;
	/// <summary>
	/// The shared background tween has a delay and duration here, and its ease field is named
	/// BackgroudAnimationEase. Renaming that field would drop its saved value.
	/// </summary>
	[InspectorName("BG anim. dur.")] public float BackgroundAnimationDuration;
	[InspectorName("BG anim. ease")] public Ease BackgroudAnimationEase;
	/// <summary>
	/// Full and collapsed background heights are separate floats. Nothing here checks that the
	/// collapsed value is the smaller one.
	/// </summary>
	[InspectorName("BG height (%)")] public float BackgroundHeightPercentage;
	[InspectorName("BG collapsed (%)")] public float BackgroundHeightCollapsedPercentage;
	
	// ***************************
	// ** SEASONAL EVENTS
	// ***************************
	[Space(20)]
	[Header("Seasonal events")]
	[InspectorName("Default event")] public SeasonalEvent DefaultEvent;
	
	// ***************************
	// ** EDITOR LEVEL SCENE
	// ***************************
	[Space(20)]
	[Header("Editor Level scene")]
	[InspectorName("BG anim. out delay")] public float EditorLevelSceneBackgroundAnimationOutDelay;
	/// <summary>
	/// The editor level scene uses the same background-out, scene-in and scene-out layout as the
	/// other scenes.
	/// </summary>
	[InspectorName("BG anim. out dur.")] public float EditorLevelSceneBackgroundAnimationOutDuration;
	[InspectorName("BG anim. out ease")] public Ease EditorLevelSceneBackgroundAnimationOutEase;
	[InspectorName("Anim. in delay")] public float EditorLevelSceneAnimationInDelay;
	[InspectorName("Anim. in dur.")] public float EditorLevelSceneAnimationInDuration;
	[InspectorName("Anim. in ease")] public Ease EditorLevelSceneAnimationInEase;
	[InspectorName("Anim. out delay")] public float EditorLevelSceneAnimationOutDelay;
	[InspectorName("Anim. out dur.")] public float EditorLevelSceneAnimationOutDuration;
	[InspectorName("Anim. out ease")] public Ease EditorLevelSceneAnimationOutEase;
	/// <summary>
	/// Stored as a plain string with no format check. Empty or null values are not handled here.
	/// </summary>
	[InspectorName("Editor external link")] public string EditorLevelExternalLink;

	#endregion Variables
}
