/*
 * Keeps at most one popup open. CreatePopup returns null while the flag is set; otherwise it shows
 * the fade panel, instantiates the popup under the fade panel's canvas, sets it up and slides it
 * in. The flag is cleared when Observer.ClosePopup fires, which Popup.Close raises after its close
 * tween. The handler is subscribed on enable and removed on disable. The two overloads differ only
 * in which prefab they instantiate.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class PopupManager : AdvancedMonoBehaviour<PopupManager>
{
    private bool _popupOpen;

    protected void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    protected void OnEnable()
    {
        Observer.ClosePopup += OnClosePopupHandler;
    }

    protected void OnDisable()
    {
        Observer.ClosePopup -= OnClosePopupHandler;
    }

    private void OnClosePopupHandler(object sender, Observer.ClosePopupEventArgs args)
    {
        ClosePopup(args.Popup);
    }

    public Popup CreatePopup(string text, params PopupButton[] popupButtons)
    {
        if (_popupOpen) return null;
        var gameConfiguration = GameConfiguration.Instance;
        Observer.OnShowFadePanel(this, gameConfiguration.PopupFadePanelAlpha,
            gameConfiguration.PopupFadePanelInAnimationDuration, gameConfiguration.PopupFadePanelInAnimationEase);
        _popupOpen = true;
        var go = Instantiate(gameConfiguration.PopupPrefab);
        go.transform.SetParent(FadePanelManager.Instance.Canvas.transform, false);
        var popup = go.GetComponent<Popup>();
        popup.Setup(text, popupButtons);

        // With From(), the popup starts 600 units below its placed position and tweens up to it.
        go.transform.DOMoveY(go.transform.position.y - 600, gameConfiguration.PopupAnimationOpenDuration)
            .SetEase(gameConfiguration.PopupAnimationOpenEase)
            .From();

        return popup;
    }

    public Popup CreatePopup(GameObject popUpPrefab, string text, params PopupButton[] popupButtons)
    {
        if (_popupOpen) return null;
        var gameConfiguration = GameConfiguration.Instance;
        Observer.OnShowFadePanel(this, gameConfiguration.PopupFadePanelAlpha,
            gameConfiguration.PopupFadePanelInAnimationDuration, gameConfiguration.PopupFadePanelInAnimationEase);
        _popupOpen = true;
        var go = Instantiate(popUpPrefab);
        go.transform.SetParent(FadePanelManager.Instance.Canvas.transform, false);
        var popup = go.GetComponent<Popup>();
        popup.Setup(text, popupButtons);

        go.transform.DOMoveY(go.transform.position.y - 600, gameConfiguration.PopupAnimationOpenDuration)
            .SetEase(gameConfiguration.PopupAnimationOpenEase)
            .From();

        return popup;
    }

    private void ClosePopup(Popup popup)
    {
        // The popup argument is ignored; any close event frees the slot for the next popup.
        _popupOpen = false;
    }
}
