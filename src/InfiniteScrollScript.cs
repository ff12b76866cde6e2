/*
 * Scrolls a content rect upward forever by pairing it with a clone placed directly beneath it.
 * Each step moves both up by 100 units, snaps them to multiples of 100, and then pauses for
 * WordsButtonScrollInterval. Start schedules the first step, and each completed step schedules the
 * next.
 */
using UnityEngine;

public class InfiniteScrollScript : MonoBehaviour
{
    public RectTransform _content;
    private Vector3 _contentPos;

    private RectTransform _contentCopy;
    private Vector3 _contentCopyPos;

    private bool _shouldScroll;

    private float _moveCounter;

    private void Start ()
    {
        Invoke ("ShouldScroll", GameConfiguration.Instance.WordsButtonScrollInterval);
    }

    private void Update ()
    {
        // The clone is made only after layout gives the content a non-zero height, because that
        // height sets the clone's offset.
        if (_contentCopy == null) 
        {
            if (_content.sizeDelta.y != 0f) 
            {
                GameObject contentCopyGameObject = Instantiate (_content.gameObject);
                contentCopyGameObject.transform.SetParent (_content.transform.parent);
                contentCopyGameObject.transform.localScale = Vector3.one;
                _contentCopyPos = _content.anchoredPosition;
                // With a height of 300 and the content at y 0, the copy sits at y −300, directly
                // below it.
                _contentCopyPos.y -= _content.sizeDelta.y;
                _contentCopy = contentCopyGameObject.GetComponent <RectTransform> ();
                _contentCopy.anchoredPosition = _contentCopyPos;
            }
        }

        if (_contentCopy != null && _shouldScroll) 
        {
            scrollContent ();
        }
    }

    private void scrollContent ()
    {
        // WordsButtonAnimationDuration acts here as a speed in units per second.
        float move = GameConfiguration.Instance.WordsButtonAnimationDuration * Time.deltaTime;
        _moveCounter += move;

        _contentPos = _content.anchoredPosition;
        _contentPos.y += move;
        _contentCopyPos = _contentCopy.anchoredPosition;
        _contentCopyPos.y += move;

        // Once a rect rises past one full height, it jumps below the other. With a height of 300,
        // y 305 wraps to −300.
        if (_contentPos.y > _content.sizeDelta.y) 
        {
            _contentPos.y = -_content.sizeDelta.y;
        }

        if (_contentCopyPos.y > _content.sizeDelta.y) 
        {
            _contentCopyPos.y = -_contentCopy.sizeDelta.y;
        }

        // Ends the step after 100 units. Overshoot is removed and the result rounded: a counter of
        // 103 gives an offset of 3, and y 103 becomes 100.
        if (_moveCounter >= 100f) 
        {
            _shouldScroll = false;
            float offset = _moveCounter - 100f;
            _contentPos.y = Mathf.Round ((_contentPos.y - offset) / 100f) * 100f;
            _contentCopyPos.y = Mathf.Round ((_contentCopyPos.y - offset) / 100f) * 100f;

            _moveCounter = 0;
            Invoke ("ShouldScroll", GameConfiguration.Instance.WordsButtonScrollInterval);
        }

        _content.anchoredPosition = _contentPos;
        _contentCopy.anchoredPosition = _contentCopyPos;
    }

    private void ShouldScroll ()
    {
        _shouldScroll = true;
    }
}
