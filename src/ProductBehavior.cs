/*
 * The base for purchasable products. Subclasses set _quantity and _product in their constructors
 * and supply Add, IsConsumable and CurrentValue. The base derives the title, a default message and
 * the count before purchase. It also has a helper that shows a one-button message popup, which
 * fades the overlay out when closed.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public abstract class ProductBehavior : IProductBehavior
{
    protected int _quantity;

    protected string _product;

    protected ProductBehavior()
    {

    }

    public string GetTitle()
    {
        return _product;
    }

    public virtual string GetMessage()
    {
        // Pluralises by count: 3 and "Swap" give "3 Swaps", 1 gives "1 Swap", and 0 gives "0
        // Swaps".
        return string.Format("{0} {1}{2}", _quantity, _product, _quantity == 1 ? string.Empty : "s");
    }

    public virtual int Value()
    {
        return _quantity;
    }

    public int AfterValue()
    {
        // Read after Add has run, as IAPPopup does, this gives the count before purchase: holding
        // 15 swaps after buying a pack of 10 returns 5.
        return CurrentValue() - _quantity;
    }

    public abstract void Add();

    public abstract bool IsConsumable();

    public abstract int CurrentValue();

    protected void ShowPopUp(string text)
    {
        var buttons = new List<PopupButton>()
        {
            new PopupButton()
            {
                Text = "Ok",
                Prefab = GameConfiguration.Instance.PopupButtonPrefab,
                Action = (popup) =>
                {
                    popup.Close(() =>
                    {
                        OnHideFadePanel();
                    });
                }
            }
        };
        PopupManager.Instance.CreatePopup(text, buttons.ToArray());
    }

    protected void OnHideFadePanel()
    {
        // Raises the fade-out event with this product as sender, using the configured fade-out
        // duration and ease.
        Observer.OnHideFadePanel(
          this,
          GameConfiguration.Instance.PopupFadePanelOutAnimationDuration,
          GameConfiguration.Instance.PopupFadePanelOutAnimationEase,
          true,
          null);
    }
}
