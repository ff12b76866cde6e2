/*
 * Shows an offer for extra moves, filled from a product by Setup, and reacts to store results
 * through events it subscribes to while enabled. A completed purchase builds the product from its
 * ID through InAppFactory, applies it and closes. A failed purchase slides PanelIAP left by one
 * panel width and rewires Close to ResetPanel. After _secondToClose seconds, or on a Close press,
 * the panel slides back and the normal close action is restored. Close interactivity is switched
 * off during these transitions.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DG.Tweening;


public class IAPMovesPopup : Popup
{

	public Text Title;
	public Text SubTitle;
	public Text Moves;

	public RectTransform PanelIAP;

	public Button BuyButton;
	public Button CloseButton;

	public IAPMovesPopup() 
	{
	}

	public void Awake()
	{
		base.Awake();
		CloseButton.onClick.AddListener(ClosePopup);
		// Pressing buy locks Close for 2 seconds; the coroutine runs on GameManager, so it keeps
		// going even if this object is deactivated.
		BuyButton.onClick.AddListener(() => {
		    GameManager.Instance.StartCoroutine(DisableButton(2));
		});                
	}


	public void Setup(IProductBehavior product)
	{
        Title.text = product.GetTitle();
        SubTitle.text = product.GetMessage();
        Moves.text = product.CurrentValue().ToString();
	}


	protected void OnEnable()
	{
		// Store events reach this popup only between OnEnable and OnDisable.
		IAPStoreManager.Instance.OnStorePurchaseComplete += OnPurchaseComplete;	
		IAPStoreManager.Instance.OnStorePurchaseFailed += OnPurchaseFailed;
	}

	protected void OnDisable()
	{
		base.OnDisable();
		IAPStoreManager.Instance.OnStorePurchaseComplete -= OnPurchaseComplete;	
		IAPStoreManager.Instance.OnStorePurchaseFailed -= OnPurchaseFailed;
	}

	private void OnPurchaseComplete(Product product)
	{
		CloseButton.interactable = true;
        Debug.Log("UnityIAP - OnPurchaseComplete(" + product.definition.id + ")");		
		// The store Product's ID is turned into the game's own product behaviour; an ID unknown to
		// InAppFactory gives null.
		IAPCompleted(InAppFactory.GetProduct(product.definition.id));
	}

	private void IAPCompleted(IProductBehavior product)
	{
		product.Add();
		ClosePopup();        
	}

	private void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.Log("UnityIAP - OnPurchaseFailed " + reason.ToString());

		CloseButton.interactable = false;
		// Listeners are cleared first so ClosePopup no longer fires; while in the failure state,
		// Close only slides the panel back.
		CloseButton.onClick.RemoveAllListeners();
		CloseButton.onClick.AddListener(() => {
			ResetPanel();
		});

		// Slides left by the panel's width, e.g. x 0 to -500 for a 500-wide panel; ResetPanel
		// later adds the same width back.
		PanelIAP.DOLocalMoveX(PanelIAP.transform.localPosition.x - PanelIAP.rect.width, 0.4f).SetEase(Ease.InSine).OnComplete(
			() => {					
				// StartCoroutine runs ResetPopup up to its first yield before returning, so its
				// disable happens first and the next line leaves Close interactable during the
				// wait.
				_coroutine = GameManager.Instance.StartCoroutine(ResetPopup(_secondToClose));
				CloseButton.interactable = true;
			});
	}

	private IEnumerator ResetPopup(int wait)
	{
		CloseButton.interactable = false;
		yield return new WaitForSeconds(wait);
		ResetPanel();	        
	}


	private void ResetPanel()
	{
		// Stops the pending timed reset so a manual Close press and the timer don't both slide the
		// panel back.
		if (_coroutine != null)
        {
            GameManager.Instance.StopCoroutine(_coroutine);
        }		
		PanelIAP.DOLocalMoveX(PanelIAP.transform.localPosition.x + PanelIAP.rect.width, 0.4f).SetEase(Ease.InSine).OnComplete(
			() => {
				CloseButton.onClick.RemoveAllListeners();
				// Restores the close behaviour that Awake set up.
				CloseButton.onClick.AddListener(ClosePopup);
				CloseButton.interactable = true;
				BuyButton.interactable = true;
			});
	}

	private IEnumerator DisableButton(int wait)
	{
		CloseButton.interactable = false;
		yield return new WaitForSeconds(wait);
		CloseButton.interactable = true;
	}
}
