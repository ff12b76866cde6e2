/*
 * A non-consumable product whose Add disables ads. _quantity is never set, so it stays 0, which
 * makes CurrentValue and AfterValue 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoAdsInApp : ProductBehavior
{
	public NoAdsInApp() 
    {
        _product = "Ads";
    }

	public override void Add()
	{
		GameManager.Instance.DisableAds();
	}

	public override string GetMessage()
    {
        return string.Format("Ads removed!");
    }

	public override int CurrentValue()
	{
		return _quantity;
	}

	public override bool IsConsumable()
	{
		return false;
	}
}
