/*
 * Day-two gift granting two swaps, with its own push notification text.
 */
using UnityEngine;

public class GiftDay02 : Gift
{
	#region Constructors
	public GiftDay02( int day ) : base( day )
	{
		_day = day;
		_product = new SwapInApp( 2 );
	}
	#endregion
	public override string PushMessage()
	{
		return "Looks like you need to exercise that brain…Get 2 swaps to help you!";
	}
}
