/*
 * Gives this panel ColorMonoBehaviour's colour lists and setup methods, adding nothing of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitialWordsPanel : ColorMonoBehaviour
{
}
