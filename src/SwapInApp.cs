/*
 * A swap pack product: Add raises the saved swap count by the pack size through GameManager, and
 * CurrentValue reads that saved count cast to int.
 */
using UnityEngine;

public class SwapInApp : ProductBehavior
{
	public SwapInApp(int quantity)
	{
        _quantity = quantity;
        _product = "Swap";
	}

	public override void Add()
	{
		GameManager.Instance.IncreaseSwap(_quantity);
	}

	public override int CurrentValue()
	{
        return (int) GameManager.Instance.SlettersSaveGame.Swap;
	}

	public override bool IsConsumable()
	{
		return true;
	}
}
