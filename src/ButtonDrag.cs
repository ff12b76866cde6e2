/*
 * Drives a slide-to-activate button. A drag moves it only horizontally, between its start and a
 * computed end point. Releasing it nearer the end, or clicking it, slides it to the end and then
 * invokes Action. A shared flag on GameManager and a local flag block further activations until
 * they are cleared: the shared one after Action runs, the local one by Init.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Script used to control the sliding button behaviour on the home scene.
/// </summary>
public class ButtonDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// The first Init fills this when it is empty, and every later Init restores the button to it.
    /// </summary>
    public Vector3? _initialPosition;
    public float Spacing;
    public UnityEvent Action;

    private Canvas _canvas;
    private RectTransform _canvasRectTransform;
    private float _initialX;
    private RectTransform _rectTransform;
    private float _maxX;
    private bool _animating;

    private Vector2 _eventDataPosition;
    private bool _activated;

    protected void OnEnable()
    {
        this._canvas = this.GetComponentInParent<Canvas>();
        this._rectTransform = this.GetComponent<RectTransform>();
    }

    protected void OnDrawGizmos()
    {
        //Gizmos on the screen just to improved debug;
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(new Vector3(this._initialX, this.transform.position.y, this.transform.position.z), 0.5f);

        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(new Vector3(this._maxX, this.transform.position.y, this.transform.position.z), 0.5f);

        Gizmos.color = Color.Lerp(Color.red, Color.yellow, 0.5f);
        Gizmos.DrawWireSphere(new Vector3(this._eventDataPosition.x, this._eventDataPosition.y, this.transform.position.z), 0.5f);
    }

    public void OnButtonClick()
    {
        if (this._animating)
        {
            return;
        }

        // OnBeginDrag never reads its argument; it is called here only to compute the slide bounds
        // from the current position.
        this.OnBeginDrag(null);
        this.Activate();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (this._canvas == null)
        {
            this._canvas = this.GetComponentInParent<Canvas>();
        }

        this._initialX = this.transform.position.x;
        // The slide length is the button width plus Spacing, scaled from canvas units to screen
        // pixels. With width 200, Spacing 20 and scale factor 1.5, the end lies 330 pixels right
        // of the start.
        this._maxX = this._initialX + (this.Spacing + this._rectTransform.rect.width) * this._canvas.scaleFactor;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only the pointer's x is used, clamped to the slide range; y stays fixed.
        float clampedX = Mathf.Clamp(eventData.position.x, this._initialX, this._maxX);
        this.transform.position = new Vector2(clampedX, this.transform.position.y);
    }
    
    public void OnEndDrag(PointerEventData eventData)
    {
        var distanceFromStart = Vector2.Distance(this.transform.position, new Vector2(_initialX, this.transform.position.y));
        var distanceFromEnd = Vector2.Distance(this.transform.position, new Vector2(this._maxX, this.transform.position.y));

        // Both points share the button's y, so this compares horizontal distances, and a release
        // at the exact midpoint activates. On a slide from 100 to 430, releasing at 270 is 160
        // from the end and 170 from the start, so it activates.
        if (distanceFromEnd <= distanceFromStart)
        {
            this.Activate();
        }
        else
        {
            var conf = GameConfiguration.Instance;
            this.transform.DOMoveX(this._initialX, conf.SliderButtonAnimationDuration, false)
                .SetDelay(conf.SliderButtonAnimationDelay)
                .SetEase(conf.SliderButtonAnimationEase)
                .OnComplete(() =>
                {
                    this._animating = false;
                });
        }
    }

    private void Activate()
    {
        // HasLevelSelectet lives on GameManager, so any code that has set it blocks this
        // activation until it is cleared.
        if (GameManager.Instance.HasLevelSelectet)
        {
            return;
        }

        if (this._activated)
        {
            return;
        }

        // _activated stays true after Action runs, so the button activates only once until Init
        // clears it.
        this._activated = true;
        Observer.OnButtonSliderUI(this);

        var conf = GameConfiguration.Instance;
        
        GameManager.Instance.HasLevelSelectet = true;
        this._animating = true;
        this.transform.DOMoveX(_maxX, conf.SliderButtonAnimationDuration, false)
            .SetDelay(conf.SliderButtonAnimationDelay)
            .SetEase(conf.SliderButtonAnimationEase)
            .OnComplete(() => 
            {
                this.StartCoroutine(this.InnerActivate());
            });
    }

    private System.Collections.IEnumerator InnerActivate()
    {
        var conf = GameConfiguration.Instance;
        yield return new WaitForSeconds(conf.SliderButtonAnimationDelayAfter);
        this.Action.Invoke();
        GameManager.Instance.HasLevelSelectet = false;
    }

    public void Init()
    {
        this._animating = false;
        this._activated = false;
        this.transform.localPosition = this._initialPosition.HasValue ? this._initialPosition.Value : this.transform.localPosition;
        this._initialPosition = this.transform.localPosition;
    }
}
