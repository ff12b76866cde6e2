/*
 * Drives the settings screen. On wake it restores the look of the sound and notification toggles,
 * and it slides its main panel in and out with DOTween. It leaves either by loading another scene
 * or by handing its panel to the tutorial scene. Navigation runs through Observer events: a
 * SetSceneToGoBack message decides where Back leads and how the screen enters, and each outgoing
 * slide ends in a callback that loads the target scene or unloads this one. The _goingHome flag is
 * shared by Escape and both buttons, so only one exit starts. While enabled, it also answers store
 * purchase results and keeps the character animation cycling.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class GUISettingsManager: MonoBehaviour
{
    public RectTransform MainPanel;

    /// <summary>
    /// Target of Back and Escape. It is set in the inspector or by SetSceneToGoBack, and GoBack
    /// passes it straight to SceneManager.LoadScene.
    /// </summary>
    public string SceneToGoBack;
    public GameObject SoundButton;
    public GameObject NotificationButton;
    private GameConfiguration _conf;

    public SkeletonGraphic AnimationBuddy;
    /// <summary>
    /// Local copy of the saved mute flag, read once in Awake and flipped by each sound toggle; it
    /// picks which animator trigger plays next.
    /// </summary>
    private bool _soundMuted;
    public GameObject btnRestore;
    public GameObject iconEnable;
    public GameObject iconDisable;

    private void Awake()
    {
        _conf = GameConfiguration.Instance;        
        // The saved mute state is read only here. Later toggles work from _soundMuted rather than
        // rereading the save data.
        _soundMuted = GameManager.Instance.SlettersSaveGame.muted;
        if (_soundMuted)
        {
            SoundButton.GetComponent<Animator>().SetTrigger("IddleOff");
        }
        else
        {
            SoundButton.GetComponent<Animator>().SetTrigger("IddleOn");
        }
        CheckNotification();
        InitRestoreButton();
    }

    protected void OnEnable()
    {
        // Each subscription here has a matching removal in OnDisable; adding one without the other
        // leaves a handler pointing at a disabled or destroyed object.
        Observer.SetSceneToGoBack += OnSetSceneToGoBackHandler;
        Observer.SetSoundsActived += SetSoundEnableDisable;
        Observer.SetGiftActive += SetGiftEnableDisable;
        Observer.RateButton += RateButtonHandler;
        IAPStoreManager.Instance.OnStorePurchaseComplete += OnPurchaseComplete;
        IAPStoreManager.Instance.OnStorePurchaseFailed += OnPurchaseFailed;
        // CompleteAnimationBuddy queues a new animation every time one finishes, which keeps the
        // character animating while this component is enabled.
        AnimationBuddy.AnimationState.Complete += CompleteAnimationBuddy;
    }

    protected void OnDisable()
    {
        Observer.SetSceneToGoBack -= OnSetSceneToGoBackHandler;
        Observer.SetSoundsActived -= SetSoundEnableDisable;
        Observer.SetGiftActive -= SetGiftEnableDisable;
        Observer.RateButton -= RateButtonHandler;
        IAPStoreManager.Instance.OnStorePurchaseComplete -= OnPurchaseComplete;
        IAPStoreManager.Instance.OnStorePurchaseFailed -= OnPurchaseFailed;
        AnimationBuddy.AnimationState.Complete -= CompleteAnimationBuddy;
    }

    /// <summary>
    /// Set by the first exit path taken (Escape, Back or Tutorial) and never reset, so later
    /// presses on this instance are ignored.
    /// </summary>
    private bool _goingHome;
    protected void Update()
    {
        // GetKeyUp is true only on the frame the key is released, so one press starts at most one
        // exit.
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

    public void OnGoBackButtonClickHandler()
    {
        if (_goingHome)
        {
            return;
        }
        _goingHome = true;

        GoBack();
    }

    public void OnGoToTutorialButtonClickHandler()
    {
        // Leaving for the tutorial shares the guard with going back, so neither runs twice.
        if (_goingHome)
        {
            return;
        }
        _goingHome = true;

        GoToTutorial();
    }
    public void OnRestore()
    {
        // With a connection, the fade panel is shown and a restore is requested. Without one, only
        // the retry popup appears, and its Return button hides the fade panel.
        if (!Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            OnShowFadePanel();
            IAPStoreManager.Instance.RestorePurchases();
        }
        else
        {
            ShowPopUp("Sorry. Can you try again?");
        }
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

        // "Home" slides the panel in. "Tutorial" means the tutorial scene is handing over: Back is
        // redirected to "Home", the panel is moved one width to the right, and LoadSceneAttachment
        // passes it to the tutorial manager's handler, which slides both panels left together. Any
        // other value is only stored.
        switch (goBackScene)
        {
            case "Home":
                InitializeScene();
                break;
            case "Tutorial":
                SceneToGoBack = "Home";
                // Example: an anchoredPosition.x of 0 with a width of 1080 places the panel at
                // 1080, so the tutorial panel's slide of −1080 brings it to 0 on screen.
                MainPanel.anchoredPosition = new Vector2(MainPanel.anchoredPosition.x + MainPanel.rect.width, MainPanel.anchoredPosition.y);
                Observer.OnLoadSceneAttachment(this, MainPanel, false);
                break;
        }
    }

    private void GoBack()
    {
        // The background animation starts alongside the panel slide, while the scene load waits
        // for the slide's completion callback.
        Observer.OnBackgroundGoToCoordinate(this, _conf.BackgroundHeightPercentage, true, _conf.SettingsSceneBackgroundAnimationOutDelay, _conf.SettingsSceneBackgroundAnimationOutDuration, _conf.SettingsSceneBackgroundAnimationOutEase);
        FinalizeScene(() =>
            {
                SceneManager.LoadScene(SceneToGoBack);
                // Started on GameManager rather than on this component, because the single-mode
                // load can destroy this object before the coroutine's next frame.
                GameManager.Instance.StartCoroutine(InnerGoBack(SceneToGoBack));
            });
    }
    
    /// <summary>
    /// SceneManager.LoadScene finishes on the next frame, so each branch yields once before raising
    /// its event, letting the new scene's listeners register first. Gameplay gets
    /// LoadSceneAttachment with no panel, Home gets LoadHomeScene, and any other scene gets
    /// nothing.
    /// </summary>
    private IEnumerator InnerGoBack(string scene)
    {
        if (scene == ScenesNames.Gameplay)
        {
            yield return null;
            Observer.OnLoadSceneAttachment(this);
        }
        if (scene == ScenesNames.Home)
        {
            yield return null;
            Observer.OnLoadHomeScene(this);
        }
    }

    private void GoToTutorial()
    {
        // Subscribes before the additive load so the tutorial's LoadSceneAttachment reply reaches
        // this object. One frame later, SetSceneToGoBack(Settings) tells the tutorial manager
        // where it came from, which makes it offset its panel and raise that reply. Settings stays
        // loaded until LoadSceneAttachment unloads it.
        Observer.LoadSceneAttachment += OnLoadSceneAttachmentHandler;
        SceneManager.LoadScene(ScenesNames.Tutorial, LoadSceneMode.Additive);
        GameManager.Instance.StartCoroutine(InnerGoToTutorial());
    }

    private IEnumerator InnerGoToTutorial()
    {
        yield return null;
        Observer.OnSetSceneToGoBack(this, ScenesNames.Settings);
    }

    private void LoadSceneAttachment(RectTransform panelToAttach)
    {
        // One-shot listener: it is removed on first use, so later attachments raised by other
        // scenes are not taken by this screen.
        Observer.LoadSceneAttachment -= OnLoadSceneAttachmentHandler;

        Transform currentParent = panelToAttach.parent;
        // With worldPositionStays false, the tutorial panel keeps its anchored offset relative to
        // MainPanel, so sliding MainPanel left by one width carries the offset panel into view.
        panelToAttach.SetParent(MainPanel, false);
        FinalizeScene(() =>
            {
                // Restores the original parent and removes the one-width offset added by the
                // tutorial manager (for example, 1080 back to 0) before this scene is unloaded.
                panelToAttach.SetParent(currentParent, false);
                panelToAttach.anchoredPosition = new Vector2(panelToAttach.anchoredPosition.x - panelToAttach.rect.width, panelToAttach.anchoredPosition.y);
                SceneManagerUtil.UnloadScene(ScenesNames.Settings);
            });
    }
    public void ButtonSound()
    {
        Observer.OnSetSoundsActived(this, true);
    }

    /// <summary>
    /// The event arguments are ignored. The visuals flip by the current flag: ButtonOnUI is raised
    /// when leaving the muted state and ButtonOffUI when entering it, and then the flag flips. The
    /// saved flag is not written here.
    /// </summary>
    private void SetSoundEnableDisable(object sender, System.EventArgs evt)
    {
        Debug.Log(_soundMuted);
        if (_soundMuted)
        {
            SoundButton.GetComponent<Animator>().SetTrigger("On");
            Observer.OnButtonOnUI(this);
        }
        else
        {
            SoundButton.GetComponent<Animator>().SetTrigger("Off");
            Observer.OnButtonOffUI(this);
        }
        _soundMuted = !(_soundMuted);
    }
    public void CheckNotification()
    {
        if(PushNotificationManager.Instance.IsEnable()){
            NotificationButton.GetComponent<Animator>().SetTrigger("IddleOn");
        }else{
            NotificationButton.GetComponent<Animator>().SetTrigger("IddleOff");
        }
    }
    public void ButtonNotification()
    {
        PushNotificationManager.Instance.ToggleNotification();
        // The state is read back after toggling, so Init runs when notifications are now enabled
        // and Disable runs when they are now disabled.
        if(PushNotificationManager.Instance.IsEnable()){
            PushNotificationManager.Instance.Init();
            NotificationButton.GetComponent<Animator>().SetTrigger("On");
        }else{
            PushNotificationManager.Instance.Disable();
            NotificationButton.GetComponent<Animator>().SetTrigger("Off");
        }
    }
    public void ButtonGift()
    {
        Observer.OnGiftActive(this);
    }
    private void SetGiftEnableDisable(object sender, System.EventArgs evt)
    {
    }

     public void RateButton()
    {
        Observer.OnRateButton(this);
    }

    private void RateButtonHandler(object sender, System.EventArgs evt)
    {
       RateUtil.Rate();
    }

    private void InitRestoreButton()
    {
        btnRestore.SetActive(false);
    }

   public void OnPurchaseComplete(Product product)
    {
        Debug.Log(string.Concat("UnityIAP - OnPurchaseComplete(", product.definition.id, ")"));
        // Grants the product by its store id through InAppFactory, then shows a success popup.
        InAppFactory.GetProduct(product.definition.id).Add();
        ShowPopUp("Congratulations !!!");
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        ShowPopUp("Sorry. Can you try again?");
        Debug.Log(string.Concat("UnityIAP - OnPurchaseFailed(", product.definition.id, ",", reason.ToString(), ")"));
    }

    /// <summary>
    /// Static and without UI, these only log and, for a completed restore, grant the product; they
    /// touch no instance state.
    /// </summary>
    public static void OnRestoreFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log(string.Concat("UnityIAP - OnPurchaseFailed(", product.definition.id, ",", reason.ToString(), ")"));
    }

    public static void OnRestoreComplete(Product product)
    {
        Debug.Log(string.Concat("UnityIAP - OnPurchaseComplete(", product.definition.id, ")"));
        InAppFactory.GetProduct(product.definition.id).Add();
    }
    
    private void ShowPopUp(string text)
    {
        // The single Return button closes the popup and then asks for the fade panel to be hidden,
        // matching the panel OnRestore shows.
        List<PopupButton> buttons = new List<PopupButton>
            {
                new PopupButton
                    {
                        Text = "Return",
                        Prefab = GameConfiguration.Instance.PopupButtonPrefab,
                        Action = popup =>
                        {
                            popup.Close(() =>
                            {
                                OnHideFadePanel();                            
                            });
                        }
                    },
            };

        PopupManager.Instance.CreatePopup(text, buttons.ToArray());
    }

    private void OnShowFadePanel(UnityEngine.Events.UnityAction callback = null)
    {
        Observer.OnShowFadePanel(this, _conf.PopupFadePanelAlpha, _conf.PopupFadePanelInAnimationDuration, _conf.PopupFadePanelInAnimationEase, true, callback);
    }

    private void OnHideFadePanel(UnityEngine.Events.UnityAction callback = null)
    {

        Observer.OnHideFadePanel(this, _conf.PopupFadePanelOutAnimationDuration, _conf.PopupFadePanelOutAnimationEase, true,callback);
    }

    private void InitializeScene()
    {
        // From() makes the tween start at x plus the panel width and end at the current x; for
        // example, 0 with a width of 1080 slides in from 1080 to 0.
        MainPanel.DOLocalMoveX(MainPanel.localPosition.x + MainPanel.sizeDelta.x, _conf.SettingsSceneAnimationInDuration, false).SetDelay(_conf.SettingsSceneAnimationInDelay).SetEase(_conf.SettingsSceneAnimationInEase).From();
    }

    private void FinalizeScene(UnityEngine.Events.UnityAction callback)
    {
        // Moves the panel one width to the left, for example from 0 to −1080. The callback runs
        // only after the tween completes, and a null callback is allowed.
        MainPanel.DOLocalMoveX(MainPanel.localPosition.x - MainPanel.sizeDelta.x, _conf.SettingsSceneAnimationOutDuration, false).SetDelay(_conf.SettingsSceneAnimationOutDelay).SetEase(_conf.SettingsSceneAnimationOutEase).OnComplete(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
    }

    private void CompleteAnimationBuddy(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Fires on each completed animation and queues the next non-looping one on track 0 with no
        // delay, so the cycle keeps itself going. With Random.value between 0 and 1, about 20% of
        // completions pick throwing, 40% shaking and 40% idle.
        float val = UnityEngine.Random.value;
        if (val <= 0.2f)
        {
            state.AddAnimation(0, "throwing", false, 0f);
        }
        else if (val <= 0.6f)
        {
            state.AddAnimation(0, "shaking", false, 0f);
        }
        else
        {
            state.AddAnimation(0, "idle", false, 0f);
        }
    }
}
