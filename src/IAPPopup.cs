/*
 * A shop popup that grants products from two sources. Store purchases arrive through
 * IAPStoreManager events, and rewarded videos are started by RewardVideoButton and reported back
 * through delegates registered with AdvertisingManager. Both routes end in IAPCompleted, which
 * applies the product, locks the shop panel, feeds before and after values to the roulette panel,
 * slides MainPanel aside, plays the roulette, schedules the close, and raises hint and swap
 * refresh events. A failed purchase swaps in the error panel instead. Ad delegates are set on
 * enable, and the ad manager is unloaded on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using DG.Tweening;

public class IAPPopup : Popup
{
	public RewardVideoShopButton RewardVideoButton;
	public RectTransform MainPanel;
	public RectTransform PanelIAPRect;
	public GameObject PanelIAP;
	public GameObject PanelIAPPurchased;
	public GameObject PanelIAPError;

	private CanvasGroup _canvasPanelIAP;
	private IAPPurchaseRouletteGameplayPopup _iapPurchasePopup;

	public IAPPopup()
	{
	}

	protected void Start()
	{
		RewardVideoButton.RewardVideoButton.onClick.AddListener(ShowRewardVideo);
		// Both components are looked up once here, and IAPCompleted uses both, so Start must have
		// run before any purchase completes.
		_canvasPanelIAP = PanelIAP.GetComponent<CanvasGroup>();
		_iapPurchasePopup = PanelIAPPurchased.GetComponent<IAPPurchaseRouletteGameplayPopup>();
	}

	protected void OnEnable()
	{		
		IAPStoreManager.Instance.OnStorePurchaseComplete += OnPurchaseComplete;	
		IAPStoreManager.Instance.OnStorePurchaseFailed += OnPurchaseFailed;
		//Adding listeners to advertising
        AdvertisingManager.Instance.SetDelegate(RewardedVideoCompleted, RewardedVideoSkipped, RewardedVideoFailed);
	}

	protected void OnDisable()
	{
		base.OnDisable();		
		IAPStoreManager.Instance.OnStorePurchaseComplete -= OnPurchaseComplete;	
		IAPStoreManager.Instance.OnStorePurchaseFailed -= OnPurchaseFailed;
        AdvertisingManager.Instance.UnLoad();
	}

    public void OnPurchaseComplete(Product product)
    {
        Debug.Log("UnityIAP - OnPurchaseComplete(" + product.definition.id + ")");        
        // An ID unknown to InAppFactory gives null here.
        IAPCompleted(InAppFactory.GetProduct(product.definition.id));
    }

    private void IAPCompleted(IProductBehavior product)
    {
        product.Add();        
	    _canvasPanelIAP.interactable = false;
        // Add has already run, so AfterValue goes in as the before count and CurrentValue as the
        // after count. For example, buying 10 swaps while holding 5 makes CurrentValue 15 and
        // AfterValue 15-10=5. The title fills both the carousel and the title text.
        _iapPurchasePopup.SetAnimation(product.AfterValue(), product.CurrentValue(),
            product.GetTitle().ToUpper(), product.GetTitle().ToUpper(),
            product.GetMessage().ToUpper());

        // The shift uses PanelIAPRect's width, not MainPanel's, so MainPanel moves one IAP-panel
        // width left.
        MainPanel.DOLocalMoveX(MainPanel.transform.localPosition.x - PanelIAPRect.rect.width, 0.4f).SetEase(Ease.InSine).OnComplete(() => {
			_iapPurchasePopup.Play();            
			_coroutine = GameManager.Instance.StartCoroutine(WaitToClose());
		});
        
        // Hint and swap buttons are told to refresh right away, before the slide finishes.
        Observer.OnUpdateHintButton(this);
        Observer.OnUpdateSwapButton(this);
    }

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("UnityIAP - OnPurchaseFailed " + reason.ToString());        
		// From() makes the error panel start 600 units lower and rise to its current position,
		// using the configured popup open duration and ease.
		PanelIAPError.transform.DOMoveY(PanelIAPError.transform.position.y - 600, GameConfiguration.Instance.PopupAnimationOpenDuration).SetEase(GameConfiguration.Instance.PopupAnimationOpenEase).From();
		PanelIAPError.SetActive(true);
        PanelIAPPurchased.SetActive(false);
        PanelIAP.SetActive(false);        
    }

    ////////////////REWARD VIDEO STUFF////////////////
	private void ShowRewardVideo()
    {                   
        // RewardedVideoSkipped is passed straight to Show; completion and failure come through the
        // delegates set in OnEnable.
        AdvertisingManager.Instance.Show(AdvertsingType.REWARDED_VIDEO, AdvertsingZone.REWARD_ZONE, RewardedVideoSkipped, true);
    }

	private void RewardedVideoCompleted()
    {                
		// The reward comes from the button's product ID, so an ID such as "rewarded_swap" grants
		// SwapInApp(1).
		var product = InAppFactory.GetProduct(RewardVideoButton.ProductID);
		var title = product.GetTitle().ToUpper();
		// The daily counter is keyed by the upper-cased title. The old entry's count is read and
		// replaced by the current UTC time and count+1, e.g. (earlier time, 2) becomes (now, 3).
		GameManager.Instance.SlettersSaveGame.RewardedVideoDaily[title] = 
			new KeyValuePair<System.DateTime, int>(TimeStampManager.Instance.UTCTime,
			GameManager.Instance.SlettersSaveGame.RewardedVideoDaily[title].Value+1);
		// The counter is saved locally before IAPCompleted grants the reward.
		GameManager.Instance.LocalSaveGame();
        IAPCompleted(product);
    }    

    private void RewardedVideoSkipped()
    {           
        ShowPopUp("You need to watch the video until the end.");
    }

    private void RewardedVideoFailed()
    {        
        ShowPopUp("Try again later");
    }


	//reward video
	private void ShowPopUp(string text)
    {
        var buttons = new List<PopupButton>()
        {
            new PopupButton()
            {
                Text = "Ok",
                Prefab = GameConfiguration.Instance.PopupButtonPrefab,
                Action = (popup) =>
                {
                    // Once the message popup finishes closing, the inherited OnHideFadePanel fades
                    // the overlay out.
                    popup.Close(() =>
                    {
                        OnHideFadePanel();
                    });
                }
            }
        };
        PopupManager.Instance.CreatePopup(text, buttons.ToArray());
    }

	protected IEnumerator WaitToClose()
    {
        // Waits the inherited _secondToClose before closing; this starts only after the slide
        // animation ends.
        yield return new WaitForSeconds(_secondToClose);
        ClosePopup();
    }
}
