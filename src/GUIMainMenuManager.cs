/*
 * Drives the main menu. Awake slides the top bar down and the main panel up into place with
 * DOTween From tweens. Start fills the score texts from the save game and moves the background to
 * the menu position. Choosing Classic, Trivia or Riddle stores the category in LevelsRegister,
 * plays the out animation and then loads GroupsMenu. Back or Escape also moves the background,
 * plays the same out animation, loads Home and one frame later raises OnLoadHomeScene.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GUIMainMenuManager : MonoBehaviour
{
    public Canvas Canvas;
    public RectTransform MainPanel;
    public RectTransform TopBar;
    // MyWit
    public Text ScoreText;
    // Completed level
    public Text GroupsText;

    // Classic
    public Text ClassicScore;
    // Trivia
    public Text TriviaScore;
    // Riddle
    public Text RiddleScore;


    /// <summary>
    /// Set by Escape and the back button; the category buttons do not check it.
    /// </summary>
    private bool _goingHome;

    // Use this for initialization
    public void Awake()
    {
        InitializeScene();
    }

    // Use this for initialization
    public void Start()
    {
        Setup();
    }

    protected void Update()
    {
        if (!Input.GetKeyUp(KeyCode.Escape))
        {
            return;
        }

        if (_goingHome)
        {
            return;
        }
        // Escape and the back button share this guard, so GoBack runs once while the exit
        // animation is running.
        _goingHome = true;
        GoBack();
    }

    public void OnButtonBackClickHandler()
    {
        if (_goingHome)
        {
            return;
        }
        _goingHome = true;
        GoBack();
    }

    public void OnButtonClassicClickHandler()
    {
        OpenClassics();
    }
    public void OnButtonTriviaClickHandler()
    {
        OpenTrivia();
    }
    public void OnButtonRiddleClickHandler()
    {
        OpenRiddle();
    }

    private void OpenClassics()
    {
        // The category is stored before the out animation starts, and GroupsMenu loads only when
        // the MainPanel tween completes.
        LevelsRegister.Instance.CurrentGroupCategory = GroupCategory.Classic;
        FinalizeScene(
            () =>
            {
                SceneManager.LoadScene("GroupsMenu");
            });
    }
    private void OpenTrivia()
    {
        LevelsRegister.Instance.CurrentGroupCategory = GroupCategory.Trivia;
        FinalizeScene(
            () =>
            {
                SceneManager.LoadScene("GroupsMenu");
            });
    }
    private void OpenRiddle()
    {
        LevelsRegister.Instance.CurrentGroupCategory = GroupCategory.Riddles;
        FinalizeScene(
            () =>
            {
                SceneManager.LoadScene("GroupsMenu");
            });
    }

    private void Setup()
    {
        SaveGame data = GameManager.Instance.SlettersSaveGame;
        ScoreText.text = string.Format("My Wits. {0}", GameManager.Instance.MyWits());
		// Classic
        var classicLevelIds = LevelsRegister.Instance.LevelGroups[GroupCategory.Classic].SelectMany(g => g.AggregatedLevels.Select(lvl => lvl.Id)).ToList();
        // Intersect yields distinct ids, so FinishedLevels {a, b, b, z} against Classic ids {a, b,
        // c} shows 2/3.
        int score = GameManager.Instance.SlettersSaveGame.FinishedLevels.Intersect(classicLevelIds).Count();
        ClassicScore.text = string.Format("{0}/{1}", score, classicLevelIds.Count);
        // Trivia
        var triviaLevelIds = LevelsRegister.Instance.LevelGroups[GroupCategory.Trivia].SelectMany(g => g.AggregatedLevels.Select(lvl => lvl.Id)).ToList();
        score = GameManager.Instance.SlettersSaveGame.FinishedLevels.Intersect(triviaLevelIds).Count();
        TriviaScore.text = string.Format("{0}/{1}", score, triviaLevelIds.Count);
        // Riddle
        var riddleLevelIds = LevelsRegister.Instance.LevelGroups[GroupCategory.Riddles].SelectMany(g => g.AggregatedLevels.Select(lvl => lvl.Id)).ToList();
        score = GameManager.Instance.SlettersSaveGame.FinishedLevels.Intersect(riddleLevelIds).Count();
        RiddleScore.text = string.Format("{0}/{1}", score, riddleLevelIds.Count);

        // Complete level
        GroupsText.text = string.Format("Completed levels. {0}/{1}", data.FinishedLevels.Count, LevelsRegister.Instance.LevelGroups.Values.ToList().SelectMany(g => g.Select(lvl => lvl)).SelectMany(g => g.AggregatedLevels.Select(lvl => lvl)).ToList().Count());

        // Uses the same delay, duration and ease config values as MainPanel's entry tween in
        // InitializeScene, so the background and panel move together.
        Observer.OnBackgroundGoToCoordinate(
            this,
            GameConfiguration.Instance.MainMenuSceneBackgroundPercentage,
            true,
            GameConfiguration.Instance.MainMenuSceneBackgroundAnimationDelay,
            GameConfiguration.Instance.MainMenuSceneBackgroundAnimationDuration,
            GameConfiguration.Instance.MainMenuSceneBackgroundAnimationEase, null);
    }

    private void InitializeScene()
    {
        // From() makes the bar start one bar height above its resting place and slide down into
        // it; the height is in canvas units, so it is multiplied by scaleFactor as in FinalizeScene.
        TopBar.DOMoveY(TopBar.transform.position.y + TopBar.rect.height * Canvas.scaleFactor, GameConfiguration.Instance.LevelSelectionTopBarAnimationInDuration)
            .SetDelay(GameConfiguration.Instance.LevelSelectionTopBarAnimationInDelay)
            .SetEase(GameConfiguration.Instance.LevelSelectionTopBarAnimationInEase)
            .From();
        // From() starts the panel one scaled panel height below its resting place and raises it;
        // e.g. rect height 1920 with scaleFactor 0.5 starts it 960 world units lower.
        MainPanel.DOMoveY(MainPanel.transform.position.y - MainPanel.rect.height * Canvas.scaleFactor, GameConfiguration.Instance.MainMenuSceneBackgroundAnimationDuration)
            .SetDelay(GameConfiguration.Instance.MainMenuSceneBackgroundAnimationDelay)
            .SetEase(GameConfiguration.Instance.MainMenuSceneBackgroundAnimationEase)
            .From();
    }

    /// <summary>
    /// The callback fires only from MainPanel's OnComplete; the TopBar tween uses the same out
    /// delay and duration, so both finish together.
    /// </summary>
    private void FinalizeScene(UnityAction callback)
    {
        // Without From(), this moves the bar from where it rests up one scaled bar height,
        // reversing the entry tween.
        TopBar.DOMoveY(TopBar.transform.position.y + TopBar.rect.height * Canvas.scaleFactor, GameConfiguration.Instance.MainMenuSceneBackgroundAnimationOutDuration)
            .SetDelay(GameConfiguration.Instance.MainMenuSceneBackgroundAnimationOutDelay)
            .SetEase(GameConfiguration.Instance.MainMenuSceneBackgroundAnimationOutEase);

        MainPanel.DOMoveY(MainPanel.transform.position.y - MainPanel.rect.height * Canvas.scaleFactor, GameConfiguration.Instance.MainMenuSceneBackgroundAnimationOutDuration)
            .SetDelay(GameConfiguration.Instance.MainMenuSceneBackgroundAnimationOutDelay)
            .SetEase(GameConfiguration.Instance.MainMenuSceneBackgroundAnimationOutEase)
            .OnComplete(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
    }

    private void GoBack()
    {
        // The background moves to BackgroundHeightPercentage with the same out delay, duration and
        // ease as the panel tweens.
        Observer.OnBackgroundGoToCoordinate(
            this,
            GameConfiguration.Instance.BackgroundHeightPercentage,
            true,
            GameConfiguration.Instance.MainMenuSceneBackgroundAnimationOutDelay,
            GameConfiguration.Instance.MainMenuSceneBackgroundAnimationOutDuration,
            GameConfiguration.Instance.MainMenuSceneBackgroundAnimationOutEase, null);

        FinalizeScene(
            () =>
            {
                // The coroutine runs on GameManager rather than this object, which goes away when
                // the single-mode load of Home replaces this scene.
                GameManager.Instance.StartCoroutine(InnerGoBack());
            });
    }

    private IEnumerator InnerGoBack()
    {
        SceneManager.LoadScene("Home");
        // SceneManager.LoadScene finishes loading in the next frame, so the yield lets Home be
        // present before OnLoadHomeScene is raised.
        yield return null;
        Observer.OnLoadHomeScene(this, true, null);
    }
}
