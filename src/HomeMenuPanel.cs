/*
 * Holds inspector references to the home menu's four controls and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeMenuPanel : MonoBehaviour
{
    public ButtonDrag PlayButton;
    public Button SettingsButton;
    public Button StoreButton;
    public Button EditorButton;
}
