/*
 * Animates the gift screen's panel in and out and returns to a chosen scene. An observer event
 * stores the return scene, and only "Home" plays the slide-in. Escape or the back button, guarded
 * by one shared flag, runs GoBack. GoBack chains three steps: the panel slides out, then the
 * background moves, then the stored scene is loaded and a scene-specific load event is raised a
 * frame later. The Spine completion subscription only follows the enable/disable lifecycle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class GUIGiftManager : MonoBehaviour
{
    public RectTransform MainPanel;
    public string SceneToGoBack;
    public SkeletonGraphic AnimationBuddy;

    /// <summary>
    /// Set by the first Escape or back click and shared by both, so GoBack starts at most once.
    /// </summary>
    private bool _goingHome;

    #region Monobehaviour

    protected void OnEnable()
    {
        Observer.SetSceneToGoBack += OnSetSceneToGoBackHandler;
        AnimationBuddy.AnimationState.Complete += CompleteAnimationBuddy;
    }

    protected void OnDisable()
    {
        Observer.SetSceneToGoBack -= OnSetSceneToGoBackHandler;
        AnimationBuddy.AnimationState.Complete -= CompleteAnimationBuddy;
    }

    protected void Update()
    {
        // Escape is acted on once; _goingHome is never reset here, so later presses and the back
        // button are ignored until the object is recreated.
        if (!Input.GetKeyUp(KeyCode.Escape)) { return; }

        if (_goingHome) { return; }

        _goingHome = true;

        GoBack();
    }

    #endregion

    #region UI Events

    /// <summary>
    /// Shares _goingHome with Escape, so a click followed by Escape starts GoBack only once.
    /// </summary>
    public void OnGoBackButtonClickHandler ()
    {
        if (_goingHome) { return; }

        _goingHome = true;

        GoBack();
    }

    #endregion

    #region Event Handlers

    private void OnSetSceneToGoBackHandler(object sender, Observer.SetSceneToGoBackEventArgs args)
    {
        SetSceneToGoBack(args.SceneToGoBack);
    }

    #endregion

    #region Class Methods

    private void SetSceneToGoBack(string goBackScene)
    {
        SceneToGoBack = goBackScene;


        // SceneToGoBack is stored for any value, but only "Home" animates the panel in. Other
        // names leave the panel where it is.
        switch(goBackScene)
        {
            case "Home":
                InitializeScene();
                break;
        }
    }

    private void GoBack()
    {
        var conf = GameConfiguration.Instance;

        // Each step runs in the completion callback of the one before, so the scene only loads
        // after both the panel tween and the background move have finished.
        FinalizeScene(() => 
        {
            Observer.OnBackgroundGoToCoordinate(this, conf.BackgroundHeightPercentage, true, conf.GiftSceneBackgroundAnimationOutDelay, conf.GiftSceneBackgroundAnimationOutDuration, conf.GiftSceneBackgroundAnimationOutEase, () =>
            {
                SceneManager.LoadScene(SceneToGoBack);

                // The coroutine runs on GameManager.Instance rather than on this component, whose
                // scene LoadScene is replacing.
                GameManager.Instance.StartCoroutine(InnerGoBack(SceneToGoBack));
            });                        
        });
    }

    /// <summary>
    /// Each branch waits one frame, so its event is raised after the newly loaded scene is active.
    /// Scene names other than "Gameplay" and "Home" raise nothing.
    /// </summary>
    IEnumerator InnerGoBack(string scene)
    {
        if (scene.Equals("Gameplay"))
        {
            yield return null;
            Observer.OnLoadSceneAttachment(this, null, true);
        }
        if (scene.Equals("Home"))
        {
            yield return null;
            Observer.OnLoadHomeScene(this, true, null);
        }
    }

    private void InitializeScene()
    {
        var config = GameConfiguration.Instance;

        // From() makes the tween start one panel width to the right and end at the current
        // position. For example, with x = 0 and width 800 the panel moves from 800 to 0.
        MainPanel.DOLocalMoveX(MainPanel.localPosition.x + MainPanel.sizeDelta.x, config.GiftSceneAnimationInDuration).SetDelay(config.GiftSceneAnimationInDelay).SetEase(config.GiftSceneAnimationInEase).From();
    }

    private void FinalizeScene(UnityAction callback)
    {
        var config = GameConfiguration.Instance;

        // The mirror of InitializeScene: the panel slides one width to the left, and the callback
        // runs only when the tween completes.
        MainPanel.DOLocalMoveX(MainPanel.localPosition.x - MainPanel.sizeDelta.x, config.GiftSceneAnimationOutDuration).SetDelay(config.GiftSceneAnimationOutDelay).SetEase(config.GiftSceneAnimationOutEase).OnComplete(() =>
        {
            if (callback != null) 
            { 
                callback(); 
            }
        });
    }

    #endregion

    #region Spine Handlers

    private void CompleteAnimationBuddy(Spine.AnimationState state, int trackIndex, int loopCount)
    {
    }

    #endregion

    #region Popup Methods

    private void OnHideFadePanel()
    {
        var conf = GameConfiguration.Instance;

        Observer.OnHideFadePanel(this, conf.PopupFadePanelOutAnimationDuration, conf.PopupFadePanelOutAnimationEase, true, null);
    }

    #endregion


}
