/*
 * Shows the button only when GameManager allows a rewarded video for the product with this ID,
 * looked up by its upper-cased title and checked once at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardVideoShopButton : MonoBehaviour
{

    public string ProductID;
    public Button RewardVideoButton;


    // Use this for initialization
    void Start()
    {
        var product = InAppFactory.GetProduct(ProductID);

        if (GameManager.Instance.CanShowRewardedVideo(product.GetTitle().ToUpper()))
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

    }
}
