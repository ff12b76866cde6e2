/*
 * On Awake, runs the base popup setup, caches the Animator, then starts playing at once.
 */
using UnityEngine;
using DG.Tweening;
using System.Security.Cryptography;


public class IAPPurchaseRouletteShopPopup :IAPPurchaseRoulettePopup
{
    protected void Awake()
    {
        base.Awake();
        _iapPurchaseanimator = GetComponent<Animator>();
        Play();
    }

}
