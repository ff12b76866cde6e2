/*
 * Slides the editor-level panel in and out, and on leaving loads whichever scene was named through
 * the SetSceneToGoBack event. While the component is enabled, that event stores the target scene
 * name, and the name "Home" also plays the entrance slide. Escape or the back button starts a
 * fixed chain: the panel slides out, then the background moves, then the scene loads. One frame
 * later a notification is sent to the newly loaded scene. A separate button opens the external
 * link from the configuration.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GUIEditorLevelManager : MonoBehaviour
{
    public RectTransform MainPanel;
    /// <summary>
    /// Set only by the SetSceneToGoBack event, so it stays null until that event arrives.
    /// </summary>
    private string SceneToGoBack;
    /// <summary>
    /// Shared guard for Escape and the back button; it is never reset, so the exit runs at most
    /// once per instance.
    /// </summary>
    private bool _goingHome;

    protected void OnEnable()
    {
        Observer.SetSceneToGoBack += OnSetSceneToGoBackHandler;
    }

    protected void OnDisable()
    {
        Observer.SetSceneToGoBack -= OnSetSceneToGoBackHandler;
    }

    protected void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape is ignored after the first press or the back button so the exit animation
            // and scene load run only once.
            if (_goingHome) return;
            _goingHome = true;
            GoBack();
        }
    }


    public void OnGoBackButtonClickHandler()
    {
        if (_goingHome) return;
        _goingHome = true;
        GoBack();
    }

    public void OnGoEditorLevelLinkButtonClickHandler()
    {
        GoEditorLevelLink();
    }

    private void OnSetSceneToGoBackHandler(object sender, Observer.SetSceneToGoBackEventArgs args)
    {
        SetSceneToGoBack(args.SceneToGoBack);
    }

    private void SetSceneToGoBack(string goBackScene)
    {
        SceneToGoBack = goBackScene;
        // Only "Home" plays the slide-in; any other name is just stored for GoBack.
        switch (goBackScene)
        {
            case "Home":
                InitializeScene();
                break;
        }
    }

    private void GoEditorLevelLink()
    {
        Application.OpenURL(GameConfiguration.Instance.EditorLevelExternalLink);
    }

    private void GoBack()
    {
        // Each step starts in the completion callback of the step before it, so the scene never
        // loads mid-animation.
        FinalizeScene(delegate()
        {
            Observer.OnBackgroundGoToCoordinate(this,
                GameConfiguration.Instance.BackgroundHeightPercentage, true,
                GameConfiguration.Instance.EditorLevelSceneBackgroundAnimationOutDelay,
                GameConfiguration.Instance.EditorLevelSceneBackgroundAnimationOutDuration,
                GameConfiguration.Instance.EditorLevelSceneBackgroundAnimationOutEase,
                delegate()
                {
                    SceneManager.LoadScene(SceneToGoBack);
                    // The coroutine runs on GameManager rather than on this component, which
                    // belongs to the scene being replaced.
                    GameManager.Instance.StartCoroutine(InnerGoBack(SceneToGoBack));
                });
        });
    }

    private IEnumerator InnerGoBack(string scene)
    {
        // The one-frame wait lets the scene requested with LoadScene finish loading, so its
        // listeners hear the event. Scene names other than these two get no event.
        if (scene == "Gameplay")
        {
            yield return null;
            Observer.OnLoadSceneAttachment(this, null, true);
        }
        else if (scene == "Home")
        {
            yield return null;
            Observer.OnLoadHomeScene(this, true, null);
        }
    }

    private void InitializeScene()
    {
        // From() plays the tween in reverse: the panel starts one width to the right and ends
        // where it is now, e.g. x 0 and width 800 slides from 800 to 0.
        MainPanel
            .DOLocalMoveX(MainPanel.localPosition.x + MainPanel.sizeDelta.x,
                GameConfiguration.Instance.EditorLevelSceneAnimationInDuration)
            .SetDelay(GameConfiguration.Instance.EditorLevelSceneAnimationInDelay)
            .SetEase(GameConfiguration.Instance.EditorLevelSceneAnimationInEase)
            .From();
    }

    private void FinalizeScene(UnityAction callback)
    {
        // Slides one panel width to the left; the optional callback runs only after the tween
        // completes.
        MainPanel
            .DOLocalMoveX(MainPanel.localPosition.x - MainPanel.sizeDelta.x,
                GameConfiguration.Instance.EditorLevelSceneAnimationOutDuration)
            .SetDelay(GameConfiguration.Instance.EditorLevelSceneAnimationOutDelay)
            .SetEase(GameConfiguration.Instance.EditorLevelSceneAnimationOutEase)
            .OnComplete(delegate()
            {
                if (callback != null) callback();
            });
    }

}
