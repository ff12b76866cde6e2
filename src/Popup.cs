/*
 * Implements a modal message box. Setup writes the text and builds one button per PopupButton
 * under the grid layout; a click notifies Observer and then runs that button's action with this
 * popup. Close slides the popup up 600 units, then runs the callback, raises the close event and
 * destroys the object, and OnDisable removes the button listeners. WaitToClose closes the popup
 * after _secondToClose seconds, which Awake sets to 3.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    protected Text _text;
    protected GridLayoutGroup _gridLayoutGroup;
    protected Button[] _buttons;
    protected int _secondToClose;
    protected Coroutine _coroutine;

    protected void Awake()
    {
        _text = GetComponentInChildren<Text>();
        _gridLayoutGroup = GetComponentInChildren<GridLayoutGroup>();
        _secondToClose = 3;
    }

    protected void OnDisable()
    {
        if (_buttons == null) return;

        foreach (var button in _buttons)
        {
            if (button != null)
            {
                button.onClick.RemoveAllListeners();
            }
        }
    }

    public void Setup(string text, PopupButton[] popupButtons)
    {
        // A null or empty text leaves the prefab's own text in place.
        if (_text != null && !string.IsNullOrEmpty(text))
        {
            _text.text = text;
        }

        _buttons = new Button[popupButtons.Length];

        for (var i = 0; i < popupButtons.Length; i++)
        {
            // Copied into a local for each iteration, because the lambda would otherwise capture
            // the loop index shared by all iterations.
            PopupButton popupButton = popupButtons[i];
            var go = Instantiate(popupButton.Prefab);
            go.transform.SetParent(_gridLayoutGroup.transform, false);

            var button = go.GetComponent<Button>();
            button.onClick.AddListener(() =>
            {
                Observer.OnButtonOnUI(this);
                popupButton.Action(this);
            });
            var buttonText = go.GetComponentInChildren<Text>();
            buttonText.text = popupButton.Text;

            _buttons[i] = button;
        }
    }

    public void Close(UnityAction callback)
    {
        var config = GameConfiguration.Instance;
        transform.DOMoveY(transform.position.y + 600, config.PopupAnimationCloseDuration)
            .SetEase(config.PopupAnimationCloseEase)
            .OnComplete(() =>
            {
                callback();
                Observer.OnClosePopup(this, this);
                Destroy(gameObject);
            });
        // Any pending auto-close coroutine is stopped on GameManager.Instance, so it has to be
        // started there for this to cancel it.
        if (_coroutine != null) GameManager.Instance.StopCoroutine(_coroutine);
        _coroutine = null;
    }

    public void ClosePopup()
    {
        Close(OnHideFadePanel);
    }

    protected void OnHideFadePanel()
    {
        var gameConfiguration = GameConfiguration.Instance;
        Observer.OnHideFadePanel(this, gameConfiguration.PopupFadePanelOutAnimationDuration, gameConfiguration.PopupFadePanelOutAnimationEase, true);
    }

    /// <summary>
    /// Waits _secondToClose seconds and then closes the popup with the fade panel hidden.
    /// </summary>
    protected IEnumerator WaitToClose()
    {
        yield return new WaitForSeconds(_secondToClose);
        Close(OnHideFadePanel);
    }
}
