/*
 * Non-consumable product that unlocks a purchasable level group by id. Value returns that id.
 */
using UnityEngine;

public class GroupPurchasableInApp : ProductBehavior
{
	#region Members
	int _id;
	#endregion
	#region Constructors
	public GroupPurchasableInApp( int id ) : base()
	{
		_id = id;
		_product = "Group Level";
	}
	#endregion
	public override void Add()
	{
		GameManager.Instance.AddPurchasableLevel( _id );
	}
	public override int Value()
	{
		return _id;
	}
	public string GetMessage()
	{
		return string.Format( "Group Level purchase successfully" );
	}

	#region implemented abstract members of ProductBehavior
	/// <summary>
	/// Throws on every call, so this product cannot be shown by code that reads CurrentValue, such
	/// as the gift roulette popups.
	/// </summary>
	public override int CurrentValue ()
	{
		throw new System.NotSupportedException ();
	}

	public override bool IsConsumable ()
	{
		return false;
	}
	#endregion
}
