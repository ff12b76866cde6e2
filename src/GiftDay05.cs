/*
 * Day-five gift granting one swap and one hint together. It therefore keeps two products instead
 * of _product and supplies its own Give and a popup that fills both roulette panels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftDay05 : Gift
{
	#region AtributeMembers
	private IProductBehavior _swap;
	private IProductBehavior _hint;
	#endregion
	#region Constructors
	public GiftDay05( int day ) : base( day )
	{
		_day = day;
		_swap = new SwapInApp ( 1 );
		_hint = new HintInApp( 1 );
	}
	#endregion
	#region Gift Methods
	/// <summary>
	/// Performs the same queue update and save as the base Give, then adds both products. It calls
	/// this class's OpenPopUp, which hides the base method rather than overriding it.
	/// </summary>
	public override void Give()
	{
		GameManager.Instance.SlettersSaveGame.Gifts.Dequeue();
		if ( GameManager.Instance.SlettersSaveGame.Gifts.Count.Equals( 0 ) )
		{
			GameManager.Instance.SlettersSaveGame.Gifts = GameManager.Instance.SetupGifts( false );
		}
		GameManager.Instance.SlettersSaveGame.Gifts = QueueHelper.SetFirstTo( GameManager.Instance.SlettersSaveGame.Gifts, new KeyValuePair<int, DateTime?>( GameManager.Instance.SlettersSaveGame.Gifts.Peek().Key, TimeStampManager.Instance.UTCTime ));
		GameManager.Instance.LocalSaveGame();
		_swap.Add();
		_hint.Add();
		OpenPopUp();
	}
	#endregion
	#region Gift Methods
	protected void OpenPopUp()
	{
		GameObject prefab = GameConfiguration.Instance.IAPPoupGiftPurchased;
		IAPGiftPopup packageBought = prefab.GetComponent<IAPGiftPopup> ();
		// Each panel receives its own product's values, with a "Win" subtitle built here from that
		// product's message rather than through SubTitle.
		packageBought.PanelRouletteSwap.SetAnimation ( _swap.AfterValue(), _swap.CurrentValue(), _swap.GetTitle(), Title(), string.Format( "Win {0}", _swap.GetMessage() ) );
		packageBought.PanelRouletteHint.SetAnimation ( _hint.AfterValue(), _hint.CurrentValue(), _hint.GetTitle(), Title(), string.Format( "Win {0}", _hint.GetMessage() ) );
		PopupManager.Instance.CreatePopup( prefab, Title(), new List<PopupButton>().ToArray() );
	}
	#endregion
	public override string PushMessage()
	{
		return "Today is the perfect day to restore the wisdom, don’t you think? Win 1 swap + 1 hint!";
	}
}
