/*
 * Base daily gift. Claiming it removes the current entry from the saved gift queue and refills the
 * queue once it is empty. It then stamps the new head with the server-adjusted time, saves, grants
 * the product and shows a roulette popup. Subclasses set _product and may replace the push text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Gift : IGiftBehavior
{
	#region Members
	protected IProductBehavior _product;
	protected int _day;
	#endregion
	#region Constructors
	public Gift( int day )
	{
		_day = day;
	}
	#endregion
	#region Gift Methods
	/// <summary>
	/// The queue is updated and saved before the product is granted. Example: with days 4 and 5
	/// queued, claiming 4 leaves (5, now) at the head. Claiming 5 empties the queue, so it is
	/// rebuilt by SetupGifts(false) before Peek, which throws on an empty Queue.
	/// </summary>
	public virtual void Give()
	{
		GameManager.Instance.SlettersSaveGame.Gifts.Dequeue();
		if ( GameManager.Instance.SlettersSaveGame.Gifts.Count.Equals( 0 ) )
		{
			GameManager.Instance.SlettersSaveGame.Gifts = GameManager.Instance.SetupGifts( false );
		}
		GameManager.Instance.SlettersSaveGame.Gifts = QueueHelper.SetFirstTo( GameManager.Instance.SlettersSaveGame.Gifts, new KeyValuePair<int, DateTime?>( GameManager.Instance.SlettersSaveGame.Gifts.Peek().Key, TimeStampManager.Instance.UTCTime ));
		GameManager.Instance.LocalSaveGame();
		_product.Add();
		OpenPopUp();
	}
	/// <summary>
	/// Schedules three reminders at 1, 2 and 7 days from now, each under its own ID, carrying this
	/// gift's title and push text.
	/// </summary>
	public virtual void SendNotification()
	{
		PushNotificationManager.Instance.SendNotification (
				 PushNotificationManager.PushNotificationID.GIFT_OF_DAY_WARNING,
				 Title(),
				 PushMessage(),
				 TimeStampManager.Instance.UTCTime.AddDays(1)
			 );
		PushNotificationManager.Instance.SendNotification (
			PushNotificationManager.PushNotificationID.GIFT_OF_DAY_WARNING_02_DAY,
			Title(),
			PushMessage(),
			TimeStampManager.Instance.UTCTime.AddDays(2)
		);
		PushNotificationManager.Instance.SendNotification (
			PushNotificationManager.PushNotificationID.GIFT_OF_DAY_WARNING_07_DAY,
			Title(),
			PushMessage(),
			TimeStampManager.Instance.UTCTime.AddDays(7)
		);
	}
	public virtual string Title()
	{
		return string.Format( "DAY {0}", _day );
	}
	public virtual string SubTitle()
	{
		return string.Format( "Win {0}", _product.GetMessage() );
	}
	public virtual string RouletteDescription()
	{
		return _product.GetTitle().ToUpper();
	}
	protected virtual void OpenPopUp()
	{
		GameObject prefab = GameConfiguration.Instance.IAPPoupPurchased;
		IAPPurchaseRoulettePopup packageBought = prefab.GetComponent<IAPPurchaseRoulettePopup> ();
		packageBought.SetAnimation( _product.AfterValue(), _product.CurrentValue(), RouletteDescription(), Title(), SubTitle() );
		PopupManager.Instance.CreatePopup( prefab, Title(), new List<PopupButton>().ToArray() );
	}
	public virtual string PushMessage()
	{
		return SubTitle();
	}
	#endregion
}
