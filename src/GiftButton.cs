/*
 * Shows one day of the gift calendar in one of three states and claims that day's gift when
 * tapped. It then schedules reminders for whichever gift has become the head of the queue.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftButton : MonoBehaviour
{
	#region Members
	public GameObject GiftButtonChecked;
	public GameObject GiftButtonToGive;
	public GameObject GiftButtonBlocked;
	public Text DayText;
	public int Day;
	#endregion
	#region Unity Methods
	private void Awake()
	{
		SetupButton ();
	}
	#endregion
	#region GiftButton Methods
	public void OnGetGiftButtonClickHandler()
	{
		IGiftBehavior gift = GiftFactory.GetGift( Day );
		gift.Give ();
		GiftButtonChecked.SetActive ( true );
		GiftButtonToGive.SetActive ( false );
		GiftButtonBlocked.SetActive	 ( false );
		SendNotification ();
	}
	#endregion
	#region Private Methods
	private void	SetupButton ()
	{
		DayText.text = string.Format( "DAY {0}", Day );
		var gift = GameManager.Instance.SlettersSaveGame.Gifts.Peek();
		var hasGift = GameManager.Instance.HasGift();
		// Exactly one state is active. With head day 3 and a gift available, day 2 shows checked,
		// day 3 to give and day 4 blocked. With no gift available, day 3 is blocked too.
		GiftButtonChecked.SetActive(Day < gift.Key);
		GiftButtonToGive.SetActive(Day.Equals(gift.Key) && hasGift);
		GiftButtonBlocked.SetActive(Day > gift.Key || (!hasGift && Day.Equals(gift.Key)));
	}
	private void SendNotification()
	{
		var gift = GameManager.Instance.SlettersSaveGame.Gifts.Peek();
		var giftScript = GiftFactory.GetGift( gift.Key );
		giftScript.SendNotification ();
	}
	#endregion
}
