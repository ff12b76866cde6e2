/*
 * A roulette panel for the shop whose Play starts the same "swapBefore" state as the base class;
 * it hides that method rather than overriding it.
 */
using UnityEngine;
using UnityEngine.UI;


public class IAPPurchaseRouletteGameplayPopup : IAPPurchaseRoulettePopup
{
    public IAPPurchaseRouletteGameplayPopup()
    {
        
    }

	protected void Awake()
	{
		base.Awake();	
	}

	public void Play()
    {
        _iapPurchaseanimator.Play("swapBefore");
    }
}
