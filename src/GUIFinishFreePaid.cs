/*
 * Screen shown after a free pack is finished, offering the next pack at a promotional price. Start
 * fills the pack name, level count, standard and promo prices and difficulty icons, and wires the
 * buy button. While the screen is enabled, the first scene-attachment event parents the previous
 * screen's panel above this one and slides it away, then unloads Gameplay. Next, or a completed
 * purchase, moves the register to the next group and level, additively loads Words, and swaps in a
 * handler that slides the Words panel up into view. Purchases run through IAPStoreManager, with a
 * fade panel shown while they are pending.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class GUIFinishFreePaid : ColorMonoBehaviour
{
    public RectTransform MainPanel;

    public SkeletonGraphic AnimationBuddy;
    public Text LevelText;
    public Text PackNameText;
    public Text PriceText;
    public Text StandardPriceText;
    public Button BuyButton;
    public GameObject Skill;

    private GameConfiguration _conf;
    /// <summary>
    /// Blocks a second advance from Next once Next or a completed purchase has moved to the next
    /// pack.
    /// </summary>
    private bool _nextButtonClicked;



    protected void Awake()
    {

    }

    protected void Start()
    {
        Setup();
    }

    protected void OnEnable()
    {
        Observer.LoadSceneAttachment += OnLoadSceneAttachmentSceneInitializationHandler;
        // Purchase callbacks are bound only while enabled, so results arriving after disable are
        // not handled here.
        IAPStoreManager.Instance.OnStorePurchaseComplete += OnPurchaseComplete;
        IAPStoreManager.Instance.OnStorePurchaseFailed += OnPurchaseFailed;
    }

    protected void OnDisable()
    {
        Observer.LoadSceneAttachment -= OnLoadSceneAttachmentSceneInitializationHandler;
        IAPStoreManager.Instance.OnStorePurchaseComplete -= OnPurchaseComplete;
        IAPStoreManager.Instance.OnStorePurchaseFailed -= OnPurchaseFailed;
    }


    private void OnLoadSceneAttachmentSceneInitializationHandler(object sender,
        Observer.LoadSceneAttachmentEventArgs args)
    {
        InitializeScene(args.PanelToAttach);
    }

    private void OnLoadSceneAttachmentTransitionToWordsScene(object sender,
        Observer.LoadSceneAttachmentEventArgs args)
    {
        TransitionToWordsScene(args.PanelToAttach);
    }

    public void OnButtonNextClickHandler()
    {
        if (_nextButtonClicked) return;
        _nextButtonClicked = true;
        GoToNext();
    }

    private void Setup()
    {
        _conf = GameConfiguration.Instance;
        SetupColors(LevelsRegister.Instance.CurrentLevelGroup);
        AnimationBuddy.Skeleton.SetSkin(LevelsRegister.Instance.CurrentLevelGroup.Skin);
        // All work runs before the coroutine's single yield, so the texts are filled as soon as
        // StartCoroutine is called.
        GameManager.Instance.StartCoroutine(SettingIAP());
    }


    private void InitializeScene(RectTransform panelToAttach)
    {
        // Unsubscribes itself so that only the first attachment event runs the entrance; later
        // events are left to the Words transition handler.
        Observer.LoadSceneAttachment -= OnLoadSceneAttachmentSceneInitializationHandler;
        Observer.OnBackgroundGoToCoordinate(this, _conf.FinishFreePaidSceneBackgroundPercentage, true,
            _conf.FinishFreePaidSceneBackgroundDelay, _conf.FinishFreePaidSceneBackgroundDuration,
            _conf.FinishFreePaidSceneBackgroundEase, null);

        var conf = GameConfiguration.Instance;
        panelToAttach.SetParent(MainPanel, false);
        // The attached panel sits one MainPanel height minus 2 above, and it moves with MainPanel
        // as a child while MainPanel tweens to y 0.
        panelToAttach.anchoredPosition = new Vector2(0, (MainPanel.rect.height - 2));

        DOTween
            .To(() => MainPanel.anchoredPosition,
                x => MainPanel.anchoredPosition = x,
                new Vector2(MainPanel.anchoredPosition.x, 0),
                conf.FinishLevelSceneAnimationInDuration)
            .SetDelay(conf.FinishLevelSceneAnimationInDelay)
            .SetEase(conf.FinishLevelSceneAnimationInEase)
            .OnComplete(delegate()
            {
                // Once the slide completes, the old panel is no longer needed, so it is destroyed
                // and the Gameplay scene unloaded.
                Destroy(panelToAttach.gameObject);
                SceneManagerUtil.UnloadScene("Gameplay");
            });
    }

    private void GoToNext()
    {
        LevelsRegister.Instance.CurrentLevelGroup =
            LevelsRegister.Instance.GetNextLevelGroup();
        LevelsRegister.Instance.CurrentLevel =
            LevelsRegister.Instance.GetNextLevel();
        Observer.OnButtonOnUI(this);
        // Subscribed before Words loads, so the attachment event raised one frame later reaches
        // TransitionToWordsScene.
        Observer.LoadSceneAttachment += OnLoadSceneAttachmentTransitionToWordsScene;
        SceneManager.LoadScene("Words", LoadSceneMode.Additive);
        GameManager.Instance.StartCoroutine(InnerGoToNextLevel());
    }

    private IEnumerator InnerGoToNextLevel()
    {
        yield return null;
        Observer.OnLoadSceneAttachment(this, MainPanel, false);
    }

    private void TransitionToWordsScene(RectTransform panelToAttach)
    {
        Observer.LoadSceneAttachment -= OnLoadSceneAttachmentTransitionToWordsScene;
        var conf = GameConfiguration.Instance;
        panelToAttach.SetParent(MainPanel, false);
        // The panel is placed one height below. MainPanel then rises by that height: with height
        // 1920 and MainPanel at 0, the child ends at 0 in the parent's space.
        panelToAttach.anchoredPosition = new Vector2(0, -MainPanel.rect.height);
        DOTween.To(() => (Vector3)MainPanel.anchoredPosition,
            x => MainPanel.anchoredPosition = x,
            new Vector3(MainPanel.anchoredPosition.x, MainPanel.rect.height, 0),
            conf.FinishLevelSceneAnimationOutDuration)
            .SetDelay(conf.FinishLevelSceneAnimationOutDelay)
            .SetEase(conf.FinishLevelSceneAnimationOutEase);
    }

    public IEnumerator SettingIAP()
    {
        Product product = IAPStoreManager.Instance.GetProduct(
            LevelsRegister.Instance.CurrentLevelGroup.ProductName);
        if (product != null)
        {
            LevelText.text = string.Format("{0} Levels", LevelsRegister.Instance.CurrentLevelGroup.AggregatedLevels.Count);
            StandardPriceText.text = string.Format("STANDARD PRICE IS {0}", product.metadata.localizedPriceString);
            PackNameText.text = string.Format("{0} Pack", LevelsRegister.Instance.CurrentLevelGroup.Name);
            var images = Skill.GetComponentsInChildren<Image>();
            // Hides icons from the end while index + 1 exceeds the difficulty, keeping the first
            // Difficulty icons. With 5 icons and difficulty 3, indices 4 and 3 are hidden and the
            // loop stops at 2.
            for (int i = images.Length - 1;
                i >= 0 && i + 1 >
                (int)LevelsRegister.Instance.CurrentLevelGroup.Difficulty;
                i--)
            {
                images[i].gameObject.SetActive(false);
            }

            var promoProduct = IAPStoreManager.Instance.GetProduct(
                LevelsRegister.Instance.CurrentLevelGroup.ProductPromoName);
            // The buy button is wired only when the promo product exists; otherwise the price
            // reads "OFFLINE" and nothing is bound.
            if (promoProduct != null)
            {
                PriceText.text = promoProduct.metadata.localizedPriceString;
                if (BuyButton != null)
                {
                    BuyButton.onClick.AddListener(() =>
                        OnPurchase(LevelsRegister.Instance.CurrentLevelGroup.ProductPromoName));
                }
            }
            else
            {
                PriceText.text = "OFFLINE";
            }
        }
        else
        {
            PriceText.text = "OFFLINE";
        }
        yield return null;
    }

    public void OnPurchase(string productID)
    {
        if (!Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            // The fade panel stays up until OnPurchaseComplete hides it, or the failure popup's Ok
            // button closes it.
            OnShowFadePanel();
            IAPStoreManager.Instance.InitiatePurchase(productID);
        }
        else
        {
            ShowPopUp("Sorry. Can you try again?");
        }
    }

    public void OnPurchaseComplete(Product product)
    {
        // The store product id is mapped to the game's product, whose Add grants the purchase
        // before navigation.
        var shopproduct = InAppFactory.GetProduct(product.definition.id);
        shopproduct.Add();
        OnHideFadePanel();
        // Next tapped after this must not advance the pack a second time.
        _nextButtonClicked = true;
        GoToNext();
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("UnityIAP - OnPurchaseFailed " + reason.ToString());
        ShowPopUp("Sorry. Can you try again?");
    }

    private void OnShowFadePanel(UnityAction callback = null)
    {
        Observer.OnShowFadePanel(this, _conf.PopupFadePanelAlpha, _conf.PopupFadePanelInAnimationDuration,
            _conf.PopupFadePanelInAnimationEase, true, callback);
    }

    private void OnHideFadePanel(UnityAction callback = null)
    {
        Observer.OnHideFadePanel(this, _conf.PopupFadePanelOutAnimationDuration,
            _conf.PopupFadePanelOutAnimationEase, true, callback);
    }

    private void ShowPopUp(string text)
    {
        // A single Ok button closes the popup and, once it has closed, hides the fade panel.
        List<PopupButton> buttons = new List<PopupButton>() { new PopupButton() { Text = "Ok", Prefab = _conf.PopupButtonPrefab, Action = delegate (Popup popup) { popup.Close(() => { OnHideFadePanel(); }); } } };
        PopupManager.Instance.CreatePopup(text, buttons.ToArray());
    }

}
