/*
 * Applies the current level group's colors to the tutorial button when it wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialButton : ColorMonoBehaviour
{

    public Button ClickArea;

    // Use this for initialization
    void Awake ()
    {
	    SetupColors (LevelsRegister.Instance.CurrentLevelGroup);
	}
}
