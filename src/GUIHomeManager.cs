/*
 * Runs the home screen. Awake builds the menu from the active seasonal event's theme prefab, wires
 * its buttons and resets the current level. When the home scene is loaded, the menu, logo, gift
 * and balloon slide or scale in. Any button first kills all running tweens, then FinalizeScene
 * plays the reverse animations. Only when the menu's exit tween completes does it call the chosen
 * navigation method, which loads the target scene. Each navigation method except the main menu's
 * sends a follow-up event one frame later from a coroutine started on GameManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUIHomeManager : MonoBehaviour
{
    public Canvas Canvas;
    public RectTransform Logo;
    public RectTransform Balloon;
    /// <summary>
    /// Shared by the in and out tweens: the balloon flies in from this anchor's world position and
    /// returns to it on exit.
    /// </summary>
    public RectTransform BallonInitialAnchor;
    public RectTransform Gift;

    public UnityEngine.UI.Text ScoreText;

    /// <summary>
    /// The instantiated theme panel; its enter and exit tweens are sized by its own rect height.
    /// </summary>
    private RectTransform _menu;

    protected void Awake()
    {
		// Takes the first event registered for the current group category, so that list must not
		// be empty for this category.
		SeasonalEvent seasonalEvent = SeasonalEventsRegister.Instance.ActiveEvents [LevelsRegister.Instance.CurrentGroupCategory] [0];

		GameObject createdSkin = Instantiate (seasonalEvent.HomeSceneTheme);
		_menu = createdSkin.GetComponent<RectTransform> ();
		// Passing false keeps the prefab's local anchoring instead of its world position, so the
		// theme lays out inside the canvas.
		_menu.SetParent (Canvas.transform, false);
    
        HomeMenuPanel menu = createdSkin.GetComponent<HomeMenuPanel>();

        menu.PlayButton.Action.AddListener(OnPlayButtonClickHandler);
        menu.SettingsButton.onClick.AddListener(OnSettingsButtonClickHandler);
        menu.StoreButton.onClick.AddListener(OnShopButtonClickHandler);
		menu.EditorButton.onClick.AddListener(OnEditorButtonClickHandler);

        // Clearing the level here means any later screen starts without a selected level until one
        // is assigned, as InnerGoToTutorial does.
        LevelsRegister.Instance.CurrentLevel = null;

		CheckUpGift ();
    }

    protected void OnEnable()
    {
        Observer.LoadHomeScene += OnLoadHomeSceneHandler;
    }

    protected void OnDisable()
    {
        Observer.LoadHomeScene -= OnLoadHomeSceneHandler;
    }

    protected void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    #region Events
    public void OnPlayButtonClickHandler()
    {
        // Stops the intro tweens without completing them, so they don't fight the exit tweens
        // FinalizeScene starts on the same transforms.
        DOTween.KillAll(false);
        FinalizeScene(OpenMainMenu);
    }

    public void OnSettingsButtonClickHandler()
    {
        DOTween.KillAll(false);
        FinalizeScene(GoToSettings);
        Observer.OnButtonOnUI(this);
    }

    public void OnShopButtonClickHandler()
    {
        DOTween.KillAll(false);
        FinalizeScene(GoToShopping);
        Observer.OnButtonOnUI(this);
    }

	public void OnGiftButtonClickHandler()
	{
		DOTween.KillAll(false);
		FinalizeScene(GoToGift);
        Observer.OnButtonOnUI(this);
	}

	public void OnEditorButtonClickHandler()
	{
		DOTween.KillAll(false);
		FinalizeScene(GoToEditor);
        Observer.OnButtonOnUI(this);
	}

    private void OnLoadHomeSceneHandler(object sender, Observer.LoadHomeSceneEventArgs args)
    {
        GameConfiguration gameConfiguration = GameConfiguration.Instance;

        // Moves the background to the configured height with zero delay and zero duration before
        // the intro animations run.
        Observer.OnBackgroundGoToCoordinate(this, gameConfiguration.BackgroundHeightPercentage, false, 0f, 0f, Ease.Linear);

        InitializeScene(args.ShowLogo, args.Logo);
    }

    #endregion

    private void InitializeScene(bool showLogo,RectTransform logo)
    {
        GameConfiguration gameConfiguration = GameConfiguration.Instance;

        SoundManager.Instance.PlayBGMusic(true);

        ScoreText.text = "your WITS IS " + GameManager.Instance.MyWits();

        // With showLogo the logo drops in from 1500 units above its resting place (From plays the
        // tween in reverse); otherwise the supplied logo replaces the Logo field and gets no
        // intro.
        if (showLogo)
        {
            Logo.gameObject.SetActive(true);

            DOTween.To(() => Logo.anchoredPosition, x => Logo.anchoredPosition = x, new Vector2(0f, Logo.anchoredPosition.y + 1500), gameConfiguration.LogoAnimationInDuration)
                .SetDelay(gameConfiguration.LogoAnimationInDelay).SetEase(gameConfiguration.LogoAnimationInEase).From();
        }
        else
        {
            // FinalizeScene animates whatever Logo refers to, so the logo supplied here is the one
            // sent off screen on exit.
            Logo = logo;
        }

        // Slides the gift left by its own width, for example from x 0 to x -200 for a 200-wide
        // rect; FinalizeScene moves it back by the same width.
        DOTween.To(() => { return Gift.anchoredPosition; }, x => { Gift.anchoredPosition = x; }, new Vector2(Gift.anchoredPosition.x - Gift.rect.width, Gift.anchoredPosition.y), gameConfiguration.BackgroundAnimationInDuration)
               .SetDelay(gameConfiguration.BackgroundAnimationInDelay).SetEase(gameConfiguration.BackgroundAnimationInEase);

        // From makes the menu rise from one full height below into its current position.
        DOTween.To(() => { return _menu.anchoredPosition; }, x => { _menu.anchoredPosition = x; }, new Vector2(0, -_menu.rect.height), gameConfiguration.BackgroundAnimationInDuration)
               .SetDelay(gameConfiguration.BackgroundAnimationInDelay).SetEase(gameConfiguration.BackgroundAnimationInEase).From();

        Balloon.DOScale(1f, gameConfiguration.BalloonAnimationInDuration).SetDelay(gameConfiguration.BalloonAnimationInDelay).SetEase(gameConfiguration.BalloonAnimationInEase);
        // From makes the balloon start at the anchor and travel to where it was placed, while
        // DOScale grows it to 1.
        Balloon.DOMove(BallonInitialAnchor.position, gameConfiguration.BalloonAnimationInDuration).From().SetDelay(gameConfiguration.BalloonAnimationInDelay).SetEase(gameConfiguration.BalloonAnimationInEase);
    }

    private void FinalizeScene(UnityEngine.Events.UnityAction callback)
    {
        GameConfiguration gameConfiguration = GameConfiguration.Instance;

        // The out tweens mirror InitializeScene: balloon shrinks back to the anchor, logo goes
        // 1500 up, gift slides right by its width.
        Balloon.DOScale(0f, gameConfiguration.BalloonAnimationOutDuration).SetDelay(gameConfiguration.BalloonAnimationOutDelay).SetEase(gameConfiguration.BalloonAnimationOutEase);
        Balloon.DOMove(BallonInitialAnchor.position, gameConfiguration.BalloonAnimationOutDuration).SetDelay(gameConfiguration.BalloonAnimationOutDelay).SetEase(gameConfiguration.BalloonAnimationOutEase);

        DOTween.To(() => Logo.anchoredPosition, x => Logo.anchoredPosition = x, new Vector2(0f, Logo.anchoredPosition.y + 1500), gameConfiguration.LogoAnimationOutDuration)
                .SetDelay(gameConfiguration.LogoAnimationOutDelay).SetEase(gameConfiguration.LogoAnimationOutEase);

        DOTween.To(() => { return Gift.anchoredPosition; }, x => { Gift.anchoredPosition = x; }, new Vector2(Gift.anchoredPosition.x + Gift.rect.width, Gift.anchoredPosition.y), gameConfiguration.BackgroundAnimationOutDuration)
				.SetDelay(gameConfiguration.BackgroundAnimationOutDelay).SetEase(gameConfiguration.BackgroundAnimationOutEase);

        // Sinks the menu 20 canvas-scaled units below its own height so no edge stays visible. The
        // callback fires only when this tween completes, so navigation waits for the menu's out
        // delay plus duration.
        DOTween.To(() => { return _menu.anchoredPosition; }, x => { _menu.anchoredPosition = x; }, new Vector2(0, -_menu.rect.height - 20 * Canvas.scaleFactor), gameConfiguration.BackgroundAnimationOutDuration)
               .SetDelay(gameConfiguration.BackgroundAnimationOutDelay).SetEase(gameConfiguration.BackgroundAnimationOutEase)
               .OnComplete(() => callback());
    }

    private void OpenMainMenu()
    {
		// Players who haven't finished the tutorial are sent to the Tutorial scene instead of the
		// main menu.
		if (GameManager.Instance.SlettersSaveGame.HasFinishedTutorial) 
		{
			SceneManager.LoadScene ("MainMenu");
		} 
		else 
		{
			SceneManager.LoadScene ("Tutorial");

			// Started on GameManager, not on this object, because the single-mode scene load
			// removes this object and would stop its coroutines.
			GameManager.Instance.StartCoroutine (InnerGoToTutorial ());
		}
    }

	private System.Collections.IEnumerator InnerGoToTutorial()
	{
		// Waits one frame so the newly loaded scene is in place before the level and events are
		// set.
		yield return null;

		// Assigns the group before the level, because the level is read from that group's list;
		// the group must have at least one level.
		LevelsRegister.Instance.CurrentLevelGroup = GroupCategories.Instance.Classic.FistFreeLevelGroup;
		LevelsRegister.Instance.CurrentLevel = LevelsRegister.Instance.CurrentLevelGroup.Levels [0];

		// Sends the attachment event one more frame later, with no panel to attach.
		GameManager.Instance.StartCoroutine (GoToGameplayAfterTutorial ());

		// Marks Gameplay as the scene to go back to from the tutorial.
		Observer.OnSetSceneToGoBack (this, "Gameplay");
	}

	private System.Collections.IEnumerator GoToGameplayAfterTutorial()
	{
		yield return null;

		Observer.OnLoadSceneAttachment (this, null, true);
	}

	private void GoToSettings()
	{
		GameConfiguration gameConfiguration = GameConfiguration.Instance;

		SceneManager.LoadScene("Settings");
		// Sends the background to coordinate 0 using the exit delay, duration and ease, so the
		// background moves while the new scene appears. The shop, gift and editor paths do the
		// same.
		Observer.OnBackgroundGoToCoordinate(this, 0f, true, gameConfiguration.BackgroundAnimationOutDelay, gameConfiguration.BackgroundAnimationOutDuration, gameConfiguration.BackgroundAnimationOutEase);

		GameManager.Instance.StartCoroutine (InnerGoToSettings ());
	}

	private System.Collections.IEnumerator InnerGoToSettings()
	{
		// Waits one frame after the scene load so the loaded scene can receive the event, then
		// sets Home as the scene to return to.
		yield return null;

		Observer.OnSetSceneToGoBack (this, "Home");
	}

	private void GoToShopping()
	{
		SceneManager.LoadScene("Shop");

		GameConfiguration gameConfiguration = GameConfiguration.Instance;

		Observer.OnBackgroundGoToCoordinate(this, 0f,true, gameConfiguration.BackgroundAnimationOutDelay, gameConfiguration.BackgroundAnimationOutDuration, gameConfiguration.BackgroundAnimationOutEase);

        GameManager.Instance.StartCoroutine (InnerGoToShopping ());
	}

    private System.Collections.IEnumerator InnerGoToShopping()
    {
        yield return null;

        Observer.OnSetSceneToGoBack (this, "Home");
    }

	private void GoToGift()
	{
		SceneManager.LoadScene("Gift");

		GameConfiguration gameConfiguration = GameConfiguration.Instance;

		Observer.OnBackgroundGoToCoordinate(this, 0f,true, gameConfiguration.BackgroundAnimationOutDelay, gameConfiguration.BackgroundAnimationOutDuration, gameConfiguration.BackgroundAnimationOutEase);

        GameManager.Instance.StartCoroutine (InnerGoToGift ());
	}

    private System.Collections.IEnumerator InnerGoToGift()
    {
        yield return null;

        Observer.OnSetSceneToGoBack (this, "Home");
    }

	private void CheckUpGift()
	{
		bool hasGift = GameManager.Instance.HasGift ();

		// The gift button is shown only when GameManager reports a gift; otherwise the gift tweens
		// move a hidden object.
		Gift.gameObject.SetActive (hasGift);
	}

	private void GoToEditor()
	{
		SceneManager.LoadScene("Editor");

		GameConfiguration gameConfiguration = GameConfiguration.Instance;

		Observer.OnBackgroundGoToCoordinate(this, 0f, true, gameConfiguration.BackgroundAnimationOutDelay, gameConfiguration.BackgroundAnimationOutDuration, gameConfiguration.BackgroundAnimationOutEase);

        GameManager.Instance.StartCoroutine (InnerGoToEditor ());
	}

    private System.Collections.IEnumerator InnerGoToEditor()
    {
        yield return null;

        Observer.OnSetSceneToGoBack (this, "Home");
    }
}
