/*
 * Maps day numbers 1 to 5 to their gift classes. Any other day, such as 0 or 6, yields null.
 */
using UnityEngine;

public static class GiftFactory
{
	#region Properties
	public static IGiftBehavior GetGift( int day )
	{
		switch (day)
		{
		case 1:
				return new GiftDay01( day );
		case 2:
				return new GiftDay02( day );
		case 3:
				return new GiftDay03( day );
		case 4:
				return new GiftDay04( day );
		case 5:
				return new GiftDay05( day );
		default:
			return null;
		}
	}
	#endregion
}
