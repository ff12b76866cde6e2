/*
 * Day-one gift granting one swap, with its own push notification text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftDay01 : Gift
{
	#region Constructors
	public GiftDay01( int day ) : base( day )
	{
		_day = day;
		_product = new SwapInApp( 1 );
	}
	#endregion
	#region Gift Methods
	public override string PushMessage()
	{
		return "Your first gift is here! Get 1 swap for free!";
	}
	#endregion
}
