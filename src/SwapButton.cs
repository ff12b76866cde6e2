/*
 * Sets the swap button's label, count, icon and colors from the swap mode and the saved swap
 * count.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwapButton : ColorMonoBehaviour {

    public Text SwapText;
    public Text SwapQtdText;
    public GameObject SwapIcon;
    public Button ClickArea;

    private void Awake()
    {
        SetupColors(LevelsRegister.Instance.CurrentLevelGroup);
    }

    public void SetupSwapButton(bool switchingPieces)
    {

        // While pieces are being switched the button cancels, whatever the swap count, so this
        // check comes first.
        if (switchingPieces)
        {
            SwapIcon.gameObject.SetActive(false);
            SwapText.text = "CANCEL";
            SetupInvertedColors(LevelsRegister.Instance.CurrentLevelGroup);
        }
        else if (GameManager.Instance.SlettersSaveGame.Swap > 0)
        {
            SwapIcon.gameObject.SetActive(true);
            SwapText.text = "SWAP";
            SwapQtdText.text = GameManager.Instance.SlettersSaveGame.Swap.ToString();
            SetupColors(LevelsRegister.Instance.CurrentLevelGroup);
        }
        else
        {
            // With no swaps left, the button offers to get more with inverted colors and leaves
            // the count text unchanged.
            SwapIcon.gameObject.SetActive(false);
            SwapText.text = "GET SWAPS";
            SetupInvertedColors(LevelsRegister.Instance.CurrentLevelGroup);
        }
    }
}
