/*
 * Stretches this rect across a horizontal band of its parent once, when it wakes. A mirrored
 * instance covers from BackgroundHeightPercentage up to the top; otherwise it covers from the
 * bottom up to that fraction. With 0.3, for example, the bands are 0.3–1 and 0–0.3. A zero
 * sizeDelta makes the edges sit exactly on the anchors.
 */
using UnityEngine;

public class Courtain : MonoBehaviour
{
    public bool Mirrored;

    private Canvas _canvas;
    private RectTransform _rectTransform;

	protected void Awake ()
	{
        _rectTransform = GetComponent <RectTransform> ();

        if (Mirrored) 
        {
            _rectTransform.anchorMin = new Vector2 (0f, GameConfiguration.Instance.BackgroundHeightPercentage);
            _rectTransform.anchorMax = Vector2.one;
            _rectTransform.sizeDelta = Vector2.zero;
        }
        else 
        {
            _rectTransform.anchorMin = Vector2.zero;
            _rectTransform.anchorMax = new Vector2 (1f, GameConfiguration.Instance.BackgroundHeightPercentage);
            _rectTransform.sizeDelta = Vector2.zero;
        }
    }
}
