/*
 * A roulette panel that runs a callback once its animation ends. Play stores the callback and
 * starts the animator. Update then polls layer 0 until normalizedTime passes 1 with no transition,
 * and invokes and clears the callback so it fires once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class IAPPurchaseRouletteGiftPopup : IAPPurchaseRoulettePopup 
{
    public IAPPurchaseRouletteGiftPopup() 
    {        
    }

	protected void Awake()
	{
		base.Awake();	
	}

	private UnityAction _callback;

	public void Play(UnityAction callback)
	{		
		_callback = callback;
		Play();
	}

	private void Update()
	{		
		if(_callback != null && _iapPurchaseanimator != null)
		{			
			if(_iapPurchaseanimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !_iapPurchaseanimator.IsInTransition(0))
			{			
				_callback();
				_callback = null;
			}	
		}
	}
}
