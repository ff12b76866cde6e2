/*
 * Word label that takes its colors from the current level group in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Word : ColorMonoBehaviour
{
    public Text Text;

    protected void Awake()
    {
        SetupColors(LevelsRegister.Instance.CurrentLevelGroup);
    }
}
