/*
 * Gives this letter ColorMonoBehaviour's colour lists and setup methods, adding nothing of its
 * own.
 */
using UnityEngine;

public class LevelGroupSelectionButtonLetter : ColorMonoBehaviour
{
}
