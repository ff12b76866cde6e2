/*
 * One letter tile of a trivia answer. Bind sets it up hidden, at zero scale, upper-cased and in
 * the group's dark colour. Animate shows it with a pop to 1.2 scale, then back to 1, taking 0.3 s
 * for each step.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TriviaLetter : MonoBehaviour
{    
    public Text Letter;

    public Image Trace;

    public void Bind(char letter)
    {
        // Zero scale plus disabled text keep the letter invisible until Animate runs; the Trace
        // image is only recoloured.
        Letter.transform.localScale = new Vector3(0, 0, 0);
        Letter.enabled = false;
        Letter.text = letter.ToString().ToUpper();
        Letter.color = LevelsRegister.Instance.CurrentLevelGroup.DarkBackgroundColor;
        Trace.color = LevelsRegister.Instance.CurrentLevelGroup.DarkBackgroundColor;
    }

    public void Animate()
    {
        Letter.enabled = true;
        // The shrink back to 1 starts only when the grow tween completes, so the whole pop takes
        // 0.6 s.
        Letter.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f).OnComplete(() =>
        {
            Letter.transform.DOScale(new Vector3(1, 1, 1), 0.3f);
        });
    }
}
