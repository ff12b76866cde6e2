/*
 * Runs the end-of-level screen: when a panel arrives through Observer.LoadSceneAttachment, the
 * main panel slides into view carrying it, and then the Gameplay scene is unloaded. From there
 * Escape or the home button slides everything out and loads Home, the share button asks for a
 * screenshot and shares it, and the next button shows an advert whose callback, GoToNextLevel,
 * moves the level register forward. GoToNextLevel then loads MainMenu, or loads Like or Words
 * additively after subscribing a one-shot transition handler to the same attachment event. Click
 * flags and _hidden stop repeated input from starting two transitions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;

public class GUIFinishLevelManager : ColorMonoBehaviour
{
	// INSPECTOR
	public bool IsUnlockScreen;
	public Canvas Canvas;
	public RectTransform MainPanel;
	public Text PhraseText;
	public Text AuthorText;
	public RectTransform FootGap;
	public SkeletonGraphic AnimationBuddy;
	public GameObject NextButton;
	public GameObject ShareButton;

	// VARS
	public UniShare _uniShare;
	/// <summary>
	/// Set only by the home button; Update checks it together with _goingHome, so the button and
	/// Escape never both start GoHome.
	/// </summary>
	protected bool _homeButtonClicked;
	/// <summary>
	/// Set on the first next-button tap, so only one advert and one GoToNextLevel callback are
	/// requested.
	/// </summary>
	protected bool _nextButtonClicked;
	/// <summary>
	/// Set by GoToNextLevel so that Update ignores Escape once the screen is leaving for the next
	/// level.
	/// </summary>
	protected bool _hidden;
	/// <summary>
	/// Assigned in Start and read by the popup button callbacks and the fade helpers, so those rely
	/// on Start having run.
	/// </summary>
	protected GameConfiguration _conf;
	private bool _goingHome;

	// UNITY CALLS
	protected void Awake()
	{
		Setup();
	}

	protected void Start()
	{
		// The skin and the looping celebration animation are only applied when there is a current
		// level group.
		if(LevelsRegister.Instance.CurrentLevelGroup != null && AnimationBuddy != null)
		{
			AnimationBuddy.AnimationState.AddAnimation(0, "celebrating", true, 0f);
			AnimationBuddy.Skeleton.SetSkin(LevelsRegister.Instance.CurrentLevelGroup.Skin);
		}

		// The next button is hidden when the current group is still locked (outside the unlock
		// screen) and the next group is missing or locked, and also when there is no current
		// group; otherwise it keeps its scene state.
		if(LevelsRegister.Instance.CurrentLevelGroup != null && !IsUnlockScreen &&
			!GroupCategories.Instance.GetLevelOrder(LevelsRegister.Instance.CurrentLevelGroup.GroupCategory).IsUnlocked(LevelsRegister.Instance.CurrentLevelGroup))
		{
			LevelGroup nextLevelGroup = LevelsRegister.Instance.GetNextLevelGroup();
			if(nextLevelGroup == null ||	!GroupCategories.Instance.GetLevelOrder(nextLevelGroup.GroupCategory).IsUnlocked(nextLevelGroup))
			{
				NextButton.SetActive(false);
			}
		}
		else if(LevelsRegister.Instance.CurrentLevelGroup == null)
		{
			NextButton.SetActive(false);
		}

		// The same method fills all three delegate slots, so whichever one the advertising manager
		// calls ends in GoToNextLevel.
		AdvertisingManager.Instance.SetDelegate(GoToNextLevel, GoToNextLevel, GoToNextLevel);

		_conf = GameConfiguration.Instance;
	}

	protected void OnEnable()
	{
		// InitializeScene removes this handler on its first call, so later attachment events, such
		// as the one InnerGoToNextLevel raises, do not run the initialization again.
		Observer.LoadSceneAttachment += OnLoadSceneAttachmentSceneInitializationHandler;
		Observer.GetScreenshot += OnGetScreenshotHandler;
	}

	protected void OnDisable()
	{
		Observer.LoadSceneAttachment -= OnLoadSceneAttachmentSceneInitializationHandler;
		Observer.GetScreenshot -= OnGetScreenshotHandler;
	}

	protected void Update()
	{
		if(_hidden)
		{
			return;
		}

		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape is read every frame, so this flag keeps repeated presses, or a press after the
			// home button, from starting GoHome more than once.
			if(_goingHome || _homeButtonClicked)
			{
				return;
			}
			_goingHome = true;
			GoHome();
		}
	}

	// MANAGE SCENE LOADING
	protected void OnLoadSceneAttachmentSceneInitializationHandler(object sender, Observer.LoadSceneAttachmentEventArgs args)
	{
		InitializeScene(args.PanelToAttach);
	}

	protected void OnLoadSceneAttachmentTransitionToWordsScene(object sender, Observer.LoadSceneAttachmentEventArgs args)
	{
		TransitionToWordsScene(args.PanelToAttach);
	}

	protected void OnLoadSceneAttachmentTransitionToLikeScene(object sender, Observer.LoadSceneAttachmentEventArgs args)
	{
		TransitionToLikeScene(args.PanelToAttach);
	}

	protected void OnGetScreenshotHandler(object sender, Observer.GetScreenshotEventArgs args)
	{
		// The screenshot comes from GUIFinishLevelShareManager, which raises GetScreenshot after
		// the share button's TakeScreenshot request.
		_uniShare.ShareText = "Play Sletters! - wordgame.example";
		_uniShare.ShareScreenshot(args.Screenshot);
	}

	// CALL BACKS
	public void OnHomeButtonClick()
	{
		// Guards against double taps, or a tap after Escape, starting two exit tweens and two scene
		// loads.
		if(_homeButtonClicked || _goingHome)
		{
			return;
		}

		_homeButtonClicked = true;

		Observer.OnButtonOnUI(this);
		GoHome();
	}

	public void OnShareButtonClick()
	{
		// Starts the round trip: the share manager renders its camera a frame later and answers
		// through GetScreenshot, which reaches OnGetScreenshotHandler.
		Observer.OnTakeScreenshot(this);
	}

	public void OnNextButtonClick()
	{
		if(_nextButtonClicked)
		{
			return;
		}

		_nextButtonClicked = true;

		AdvertisingManager.Instance.Show(AdvertsingType.VIDEO_INTERSTITIAL, AdvertsingZone.INTERSTITIAL_ZONE,
		                                 GoToNextLevel, GameManager.Instance.CanShowAds());
	}

	// PRIVATE METHODS
	private void Setup()
	{
		SetupColors(LevelsRegister.Instance.CurrentLevelGroup);
	}

	private void InitializeScene(RectTransform panelToAttach)
	{
		// Unsubscribing first keeps initialization to a single run per screen.
		Observer.LoadSceneAttachment -= OnLoadSceneAttachmentSceneInitializationHandler;

		if(AuthorText != null && PhraseText != null)
		{
			Phrases phrases = Phrases.Instance;
			// Random.Range with ints excludes the maximum, so index falls in [0, Count);
			// Phrases.List must not be empty.
			int index = Random.Range(0, phrases.List.Count);
			PhraseText.text = phrases.List[index].Text;
			AuthorText.text = phrases.List[index].Author;

			// Sends the chosen phrase to the share manager so the shared image shows the same
			// text.
			Observer.OnSetScreenshotMessage(this, PhraseText.text, AuthorText.text);
		}

		GameConfiguration config = GameConfiguration.Instance;
		panelToAttach.SetParent(MainPanel, false);
		// The incoming panel becomes a child placed just under one MainPanel height above its
		// origin (height 1920 gives y 1918), so it moves with MainPanel as that slides to y 0.
		panelToAttach.anchoredPosition = new Vector2(0f, MainPanel.rect.height - 2f);
		DOTween.To(() => MainPanel.anchoredPosition,
		           x => MainPanel.anchoredPosition = x,
		           new Vector2(MainPanel.anchoredPosition.x, 0f), config.FinishLevelSceneAnimationInDuration)
			.SetDelay(config.FinishLevelSceneAnimationInDelay)
			.SetEase(config.FinishLevelSceneAnimationInEase)
			.OnComplete(()=>
			{
				// The old panel is destroyed and Gameplay unloaded only once the slide has
				// finished, so the panel stays visible during the tween.
				Destroy(panelToAttach.gameObject);
				SceneManagerUtil.UnloadScene("Gameplay");
			});
	}

	private void GoHome()
	{
		GameConfiguration config = GameConfiguration.Instance;
		// The background and the panel use the same delay, duration and ease, so both move out
		// together.
		Observer.OnBackgroundGoToCoordinate(this, config.BackgroundHeightPercentage, true, config.FinishLevelSceneBackgroundAnimationOutDelay,
		                                    config.FinishLevelSceneBackgroundAnimationOutDuration, config.FinishLevelSceneBackgroundAnimationOutEase);

		DOTween.To(() => MainPanel.anchoredPosition,
		           x => MainPanel.anchoredPosition = x,
		           new Vector2(MainPanel.anchoredPosition.x, -MainPanel.sizeDelta.y),
		    		config.FinishLevelSceneBackgroundAnimationOutDuration)
			.SetDelay(config.FinishLevelSceneBackgroundAnimationOutDelay)
			.SetEase(config.FinishLevelSceneBackgroundAnimationOutEase)
			.OnComplete(()=>
			{
				// Run on GameManager, because coroutines owned by this object stop when the Home
				// load replaces its scene.
				GameManager.Instance.StartCoroutine(InnerGoHome());
			});
	}

	private IEnumerator InnerGoHome()
	{
		SceneManager.LoadScene("Home");
		// LoadScene finishes on the next frame, so waiting one frame lets Home's objects exist
		// before OnLoadHomeScene is raised.
		yield return null;
		Observer.OnLoadHomeScene(this, true);
	}

	private void Share()
	{
		Debug.Log("Share!");
	}

	protected void GoToNextLevel()
	{
		LevelsRegister.Instance.CurrentLevelGroup = LevelsRegister.Instance.GetNextLevelGroup();
		LevelsRegister.Instance.CurrentLevel = LevelsRegister.Instance.GetNextLevel();
		Observer.OnButtonOnUI(this);
		// Scenes load on the next frame, so this also stops Escape from starting GoHome in the
		// meantime.
		_hidden = true;

		AdvertisingManager.Instance.UnLoad();

		if(GameManager.Instance.ShowNotificationPopup())
		{
			// The notification popup is shown in addition to whichever scene branch below runs.
			ShowPopUp("Start each day with a positive thought!");
		}

		// On the first completion the tutorial flag is saved and MainMenu replaces all scenes,
		// skipping the Like and Words transitions.
		if(!GameManager.Instance.SlettersSaveGame.HasFinishedTutorial)
		{
			GameManager.Instance.SlettersSaveGame.HasFinishedTutorial = true;
			GameManager.Instance.LocalSaveGame();
			SceneManager.LoadScene("MainMenu");
		}
		else if(GameManager.Instance.CanShowRate())
		{
			// Background moves to coordinate 0 with no delay over 0.6 s, linearly.
			Observer.OnBackgroundGoToCoordinate(this, 0f, true, 0f, 0.6f, Ease.Linear);

			if(FootGap != null)
			{
				FootGap.gameObject.SetActive(false);
			}
			// Subscribed before the additive load so the Like transition handler is already
			// listening when the attachment event is raised.
			Observer.LoadSceneAttachment += OnLoadSceneAttachmentTransitionToLikeScene;
			SceneManager.LoadScene("Like", LoadSceneMode.Additive);
		}
		else
		{
			Observer.LoadSceneAttachment += OnLoadSceneAttachmentTransitionToWordsScene;
			SceneManager.LoadScene("Words", LoadSceneMode.Additive);
			// Words is loaded additively, and the coroutine then raises the attachment event with
			// MainPanel one frame later, once the load has run.
			StartCoroutine(InnerGoToNextLevel());
		}
	}

	protected IEnumerator InnerGoToNextLevel()
	{
		yield return null;
		Observer.OnLoadSceneAttachment(this, MainPanel);
	}

	private void TransitionToWordsScene(RectTransform panelToAttach)
	{
		Observer.LoadSceneAttachment -= OnLoadSceneAttachmentTransitionToWordsScene;

		GameConfiguration config = GameConfiguration.Instance;
		panelToAttach.SetParent(MainPanel, false);
		// The new panel is placed one MainPanel height below and MainPanel is tweened up by that
		// height, so with height 1920 the child at -1920 ends where MainPanel started when that
		// was y 0.
		panelToAttach.anchoredPosition = new Vector2(0f, -MainPanel.rect.height);
		DOTween.To(() => (Vector3)MainPanel.anchoredPosition,
		           x => MainPanel.anchoredPosition = x,
		           new Vector3(MainPanel.anchoredPosition.x, MainPanel.rect.height, 0f),
		    	   config.FinishLevelSceneAnimationOutDuration)
			.SetDelay(config.FinishLevelSceneAnimationOutDelay)
			.SetEase(config.FinishLevelSceneAnimationOutEase);
	}

	private void TransitionToLikeScene(RectTransform panelToAttach)
	{
		// Same as TransitionToWordsScene except for which one-shot handler it removes.
		Observer.LoadSceneAttachment -= OnLoadSceneAttachmentTransitionToLikeScene;

		GameConfiguration config = GameConfiguration.Instance;
		panelToAttach.SetParent(MainPanel, false);
		panelToAttach.anchoredPosition = new Vector2(0f, -MainPanel.rect.height);
		DOTween.To(() => (Vector3)MainPanel.anchoredPosition,
		           x => MainPanel.anchoredPosition = x,
		           new Vector3(MainPanel.anchoredPosition.x, MainPanel.rect.height, 0f),
		           config.FinishLevelSceneAnimationOutDuration)
			.SetDelay(config.FinishLevelSceneAnimationOutDelay)
			.SetEase(config.FinishLevelSceneAnimationOutEase);
	}

	protected void ShowPopUp(string text)
	{
		List<PopupButton> buttons = new List<PopupButton>()
		{
			new PopupButton 
			{ 
				Text = "Yes",
				Prefab = GameConfiguration.Instance.PopupButtonPrefab,
				Action = (popup) =>
				{
					// Yes closes the popup, then hides the fade panel and enables and initializes
					// push notifications; No only hides the fade panel.
					popup.Close(() =>
					            {
						Observer.OnHideFadePanel(this, _conf.PopupFadePanelOutAnimationDuration, _conf.PopupFadePanelOutAnimationEase);
						PushNotificationManager.Instance.Enable();
						PushNotificationManager.Instance.Init();
					});
				}
			},
			new PopupButton 
			{ 
				Text = "No",
				Prefab = GameConfiguration.Instance.PopupButtonPrefab,
				Action = (popup) =>
				{
					popup.Close(() => 
					            {
						Observer.OnHideFadePanel(this, _conf.PopupFadePanelOutAnimationDuration, _conf.PopupFadePanelOutAnimationEase);
					});
				}
			}
		};
		PopupManager.Instance.CreatePopup(text, buttons.ToArray());
	}

	// FADE CALL BACKS
	private void OnShowFadePanel(UnityEngine.Events.UnityAction callback = null)
	{
		Observer.OnShowFadePanel(this, _conf.PopupFadePanelAlpha, _conf.PopupFadePanelInAnimationDuration,
		                         _conf.PopupFadePanelInAnimationEase, true, callback);
	}

	private void OnHideFadePanel(UnityEngine.Events.UnityAction callback = null)
	{
		Observer.OnHideFadePanel(this, _conf.PopupFadePanelOutAnimationDuration, _conf.PopupFadePanelOutAnimationEase, true, callback);
	}
}
