/*
 * Consumable hint product. Add raises the saved hint count by the constructor's quantity, and
 * CurrentValue reads that saved count back.
 */
using UnityEngine;

public class HintInApp : ProductBehavior
{
	#region Constructors
	public HintInApp( int quantity ) : base()
	{
		_quantity = quantity;
		_product = "Hint";
	}
	#endregion
	public override void Add()
	{
		GameManager.Instance.IncreaseHint( _quantity );
	}
	public override int CurrentValue()
	{
		return (int)GameManager.Instance.SlettersSaveGame.Hint;
	}

	#region implemented abstract members of ProductBehavior

	public override bool IsConsumable ()
	{
		return true;
	}
	#endregion
}
