/*
 * Binds a store product to a shop button. On Start it fills price and description from the store's
 * localized metadata and wires clicks to purchase and analytics, or shows OFFLINE when the store
 * returns no product. A purchase starts only when the network is reachable; otherwise an OK popup
 * appears, and closing it hides the fade panel.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class IAPShopButton : MonoBehaviour
{
	#region Members
	/// <summary>
	/// Store identifier used for lookup and purchase, and, upper-cased, as the analytics parameter.
	/// </summary>
	public string ProductID;
	/// <summary>
	/// When true, no fade panel is shown before a purchase starts.
	/// </summary>
	public bool IsOnPopUp;

	public Text PriceText;
	public Text DescriptionText;
	public Button BuyButton;
	#endregion
	#region Unity Methods
	protected void Start()
	{
		LoadProduct();
	}
	#endregion
	#region Public Methodss
	public virtual void OnPurchase()
	{
		if( !Application.internetReachability.Equals( NetworkReachability.NotReachable ) )
		{
			OnShowFadePanel();
			IAPStoreManager.Instance.InitiatePurchase( ProductID );
		}
		else
		{
			ShowPopUp( "Sorry. Can you try again?" );
		}
	}
	public void OnTriggerAnalyticClick()
	{
		AnalyticManager.Instance.Track (new EventToTrack () {
			Event = "SHOP",
			Tag = "SHOP",
			Parameters = new Dictionary<string, object>() { { "PRODUCT_ID", ProductID.ToUpper() } },
			Unique = false
		} );
	}
	public virtual void LoadProduct()
	{
		Product product = IAPStoreManager.Instance.GetProduct( ProductID );
		if ( product != null )
		{
			DescriptionText.text = product.metadata.localizedDescription.ToUpper();
			PriceText.text = product.metadata.localizedPriceString;
			// Listeners are added only when the product exists. Start calls LoadProduct once, so
			// each listener is attached once per button.
			BuyButton.onClick.AddListener( OnPurchase );
			BuyButton.onClick.AddListener( OnTriggerAnalyticClick );

		}
		else
		{
			PriceText.text = "OFFLINE";
		}
	}
	#endregion
	#region IAPShopButton Methodss
	protected void OnShowFadePanel( UnityAction callback = null )
	{
		// Skipping here means a button inside a popup never dims the screen behind it.
		if ( IsOnPopUp )
		{
			return;
		}
		Observer.OnShowFadePanel(  this,
			GameConfiguration.Instance.PopupFadePanelAlpha,
			GameConfiguration.Instance.PopupFadePanelInAnimationDuration,
			GameConfiguration.Instance.PopupFadePanelInAnimationEase,
			true,
			callback );
	}

	/// <summary>
	/// Unlike OnShowFadePanel, this ignores IsOnPopUp, so closing the error popup always requests a
	/// hide.
	/// </summary>
	protected void OnHideFadePanel( UnityAction callback = null )
	{
		Observer.OnHideFadePanel(  this,
			GameConfiguration.Instance.PopupFadePanelOutAnimationDuration,
			GameConfiguration.Instance.PopupFadePanelOutAnimationEase,
			true,
			callback );
	}

	protected void	ShowPopUp( string text )
	{
		var buttons = new List<PopupButton>()
		{
			new PopupButton () {
				Text = "Ok",
				Prefab = GameConfiguration.Instance.PopupButtonPrefab,
				Action = ( popup )=> {
					popup.Close(()=>{
						OnHideFadePanel();
					});
				}
			}
		};
		PopupManager.Instance.CreatePopup( text, buttons.ToArray() );
	}
	#endregion
}
