/*
 * Shop button for a product shown with its price only. Unlike the base button, it leaves the
 * description text untouched and disables itself as soon as a purchase is tapped.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class IAPMovesButton : IAPShopButton
{
	#region Public Methodss
	public override void LoadProduct()
	{
		Product product = IAPStoreManager.Instance.GetProduct( ProductID );
		if ( product != null )
		{
			PriceText.text = product.metadata.localizedPriceString;
			BuyButton.onClick.AddListener( OnPurchase );
			BuyButton.onClick.AddListener( OnTriggerAnalyticClick );
		}
		else
		{
			PriceText.text = "OFFLINE";
		}
	}
	public override void OnPurchase()
	{
		// The button stays disabled on the offline path as well, and this class never re-enables
		// it.
		BuyButton.interactable = false;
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
	#endregion
}
