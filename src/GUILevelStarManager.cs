/*
 * Runs the level-complete star screen. Awake applies the current group's colours and skin and
 * starts the star animations. The first LoadSceneAttachment event attaches the previous screen's
 * panel, slides everything into view, then destroys that panel and unloads Gameplay. The next
 * button shows an interstitial ad, and every ad outcome leads to GoToNextLevel. That method
 * advances the level and then either returns to the main menu or additively loads the Like or
 * Words scene. It swaps in a one-shot handler that slides the new panel up from below.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Spine.Unity;

public class GUILevelStarManager : ColorMonoBehaviour
{
    public RectTransform MainPanel;

    public SkeletonGraphic AnimationBuddy;

	/// <summary>
	/// Plays the star scene animation in Awake, alongside the skeleton animation.
	/// </summary>
	public Animator starAnimator;

    public UniShare UniShare;

    private bool _nextButtonClicked;

    #region MonoBehaviour's methods
    protected void Awake()
    {
        Setup();
    }

    private void Start()
    {
        // The same method is registered for all three ad delegates, so the game moves on whatever
        // the ad result is.
        AdvertisingManager.Instance.SetDelegate(GoToNextLevel, GoToNextLevel, GoToNextLevel);
    }

    protected void OnEnable()
    {
        Observer.LoadSceneAttachment += OnLoadSceneAttachmentSceneInitializationHandler;
        Observer.GetScreenshot += OnGetScreenshotHandler;
    }

    protected void OnDisable()
    {
        Observer.LoadSceneAttachment -= OnLoadSceneAttachmentSceneInitializationHandler;
        Observer.GetScreenshot -= OnGetScreenshotHandler;
    }
    #endregion

    #region Events
    private void OnLoadSceneAttachmentSceneInitializationHandler(object sender, Observer.LoadSceneAttachmentEventArgs args)
    {
        InitializeScene(args.PanelToAttach);
    }

    private void OnLoadSceneAttachmentTransitionToWordsScene(object sender, Observer.LoadSceneAttachmentEventArgs args)
    {
        TransitionToWordsScene(args.PanelToAttach);
    }

	private void OnLoadSceneAttachmentTransitionToLikeScene(object sender, Observer.LoadSceneAttachmentEventArgs args)
	{
		TransitionToLikeScene (args.PanelToAttach);
	}

    private void OnGetScreenshotHandler(object sender, Observer.GetScreenshotEventArgs args)
    {
        UniShare.ShareText = "Play Sletters! - wordgame.example";
        UniShare.ShareScreenshot(args.Screenshot);
    }

    public void OnShareButtonClick()
    {
        Observer.OnTakeScreenshot(this);
    }

    public void OnNextButtonClick()
    {
        // Guards against double taps; the flag is only ever set to true in this class, so the
        // button acts once per screen.
        if (_nextButtonClicked)
        {
            return;
        }

        _nextButtonClicked = true;

        // GoToNextLevel is passed as the completion callback; the last argument decides whether an
        // ad may actually be shown.
        AdvertisingManager.Instance.Show(AdvertsingType.VIDEO_INTERSTITIAL, AdvertsingZone.INTERSTITIAL_ZONE, GoToNextLevel, GameManager.Instance.CanShowAds());
    }
    #endregion

    #region Private methods
    private void Setup()
    {
        SetupColors(LevelsRegister.Instance.CurrentLevelGroup);

        AnimationBuddy.Skeleton.SetSkin(LevelsRegister.Instance.CurrentLevelGroup.Skin);

		// Queues a looping star animation on track 0, starting 1.5 seconds after the current one.
		AnimationBuddy.AnimationState.AddAnimation (0, "starsecond", true, 1.5f);
		starAnimator.Play ("starScene");
    }

    private void InitializeScene(RectTransform panelToAttach)
    {
        // Unsubscribes itself first, so only the first attachment event sets up the scene and
        // later events reach the transition handlers.
        Observer.LoadSceneAttachment -= OnLoadSceneAttachmentSceneInitializationHandler;

        GameConfiguration gameConfiguration = GameConfiguration.Instance;

        panelToAttach.SetParent(MainPanel, false);
        // Places the incoming panel just above this panel's top edge, 2 units lower, so the two
        // overlap slightly while MainPanel slides down to y 0.
        panelToAttach.anchoredPosition = new Vector2(0f, MainPanel.rect.height - 2);

        DOTween.To(() => MainPanel.anchoredPosition, (x) => { MainPanel.anchoredPosition = x; }, new Vector2(MainPanel.anchoredPosition.x, 0f), gameConfiguration.FinishLevelSceneAnimationInDuration)
               .SetDelay(gameConfiguration.FinishLevelSceneAnimationInDelay)
               .SetEase(gameConfiguration.FinishLevelSceneAnimationInEase)
                .OnComplete(() =>
                {
                    // Once the slide ends, the old panel is off screen, so it is destroyed and the
                    // Gameplay scene unloaded.
                    Destroy(panelToAttach.gameObject);

                    SceneManagerUtil.UnloadScene("Gameplay");
                });
    }


    private void GoToNextLevel()
    {
        // Advances the group before asking for the next level, and the level lookup runs after
        // that assignment.
        LevelsRegister.Instance.CurrentLevelGroup = LevelsRegister.Instance.GetNextLevelGroup();
        LevelsRegister.Instance.CurrentLevel = LevelsRegister.Instance.GetNextLevel();

        Observer.OnButtonOnUI(this);

        AdvertisingManager.Instance.UnLoad();

        if (GameManager.Instance.ShowNotificationPopup()) {
            ShowPopUp ("Start each day with a positive thought!");
        }

        // The first completed level after the tutorial marks it finished, saves locally, and
        // replaces the whole scene with the main menu.
        if (!GameManager.Instance.SlettersSaveGame.HasFinishedTutorial) {
            GameManager.Instance.SlettersSaveGame.HasFinishedTutorial = true;
            GameManager.Instance.LocalSaveGame();
            SceneManager.LoadScene("MainMenu");
        }
        else if (GameManager.Instance.CanShowRate()) {
            Observer.OnBackgroundGoToCoordinate(this, 0, true, 0, 0.6f, Ease.Linear);
            // The handler is added before the additive load, so it is already listening when the
            // Like scene sends its attachment event.
            Observer.LoadSceneAttachment += OnLoadSceneAttachmentTransitionToLikeScene;
            SceneManager.LoadScene("Like", LoadSceneMode.Additive);
        } else {
            Observer.LoadSceneAttachment += OnLoadSceneAttachmentTransitionToWordsScene;
            SceneManager.LoadScene("Words", LoadSceneMode.Additive);
            // The coroutine waits one frame, so the Words scene is loaded before the attachment
            // event is raised.
            StartCoroutine(InnerGoToNextLevel());
        }
    }

    private System.Collections.IEnumerator InnerGoToNextLevel()
    {
        yield return null;

        // Raises the attachment event with this screen's MainPanel as the panel to hand over.
        Observer.OnLoadSceneAttachment(this, MainPanel, false);
    }

    private void TransitionToWordsScene(RectTransform panelToAttach)
    {
        Observer.LoadSceneAttachment -= OnLoadSceneAttachmentTransitionToWordsScene;

        GameConfiguration gameConfiguration = GameConfiguration.Instance;

		panelToAttach.SetParent(MainPanel, false);
		// Puts the new panel one full height below, then MainPanel rises by that height. With a
		// height of 1920, the panel sits at -1920 inside MainPanel and MainPanel ends at +1920, so
		// the new panel lands at 0.
		panelToAttach.anchoredPosition = new Vector2(0f, -MainPanel.rect.height);

        DOTween.To(() => MainPanel.anchoredPosition, (x) => { MainPanel.anchoredPosition = x; }, new Vector2(MainPanel.anchoredPosition.x, MainPanel.rect.height), gameConfiguration.FinishLevelSceneAnimationOutDuration)
				.SetDelay(gameConfiguration.FinishLevelSceneAnimationOutDelay)
               .SetEase(gameConfiguration.FinishLevelSceneAnimationOutEase);
        }

	private void TransitionToLikeScene(RectTransform panelToAttach)
	{
		// One-shot like the Words transition: it removes itself so a later attachment event
		// doesn't trigger it again.
		Observer.LoadSceneAttachment -= OnLoadSceneAttachmentTransitionToLikeScene;

		GameConfiguration gameConfiguration = GameConfiguration.Instance;

		panelToAttach.SetParent(MainPanel, false);
		panelToAttach.anchoredPosition = new Vector2(0f, -MainPanel.rect.height);

		DOTween.To(() => MainPanel.anchoredPosition, (x) => { MainPanel.anchoredPosition = x; }, new Vector2(MainPanel.anchoredPosition.x, MainPanel.rect.height), gameConfiguration.FinishLevelSceneAnimationOutDuration)
			.SetDelay(gameConfiguration.FinishLevelSceneAnimationOutDelay)
			.SetEase(gameConfiguration.FinishLevelSceneAnimationOutEase);
	}

    private void ShowPopUp(string text)
    {
        List<PopupButton> buttons = new List<PopupButton>
        {
            new PopupButton
            {
                Text = "Yes",
                Prefab = GameConfiguration.Instance.PopupButtonPrefab,
                Action = (Popup popup) =>
                {
                    // Yes closes the popup first, then in the close callback hides the fade panel
                    // and enables and initialises push notifications.
                    popup.Close(delegate {
                        Observer.OnHideFadePanel(this, GameConfiguration.Instance.PopupFadePanelOutAnimationDuration, GameConfiguration.Instance.PopupFadePanelOutAnimationEase);
                        PushNotificationManager.Instance.Enable();
                        PushNotificationManager.Instance.Init();
                    });
                }
            },
            new PopupButton
            {
                Text = "No",
                Prefab = GameConfiguration.Instance.PopupButtonPrefab,
                Action = (Popup popup) =>
                {
                    // No only closes the popup and hides the fade panel; notifications stay as
                    // they were.
                    popup.Close(delegate {
                        Observer.OnHideFadePanel(this, GameConfiguration.Instance.PopupFadePanelOutAnimationDuration, GameConfiguration.Instance.PopupFadePanelOutAnimationEase); });
                }
            },
        };

        PopupManager.Instance.CreatePopup(text, buttons.ToArray());
    }

    private void OnShowFadePanel(UnityAction callback = null)
    {
        // Shows the fade panel at the configured popup alpha with the popup's in-animation timing,
        // and passes the optional callback along.
        Observer.OnShowFadePanel(this, GameConfiguration.Instance.PopupFadePanelAlpha, GameConfiguration.Instance.PopupFadePanelInAnimationDuration, GameConfiguration.Instance.PopupFadePanelInAnimationEase, true, callback);
    }

    private void OnHideFadePanel(UnityAction callback = null)
    {
        Observer.OnHideFadePanel(this, GameConfiguration.Instance.PopupFadePanelOutAnimationDuration, GameConfiguration.Instance.PopupFadePanelOutAnimationEase, true, callback);
    }
    #endregion
}
