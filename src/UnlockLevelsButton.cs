/*
 * Price button for a level group that, when clicked, passes the group's product name to a callback
 * given in Setup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UnlockLevelsButton : ColorMonoBehaviour 
{
	public Text _price;
	private Action<string> Action;
	private LevelGroup LevelGroup;

	public void OnUnlockLevelsButtonClick()
	{
		// The two-argument Setup sets no callback, so a click does nothing unless an earlier Setup
		// stored one.
		if (this.Action != null)
		{
			Action(LevelGroup.ProductName);
		}
	}
		
	public void Setup(Action<string> action, LevelGroup levelGroup, string price)
	{
		Action = action;
		_price.text = price;
		this.LevelGroup = levelGroup;
		SetupColors(levelGroup);
	}

    public void Setup(LevelGroup levelGroup, string price)
    {
        _price.text = price;
        this.LevelGroup = levelGroup;
        SetupColors(levelGroup);
    }
}
