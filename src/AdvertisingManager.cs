/*
 * Keeps one advertising provider behind a manager object that persists across scenes, and forwards
 * every call to that provider. Init picks the provider through AdvertisingFactory and initialises
 * it. UnLoad, SetDelegate and Show all use the static provider field, so Init has to run before
 * any of them.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;

public static class AdvertisingFactory
{
    public static IAdvertisingBehavior GetAdvertising(string provider)
    {
        // Maps a provider name to an implementation; only "UNITY" is known, and any other name
        // yields null.
        switch (provider)
        {
            case "UNITY":
                return new UnityProviderAdvertising();
            default:
                return null;
        }

    }
}

public class AdvertisingManager : AdvancedMonoBehaviour<AdvertisingManager>
{
    /// <summary>
    /// Static, so every manager instance shares this provider.
    /// </summary>
    private static IAdvertisingBehavior _advertising;

    public IAdvertisingBehavior Advertising()
    {
        return _advertising;
    }

    protected void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
        _advertising = AdvertisingFactory.GetAdvertising("UNITY");
        _advertising.Init();
    }

    public void UnLoad()
    {
        _advertising.UnLoad();
    }


    public void SetDelegate(GenericCallBack callbackHandleFinished, GenericCallBack callbackHandleSkipped,
        GenericCallBack callbackHandleFailed)
    {
        _advertising.SetDelegate(callbackHandleFinished, callbackHandleSkipped, callbackHandleFailed);
    }

    public void Show(AdvertsingType addType, AdvertsingZone zone, GenericCallBack callbackHandleFinished, bool show = true)
    {
        _advertising.Show(addType, zone, callbackHandleFinished, show);
    }
}
