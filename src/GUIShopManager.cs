/*
 * Runs the shop screen, which slides its main panel in as soon as it starts. Back or Escape slides
 * it out, moves the shared background according to the destination, then loads that scene. The
 * destination comes from the inspector or from a SetSceneToGoBack message. Completed purchases are
 * granted through InAppFactory and answered with a roulette popup for consumables or a message
 * popup otherwise, and failures get a retry popup. A one-way _goingHome flag lets only one exit
 * run.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class GUIShopManager: MonoBehaviour
{
    public RectTransform MainPanel;
    public string SceneToGoBack;

    private GameConfiguration _conf;

    public SkeletonGraphic AnimationBuddy;    

    private void Start()
    {
        // _conf is assigned here in Start, which runs after OnEnable, so OnEnable must not use it.
        // The slide-in starts without waiting for any message.
        _conf = GameConfiguration.Instance;
        InitializeScene();
    }

    protected void OnEnable()
    {
        Observer.SetSceneToGoBack += OnSetSceneToGoBackHandler;
        AnimationBuddy.AnimationState.Complete += CompleteAnimationBuddy;
        IAPStoreManager.Instance.OnStorePurchaseComplete += OnPurchaseComplete;
        IAPStoreManager.Instance.OnStorePurchaseFailed += OnPurchaseFailed;
    }

    protected void OnDisable()
    {
        Observer.SetSceneToGoBack -= OnSetSceneToGoBackHandler;
        AnimationBuddy.AnimationState.Complete -= CompleteAnimationBuddy;
        IAPStoreManager.Instance.OnStorePurchaseComplete -= OnPurchaseComplete;
        IAPStoreManager.Instance.OnStorePurchaseFailed -= OnPurchaseFailed;
    }

    /// <summary>
    /// One-way flag shared by Escape and the back button; it is never reset.
    /// </summary>
    private bool _goingHome;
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

    public void OnBackButtonClick()
    {
        if (_goingHome)
        {
            return;
        }
        _goingHome = true;

        // Only the button path raises ButtonOnUI; Escape goes straight to GoBack.
        Observer.OnButtonOnUI(this);
        GoBack();
    }

    private void OnSetSceneToGoBackHandler(object sender, Observer.SetSceneToGoBackEventArgs args)
    {
        SetSceneToGoBack(args.SceneToGoBack);
    }

    private void GoBack()
    {
        // Home moves the background to a configured height percentage, and Gameplay sends it to
        // its vertical position. Any other destination leaves the background where it is.
        if (SceneToGoBack == ScenesNames.Home)
        {
            Observer.OnBackgroundGoToCoordinate(this, _conf.BackgroundHeightPercentage, true, _conf.ShopSceneBackgroundAnimationOutDelay, _conf.ShopSceneBackgroundAnimationOutDuration, _conf.ShopSceneBackgroundAnimationOutEase);
        }
        else if (SceneToGoBack == ScenesNames.Gameplay)
        {
            Observer.OnBackgroundGoToVertical(this, true, _conf.ShopSceneBackgroundAnimationOutDelay, _conf.ShopSceneBackgroundAnimationOutDuration, _conf.ShopSceneBackgroundAnimationOutEase);
        }
        FinalizeScene(() =>
            {
                SceneManager.LoadScene(SceneToGoBack);
                // Started on GameManager so it can keep running once the loaded scene replaces the
                // one holding this component.
                GameManager.Instance.StartCoroutine(InnerGoBack(SceneToGoBack));
            });
    }
    
    /// <summary>
    /// Yields one frame so the loaded scene's listeners exist before the event is raised.
    /// Destinations other than Gameplay and Home get no event.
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

    #region Scene animations

    private void InitializeScene()
    {
        // From() tweens from x plus the panel width back to the current x, for example from 1080
        // to 0.
        MainPanel.DOLocalMoveX(MainPanel.localPosition.x + MainPanel.sizeDelta.x, _conf.ShopSceneAnimationInDuration, false).SetDelay(_conf.ShopSceneAnimationInDelay).SetEase(_conf.ShopSceneAnimationInEase).From();
    }

    private void FinalizeScene(UnityEngine.Events.UnityAction callback)
    {
        // Slides the panel one width left, for example from 0 to −1080, then runs the callback if
        // one is given.
        MainPanel.DOLocalMoveX(MainPanel.localPosition.x - MainPanel.sizeDelta.x, _conf.ShopSceneAnimationOutDuration, false).SetDelay(_conf.ShopSceneAnimationOutDelay).SetEase(_conf.ShopSceneAnimationOutEase).OnComplete(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
    }

    #endregion

    #region Utility

    private void SetSceneToGoBack(string goBackScene)
    {
        SceneToGoBack = goBackScene;
    }

    #endregion

    private void CompleteAnimationBuddy(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // With Random.value between 0 and 1, about 70% of completions queue shaking and 30% queue
        // logomagic on track 0.
        float val = UnityEngine.Random.value;
        if (val <= 0.7f)
        {
            state.AddAnimation(0, "shaking", false, 0f);
        }
        else
        {
            state.AddAnimation(0, "logomagic", false, 0f);
        }
    }

    public void OnPurchaseComplete(Product product)
    {
        Debug.Log(string.Concat("UnityIAP - OnPurchaseComplete(", product.definition.id, ")"));
        IProductBehavior productBehavior = InAppFactory.GetProduct(product.definition.id);
        // The product is added before the popup is chosen, so the reward is granted whichever
        // popup follows.
        productBehavior.Add();
        if (productBehavior.IsConsumable())
        {
            ConsumableSucess(productBehavior);
        }
        else
        {
            NonConsumableSucess(productBehavior);
        }        
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log(string.Concat("UnityIAP - OnPurchaseFailed " , reason.ToString() ));
        ShowPopUp("Sorry. Can you try again?");
    }

    public void ConsumableSucess(IProductBehavior product)
    {
        // The animation values are set on the component of the configured prefab object itself,
        // before that object is passed to CreatePopup with the upper-cased title and an empty
        // button list.
        GameObject prefab = GameConfiguration.Instance.IAPPoupPurchased;
        IAPPurchaseRoulettePopup roulettePop = prefab.GetComponent<IAPPurchaseRoulettePopup>();
        // Arguments in order: the value after purchase, the current value, the title twice in
        // capitals, then the message in capitals.
        roulettePop.SetAnimation(  product.AfterValue(), product.CurrentValue(), product.GetTitle().ToUpper(), product.GetTitle().ToUpper(), product.GetMessage().ToUpper() );
        List<PopupButton> buttons = new List<PopupButton>
        {
        };
        PopupManager.Instance.CreatePopup(prefab, product.GetTitle().ToUpper(),buttons.ToArray());
        
    }

    public void NonConsumableSucess(IProductBehavior product)
    {
        ShowPopUp(product.GetMessage());
    }

    private void ShowPopUp(string text)
    {
        // One Ok button that closes the popup and then hides the fade panel.
        List<PopupButton> buttons = new List<PopupButton>
            {
                new PopupButton
                    {
                        Text = "Ok",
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
    private void OnHideFadePanel()
    {

        Observer.OnHideFadePanel(this, GameConfiguration.Instance.PopupFadePanelOutAnimationDuration, GameConfiguration.Instance.PopupFadePanelOutAnimationEase, true,null);
    }
}
