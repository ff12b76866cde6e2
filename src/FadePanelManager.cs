/*
 * When it wakes, builds a persistent overlay canvas holding one fade image, then fades that image
 * in or out on ShowFadePanel and HideFadePanel events. Both directions share one tweener, and each
 * request kills the running tween, so the latest call wins. While the panel is shown, the
 * raycaster is enabled so the panel catches pointer input. It is switched off again only when a
 * hide tween completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class FadePanelManager : AdvancedMonoBehaviour <FadePanelManager>
{
    public Canvas Canvas;

    private GraphicRaycaster _graphicRaycaster;
    private Image _fadePanel;

    private Tweener _tweener;

    protected void Awake ()
    {
        // Keeps the canvas and panel alive across scene loads so a fade can span a transition.
        DontDestroyOnLoad (gameObject);
        CreateCanvas ();
        CreateFadePanel ();
    }

    protected void OnEnable ()
    {
        Observer.ShowFadePanel += OnShowFadePanel;
        Observer.HideFadePanel += OnHideFadePanel;
    }

    protected void OnDisable ()
    {
        Observer.ShowFadePanel -= OnShowFadePanel;
        Observer.HideFadePanel -= OnHideFadePanel;
    }

    private void OnShowFadePanel (object sender, Observer.ShowFadePanelEventArgs args)
    {
        ShowFadePanel (args.Alpha, args.Duration, args.BringToFront, args.Callback);
    }

    private void OnHideFadePanel (object sender, Observer.HideFadePanelEventArgs args)
    {
        HideFadePanel (args.Duration);
    }

    private void CreateCanvas ()
    {
        GameObject fadePanelCanvas = new GameObject ("FadePanelCanvas", typeof (Canvas));
        fadePanelCanvas.transform.SetParent (transform, false);
        Canvas = fadePanelCanvas.GetComponent <Canvas> ();
        Canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        // Sorting order 1 draws this canvas above overlay canvases left at the default order of 0.
        Canvas.sortingOrder = 1;

        CanvasScaler canvasScaler = fadePanelCanvas.AddComponent <CanvasScaler> ();
        canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        _graphicRaycaster = fadePanelCanvas.AddComponent <GraphicRaycaster> ();
        // The raycaster starts off so the hidden panel cannot block input before the first show.
        _graphicRaycaster.enabled = false;
    }

    private void CreateFadePanel ()
    {
        GameConfiguration gameConfiguration = GameConfiguration.Instance;

        GameObject fadePanelImage = Instantiate (gameConfiguration.FadePanelPrefab);
        fadePanelImage.transform.SetParent (Canvas.transform, false);

        _fadePanel = fadePanelImage.GetComponent <Image> ();
        _fadePanel.color = gameConfiguration.FadePanelColor;
        // The panel stays inactive until the first show, so nothing is drawn at startup.
        fadePanelImage.SetActive (false);
    }

    private void ShowFadePanel (float alpha, float duration, bool bringToFront, UnityAction callback)
    {
        if (bringToFront) 
        {
            // Moving the panel to last sibling draws it above anything else parented to the fade
            // canvas.
            _fadePanel.transform.SetAsLastSibling ();
        }
        _fadePanel.gameObject.SetActive (true);

        if (_tweener != null) 
        {
            // Killing a tween skips its OnComplete. A hide cut short by a show therefore never
            // disables the raycaster, and a show cut short loses its callback.
            _tweener.Kill ();
        }

        // Alpha is reset to zero, so every show fades up from fully transparent even if an earlier
        // fade left the panel partly visible.
        _fadePanel.color = new Color (_fadePanel.color.r, _fadePanel.color.g, _fadePanel.color.b, 0f);
        _graphicRaycaster.enabled = true;

        _tweener = DOTween.ToAlpha (
            () => _fadePanel.color, 
            x => _fadePanel.color = x, 
            alpha, 
            duration).OnComplete (()=>{
            if (callback != null) 
            {
                callback ();
            }
        });
    }

    private void HideFadePanel (float duration)
    {
        if (_tweener != null) 
        {
            _tweener.Kill ();
        }

        // Fades from the current alpha, so hiding midway through a show starts from wherever that
        // show had reached.
        _tweener = DOTween.ToAlpha (
            () => _fadePanel.color, 
            x => _fadePanel.color = x, 
            0f, 
            duration).OnComplete (() => {
            // Input stays blocked for the whole fade-out and is released only when it finishes.
            _graphicRaycaster.enabled = false;
        });
    }
}
