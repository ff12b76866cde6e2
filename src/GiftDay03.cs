/*
 * Day-three gift granting one hint, with its own push text.
 */
using UnityEngine;

public class GiftDay03 : Gift
{
	#region Constructors
	public GiftDay03( int day ) : base( day )
	{
		_day = day;
		_product = new HintInApp( 1 );
	}
	#endregion
	public override string PushMessage()
	{
		return "Need some help? Win 1 free hint!";
	}
}
