/*
 * Keeps a background panel alive across scene loads, rotating it about a moving pivot and moving
 * it between preset layouts on request. Observer events carry each request, and every handler
 * passes its arguments to a GoTo variant. That variant turns the layout into a pivot and a target
 * in screen coordinates, then either sets them or tweens them with DOTween. Every frame, Update
 * places the panel at the pivot and turns it along the line from the target to the pivot, so
 * tweening both points animates position and angle together.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Script used to control the animation of the game background.
/// </summary>
public class Background : MonoBehaviour
{
    private Canvas _canvas;
    private RectTransform _rectTransform;
    private float _angle;
    private Vector3 _direction;

    private Vector3 _pivot;
    private Vector3 _target;
    private List<Tweener> _tweeners;

    protected void Awake()
    {
        // The parent canvas is kept across scene loads, so OnSceneLoadedHandler must point it at
        // each new scene's main camera.
        this._canvas = this.GetComponentInParent<Canvas>();
        DontDestroyOnLoad(this._canvas.gameObject);
        this._rectTransform = this.GetComponent<RectTransform>();
        this._rectTransform.sizeDelta = new Vector2(Screen.height * 10, Screen.width * 10);
    }

    protected virtual void OnEnable()
    {
        // These subscriptions are paired with the removals in OnDisable, so a disabled or
        // destroyed background stops receiving requests.
        SceneManager.sceneLoaded += OnSceneLoadedHandler;

        Observer.BackgroundGoToDiagonal += OnBackgroundGoToDiagonalHandler;
        Observer.BackgroundGoToCoordinate += OnBackgroundGoToCoordinateHandler;
        Observer.BackgroundGoToVertical += OnBackgroundGoToVerticalHandler;
    }

    protected virtual void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoadedHandler;

        Observer.BackgroundGoToDiagonal -= OnBackgroundGoToDiagonalHandler;
        Observer.BackgroundGoToCoordinate -= OnBackgroundGoToCoordinateHandler;
        Observer.BackgroundGoToVertical -= OnBackgroundGoToVerticalHandler;
    }

    protected void Update()
    {
        this._rectTransform.position = this._pivot;
        // The position was just set to the pivot, so this is the pivot minus the target. The
        // diagonal layout on a 1080x1920 screen gives (1080, 1920) and about 60.6 degrees. The
        // vertical layout gives (0, H) and 90 degrees, and the coordinate layout gives (W, 0) and
        // 0 degrees.
        this._direction = this.transform.position - this._target;
        this._angle = Mathf.Atan2(this._direction.y, this._direction.x) * Mathf.Rad2Deg;
        this._rectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, this._angle));
    }

    protected void OnDrawGizmos()
    {
        if (this._canvas == null)
        {
            this._canvas = this.GetComponentInParent<Canvas>();
        }

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(this._pivot, 0.5f);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(this._target, 0.5f);
    }

    private void OnSceneLoadedHandler(Scene scene, LoadSceneMode loadSceneMode)
    {
        this._canvas.worldCamera = Camera.main;
    }

    /// <summary>
    /// Move the background diagonal.
    /// </summary>
    /// <param name="sender">The sender of this event.</param>
    /// <param name="args">Custom args.</param>
    private void OnBackgroundGoToDiagonalHandler(object sender, Observer.BackgroundGoToDiagonalEventArgs args)
    {
        this.GoToDiagonal(args.Animate, args.Delay, args.Duration, args.Ease, args.Callback);
    }

    private void OnBackgroundGoToCoordinateHandler(object sender, Observer.BackgroundGoToCoordinateEventArgs args)
    {
        this.GoToCoordinate(args.Percentage, args.Animate, args.Delay, args.Duration, args.Ease, args.Callback);
    }

    private void OnBackgroundGoToVerticalHandler(object sender, Observer.BackgroundGoToVerticalEventArgs args)
    {
        this.GoToVertical(args.Animate, args.Delay, args.Duration, args.Ease, args.Callback);
    }

    private void GoToDiagonal(bool animate, float delay, float duration, Ease ease, UnityAction callback)
    {
        // The pivot sits at the top-right screen corner and the target at the origin, so the panel
        // lies along the diagonal.
        var pivot = new Vector2(Screen.width, Screen.height);
        var target = Vector2.zero;
        this.GoTo(pivot, target, animate, delay, duration, ease, callback);
    }

    /// <summary>
    /// Moves the background to a given percentage of the height.
    /// </summary>
    /// <param name="percentage">Percentage of the height to move.</param>
    /// <param name="animate"><c>true</c>, to animate, <c>false</c> to not animate. </param>
    /// <param name="delay">The animation delay</param>
    /// <param name="duration">The animation duration.</param>
    /// <param name="ease">The easing of the animation.</param>
    /// <param name="callback">The animation callback function.</param>
    protected void GoToCoordinate(float percentage, bool animate, float delay, float duration, Ease ease, UnityAction callback)
    {
        // Both points share one height, so the panel is level at that fraction of the screen; 0.4
        // on a 1920-pixel screen puts both at y 768.
        var pivot = new Vector2(Screen.width, Screen.height * percentage);
        var target = new Vector2(0, Screen.height * percentage);
        this.GoTo(pivot, target, animate, delay, duration, ease, callback);
    }

    private void GoToVertical(bool animate, float delay, float duration, Ease ease, UnityAction callback)
    {
        // Screen.width is an int, so halving it is integer division: a width of 1081 gives 540.
        var pivot = new Vector2(Screen.width / 2, Screen.height);
        var target = new Vector2(Screen.width / 2, 0);
        this.GoTo(pivot, target, animate, delay, duration, ease, callback);
    }

    protected void GoTo(Vector3 pivot, Vector3 target, bool animate, float delay, float duration, Ease ease, UnityAction callback)
    {
        if (animate)
        {
            if (this._tweeners == null)
            {
                this._tweeners = new List<Tweener>();
            }

            for (int i = 0; i < this._tweeners.Count; i++)
            {
                if (this._tweeners[i] == null)
                {
                    continue;
                }

                if (!this._tweeners[i].IsPlaying())
                {
                    continue;
                }

                // Only tweens that are still playing are killed. Kill without completing skips
                // their OnComplete, so an interrupted move never fires its callback.
                this._tweeners[i].Kill();
            }

            // Pivot and target get separate tweens with the same delay, duration and ease, so they
            // stay in step; only the target tween carries the callback.
            this._tweeners.Add(DOTween.To(() => this._pivot, x => this._pivot = x, pivot, duration).SetDelay(delay).SetEase(ease));
            this._tweeners.Add(DOTween.To(() => this._target, x => this._target = x, target, duration).SetDelay(delay).SetEase(ease).OnComplete(() =>
            {
                if (callback != null)
                {
                    callback.Invoke();
                }
            }));
        }
        else
        {
            // Without animation both points jump at once and the callback runs synchronously,
            // before GoTo returns.
            this._pivot = pivot;
            this._target = target;

            if (callback != null)
            {
                callback.Invoke();
            }
        }
    }
}
