/*
 * Popup that closes itself after _secondToClose seconds, timed by a coroutine hosted on the
 * GameManager instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IAPShopPopup : Popup
{
    private void Start()
    {
        _coroutine = GameManager.Instance.StartCoroutine(WaitToClose());
    }

    
    protected IEnumerator WaitToClose()
    {
        yield return new WaitForSeconds(_secondToClose);
        ClosePopup();
    }
}
