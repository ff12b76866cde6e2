/*
 * Runs the tutorial screen, whose entry and exit depend on the scene it was opened from, as
 * delivered by a SetSceneToGoBack message. Opened from Gameplay, it slides in, and later slides
 * out before loading Gameplay again. Opened from Settings, it exchanges panels with the settings
 * screen through LoadSceneAttachment: each scene loads the other additively and unloads itself
 * after the shared slide. Escape starts GoBack once, guarded by a one-way _goingHome flag.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUITutorialManager : AdvancedMonoBehaviour<GUITutorialManager>
{
    public RectTransform MainPanel;
    public Canvas Canvas;

    [HideInInspector]
    public string SceneToGoBack;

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
        if (!Input.GetKeyUp(KeyCode.Escape))
        {
            return;
        }
        if (_goingHome)
        {
            return;
        }
        _goingHome = true;
        GoBack();
    }

    private void OnSetSceneToGoBackHandler(object sender, Observer.SetSceneToGoBackEventArgs args)
    {
        SetSceneToGoBack(args.SceneToGoBack);
    }

    private void OnLoadSceneAttachmentHandler(object sender, Observer.LoadSceneAttachmentEventArgs args)
    {
        LoadSceneAttachment(args.PanelToAttach);
    }

    private void SetSceneToGoBack(string goBackScene)
    {
        SceneToGoBack = goBackScene;

        // Gameplay slides the panel in. Settings means the settings screen is waiting: the panel
        // is offset one width to the right and handed over by LoadSceneAttachment, so the settings
        // screen slides both together. Other values are only stored.
        switch (SceneToGoBack)
        {
            case ScenesNames.Gameplay:
                InitializeScene();
                break;
            case ScenesNames.Settings:
                MainPanel.anchoredPosition = new Vector2(MainPanel.anchoredPosition.x + MainPanel.rect.width, MainPanel.anchoredPosition.y);
                Observer.OnLoadSceneAttachment(this, MainPanel, false);
                break;
        }
    }

    private void InitializeScene()
    {
        GameConfiguration conf = GameConfiguration.Instance;
        MainPanel.DOLocalMoveX(MainPanel.localPosition.x + MainPanel.rect.width, conf.TutorialSceneAnimationInDuration, false).SetDelay(conf.TutorialSceneAnimationInDelay).SetEase(conf.TutorialSceneAnimationInEase).From();
    }

    private void FinalizeScene(UnityEngine.Events.UnityAction callback)
    {
        GameConfiguration conf = GameConfiguration.Instance;

        // The background moves only when returning to Gameplay.
        if (SceneToGoBack == ScenesNames.Gameplay)
        {
            Observer.OnBackgroundGoToVertical(this, true, conf.TutorialSceneBackgroundAnimationOutDelay, conf.TutorialSceneBackgroundAnimationOutDuration, conf.TutorialSceneBackgroundAnimationOutEase);
        }

        MainPanel.DOLocalMoveX(MainPanel.localPosition.x - MainPanel.rect.width, conf.TutorialSceneAnimationOutDuration, false).SetDelay(conf.TutorialSceneAnimationOutDelay).SetEase(conf.TutorialSceneAnimationOutEase).OnComplete(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
    }

    public void GoBack()
    {
        // For Settings, it subscribes first, loads Settings additively, and one frame later tells
        // that scene it was reached from the tutorial, so the settings screen replies with its
        // panel. For GroupMenu and Gameplay, it slides out and then loads the scene. Any other
        // value does nothing, and because Update has already set _goingHome, Escape stays ignored
        // afterwards.
        switch (SceneToGoBack)
        {
            case ScenesNames.Settings:
                Observer.LoadSceneAttachment += OnLoadSceneAttachmentHandler;
                SceneManager.LoadScene(SceneToGoBack, LoadSceneMode.Additive);
                GameManager.Instance.StartCoroutine(InnerGoBack(SceneToGoBack));
                break;
            case ScenesNames.GroupMenu:
            case ScenesNames.Gameplay:
                FinalizeScene(() =>
                {
                    // The coroutine starts before LoadScene, but its first step waits a frame, so
                    // its event still follows the load; GroupMenu gets no event.
                    GameManager.Instance.StartCoroutine(InnerGoBack(SceneToGoBack));
                    SceneManager.LoadScene(SceneToGoBack);
                });
                break;
        }
    }

    private void LoadSceneAttachment(RectTransform panelToAttach)
    {
        // One-shot listener, removed on first use.
        Observer.LoadSceneAttachment -= OnLoadSceneAttachmentHandler;

        Transform currentParent = panelToAttach.parent;
        // Parents the settings panel with its anchored offset kept, so the one-width slide of
        // MainPanel brings it into view. Afterwards the panel returns to its parent, shifts back
        // by one width, and this scene is unloaded.
        panelToAttach.SetParent(MainPanel, false);
        FinalizeScene(() =>
            {
                panelToAttach.SetParent(currentParent, false);
                panelToAttach.anchoredPosition = new Vector2(panelToAttach.anchoredPosition.x - panelToAttach.rect.width, panelToAttach.anchoredPosition.y);
                GameManager.Instance.StartCoroutine(InnerGoBack(SceneToGoBack));
                SceneManagerUtil.UnloadScene(ScenesNames.Tutorial);
            });
    }

    private IEnumerator InnerGoBack(string scene)
    {
        if (scene == ScenesNames.Gameplay)
        {
            yield return null;
            Observer.OnLoadSceneAttachment(this);
        }
        else if (scene == ScenesNames.Home)
        {
            yield return null;
            Observer.OnLoadHomeScene(this);
        }
        else if (scene == ScenesNames.Settings)
        {
            // After the additive load of Settings, the settings manager learns it was opened from
            // the tutorial and offsets its panel in reply.
            yield return null;
            Observer.OnSetSceneToGoBack(this, ScenesNames.Tutorial);
        }
    }

}
