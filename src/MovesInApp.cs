/*
 * A product that grants paid moves by raising an Observer event with its quantity. It is
 * consumable, with title "OUT OF MOVES" and a fixed message. CurrentValue returns the pack size
 * itself, so AfterValue is always 0.
 */
using UnityEngine;

public class MovesInApp : ProductBehavior
{
	public MovesInApp(int quantity)
    {
        _quantity = quantity;
        _product = "OUT OF MOVES";
    }

    public override string GetMessage()
    {
        return "Extra help to get the star";
    }

    public override void Add()
    {           
        Observer.OnIncreaseMovesPaid(this, _quantity);        
    }

	public override int CurrentValue()
	{
		return _quantity;
	}

	public override bool IsConsumable()
	{
		return true;
	}
}
