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
        SetupColors(AdvancedMonoBehaviour<LevelsRegister>.Instance.CurrentLevelGroup);
    }

    public void SetupHintButton()
    {
        if (!AdvancedMonoBehaviour<LevelsRegister>.Instance.CurrentLevel.IsTrivia)
            return;

        if (AdvancedMonoBehaviour<GameManager>.Instance.SlettersSaveGame.Hint > 0)
        {
            HintIcon.gameObject.SetActive(true);
            HintText.text = "HINT";
            HintQtdText.text = AdvancedMonoBehaviour<GameManager>.Instance.SlettersSaveGame.Hint.ToString();
            SetupColors(AdvancedMonoBehaviour<LevelsRegister>.Instance.CurrentLevelGroup);
        }
        else
        {
            HintIcon.gameObject.SetActive(false);
            HintText.text = "GET HINTS";
            SetupInvertedColors(AdvancedMonoBehaviour<LevelsRegister>.Instance.CurrentLevelGroup);
        }
    }

 
}
