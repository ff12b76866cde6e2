/*
 * Holds inspector references for the level selection panel; its enable and disable hooks do
 * nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionPanel : MonoBehaviour
{
    public RectTransform BackgroundPanel;
    public Canvas Canvas;
    public ScrollRect ScrollRect;

    private Image _image;

    protected void OnEnable()
    {
    }

    protected void OnDisable()
    {
    }
}
