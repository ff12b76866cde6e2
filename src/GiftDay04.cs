/*
 * Day-four gift granting two hints, with its own push notification text.
 */
using UnityEngine;

public class GiftDay04 : Gift
{
	#region Constructors
	public GiftDay04( int day ) : base( day )
	{
		_day = day;
		_product = new HintInApp( 2 );
	}
	#endregion
	public override string PushMessage()
	{
		return "The Sletters creatures are waiting! Win 2 hints to play!";
	}
}
