/*
 * The base roulette panel: SetAnimation fills the before and after counts and texts, and Play
 * starts the animator's "swapBefore" state. The Animator is fetched in Awake, so Play depends on
 * Awake having run.
 */
using UnityEngine;
using UnityEngine.UI;


public class IAPPurchaseRoulettePopup : MonoBehaviour
{
    public Text Title;
    public Text Description;
    public Text IAPAfter;
    public Text IAPBefore;
    public Text CarouselText;

    protected Animator _iapPurchaseanimator;

    public IAPPurchaseRoulettePopup()
    {      
    }

	protected void Awake()
	{
		_iapPurchaseanimator = GetComponent<Animator>();	
	}

	/// <summary>
	/// Counts are shown as plain integers; callers pass the before value first and the after value
	/// second.
	/// </summary>
	public void SetAnimation(int iapBefore, int iapAfter, string carousel, string title, string description)
	{	
		Title.text = title;
		IAPBefore.text = iapBefore.ToString();
		IAPAfter.text = iapAfter.ToString();
        Description.text = description;
        CarouselText.text = carousel;		
	}

	public void Play()
    {
        _iapPurchaseanimator.Play("swapBefore");
    }
}
