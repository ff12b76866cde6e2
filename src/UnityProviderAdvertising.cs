/*
 * Shows Unity Ads for a zone while the game is paused, and routes the result to a callback. Init
 * starts the SDK once and fills the zone table. Show stores the callback passed to it, sets the
 * time scale to zero and hands HandleResult to the SDK. HandleResult then picks a callback and
 * restores the time scale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;

public class UnityProviderAdvertising : IAdvertisingBehavior
{
    readonly Hashtable zones = new Hashtable();

	private bool _testMode = false;
    private GenericCallBack _defaultCallBack;
    private GenericCallBack _callbackHandleFinished;
    private GenericCallBack _callbackHandleSkipped;
    private GenericCallBack _callbackHandleFailed;

    /// <summary>
    /// Read from GameConfiguration when the instance is constructed.
    /// </summary>
    private string _unityAdsGameID = GameConfiguration.Instance.UnityAdvertisingAndroidID;

    public void Init()
    {
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(_unityAdsGameID, _testMode);
        }

        // Hashtable.Add throws on a repeated key, so Init can run only once per instance.
        zones.Add(AdvertsingZone.INTERSTITIAL_ZONE, "video");
        zones.Add(AdvertsingZone.REWARD_ZONE, "rewardedVideo");
    }

    public void UnLoad()
    { }

    public void SetDelegate(GenericCallBack callbackHandleFinished, GenericCallBack callbackHandleSkipped, GenericCallBack callbackHandleFailed)
    {
        _callbackHandleFinished = callbackHandleFinished;
        _callbackHandleSkipped = callbackHandleSkipped;
        _callbackHandleFailed = callbackHandleFailed;
    }

    public void Show(AdvertsingType addType, AdvertsingZone zone, GenericCallBack callbackHandleFinished, bool show = true)
    {
        _defaultCallBack = callbackHandleFinished;

        // With show false, no ad plays and the result is handled at once as finished, so the
        // caller still gets its callback.
        if (!show)
        {
            HandleResult(ShowResult.Finished);
        }
        else
        {
            Time.timeScale = 0;
            var options = new ShowOptions { resultCallback = HandleResult };

            var zoneName = zones[zone].ToString();
            Advertisement.Show(zoneName, options);
        }
    }

    private void HandleResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Callbacks given to SetDelegate take precedence; the callback passed to Show is
                // used only where the matching delegate is null.
                var finishedCallBack = _callbackHandleFinished ?? _defaultCallBack;
                finishedCallBack();
                Time.timeScale = 1;
                break;
            case ShowResult.Skipped:
                var skippedCallBack = _callbackHandleSkipped ?? _defaultCallBack;
                skippedCallBack();
                Time.timeScale = 1;
                break;
            case ShowResult.Failed:
                var failedCallBack = _callbackHandleFailed ?? _defaultCallBack;
                failedCallBack();
                Time.timeScale = 1;
                break;
            default:
                // Any other result uses the failed callback and leaves the time scale as it is.
                var otherCallBack = _callbackHandleFailed ?? _defaultCallBack;
                otherCallBack();
                break;
        }
    }
}
