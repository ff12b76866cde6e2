/*
 * Runs a two-stage gift reveal: the swap roulette panel plays, and its end callback slides the
 * main panel left by its own width. When that slide finishes, the hint roulette plays, and its end
 * starts a timed close. The close coroutine runs on GameManager's instance, and its handle is kept
 * in the inherited _coroutine field.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;


public class IAPGiftPopup : Popup
{
	public IAPPurchaseRouletteGiftPopup PanelRouletteSwap;
	public IAPPurchaseRouletteGiftPopup PanelRouletteHint;

	public RectTransform MainPanel;
	private RectTransform _panelHintRectTransform;
	private RectTransform _panelSwapRectTransform;

	public IAPGiftPopup() 
	{
	}		

	protected void Awake()
	{
		base.Awake();					
	}

	protected void Start()
	{
		Init();
	}

	public void Init()
	{
		PanelRouletteSwap.Play(Animate);         		
	}

	private void Animate()
	{
		// The panel moves by exactly its own width, e.g. from x=0 to x=-600 for a 600-wide panel,
		// over 0.4 s.
		MainPanel.DOLocalMoveX(MainPanel.transform.localPosition.x - MainPanel.rect.width, 0.4f).SetEase(Ease.InSine).OnComplete(() => {					
			PanelRouletteHint.Play(SetCoroutine);
		});
	}

	private void SetCoroutine()
	{
		_coroutine = GameManager.Instance.StartCoroutine(WaitToClose());
	}
    
    protected IEnumerator WaitToClose()
    {
        yield return new WaitForSeconds(_secondToClose);
        ClosePopup();
    }
}
