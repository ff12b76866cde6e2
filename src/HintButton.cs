/*
 * Sets the hint button's label, count, icon and colors from the saved hint count and the current
 * level group.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintButton : ColorMonoBehaviour
{
    public Text HintText;
    public Text HintQtdText;
    public GameObject HintIcon;
    public Button ClickArea;

    private void Awake()
    {
        SetupColors(LevelsRegister.Instance.CurrentLevelGroup);
    }

    public void SetupHintButton()
    {
        // On non-trivia levels the button is left as it is.
        if (!LevelsRegister.Instance.CurrentLevel.IsTrivia)
            return;

        if (GameManager.Instance.SlettersSaveGame.Hint > 0)
        {
            HintIcon.gameObject.SetActive(true);
            HintText.text = "HINT";
            HintQtdText.text = GameManager.Instance.SlettersSaveGame.Hint.ToString();
            SetupColors(LevelsRegister.Instance.CurrentLevelGroup);
        }
        else
        {
            // With no hints left, the button offers to get more and uses inverted colors, and the
            // count text is not updated.
            HintIcon.gameObject.SetActive(false);
            HintText.text = "GET HINTS";
            SetupInvertedColors(LevelsRegister.Instance.CurrentLevelGroup);
        }
    }

 
}
