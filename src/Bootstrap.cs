/*
 * Runs the startup sequence. Awake sets up input and frame rate, snaps the background to its
 * diagonal layout, prepares seasonal events, and loads or creates the save. Start hands
 * InitManagers to the social manager's Init as a callback; that callback starts the other services
 * and then the intro coroutine. The intro animates the logo and asks the background to slide to
 * its configured height. Only when that move completes does it wait again, load the Home scene and
 * raise OnLoadHomeScene with the logo.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Script used to control the main behaviour of the Bootstrap scene.
/// </summary>
public class Bootstrap : MonoBehaviour
{
    public RectTransform Logo;
    public GameObject Loading;

    protected void Awake()
    {
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 60;

        // With animate false the background jumps straight to the diagonal, with no tween.
        Observer.OnBackgroundGoToDiagonal(this, false, 0, 0, Ease.Linear, null);
        FadePanelManager.Instance.gameObject.SetActive(true);

        SeasonalEventsRegister.Instance.InitializeSeasonalEvents();
        this.LoadSave();
    }

    protected void OnEnable()
    {
        IAPStoreManager.Instance.OnStorePurchaseComplete += GUISettingsManager.OnRestoreComplete;
        IAPStoreManager.Instance.OnStorePurchaseFailed += GUISettingsManager.OnRestoreFailed;
    }

    protected void OnDisable()
    {
        IAPStoreManager.Instance.OnStorePurchaseComplete -= GUISettingsManager.OnRestoreComplete;
        IAPStoreManager.Instance.OnStorePurchaseFailed -= GUISettingsManager.OnRestoreFailed;
    }

    protected void Start()
    {
        // The remaining managers start only when the social manager invokes this callback, and
        // Loading is hidden only then.
        SocialManager.Instance.Init(InitManagers);
    }

    private void InitManagers()
    {
        Loading.SetActive(false);

        //Let's initialize the TimestampManager manager to warning that we can already use the UTCTime.
        TimeStampManager.Instance.Init();

        //Initialize advertising and analytics.
        AdvertisingManager.Instance.Init();
        AnalyticManager.Instance.Init(GameManager.Instance.SlettersSaveGame);
        IAPStoreManager.Instance.Init();

        if (GameManager.Instance.SlettersSaveGame.NotificationEnabled)
        {
            PushNotificationManager.Instance.Init();
        }

        CheaterManager.Instance.Init();
        FacebookManager.Instance.Init();

        this.StartCoroutine(this.InitializeScene());
    }

    /// <summary>
    /// Load savegame into the GameManager or setup default values for initial playing.
    /// </summary>
    private void LoadSave()
    {
        // If there is a game saved, loads it.
        if (SaveGameSystem.DoesSaveGameExist("data"))
        {
            // Any collection that loads as null is replaced by an empty one, so later code can use
            // it without null checks.
            GameManager.Instance.SlettersSaveGame = SaveGameSystem.LoadGame("data", false);
            if (GameManager.Instance.SlettersSaveGame.FinishedLevels == null)
            {
                GameManager.Instance.SlettersSaveGame.FinishedLevels = new List<int>();
            }

            if (GameManager.Instance.SlettersSaveGame.UnlockedGroups == null)
            {
                GameManager.Instance.SlettersSaveGame.UnlockedGroups = new List<int>();
            }

            if (GameManager.Instance.SlettersSaveGame.PlayerBeatenLevel == null)
            {
                GameManager.Instance.SlettersSaveGame.PlayerBeatenLevel = new Dictionary<int, long>();
            }

            if (GameManager.Instance.SlettersSaveGame.GroupsWon == null)
            {
                GameManager.Instance.SlettersSaveGame.GroupsWon = new Dictionary<int, int>();
            }

            if (GameManager.Instance.SlettersSaveGame.AnalyticPersistedKey == null)
            {
                GameManager.Instance.SlettersSaveGame.AnalyticPersistedKey = new List<string>();
            }

            if (GameManager.Instance.SlettersSaveGame.Version == null)
            {
                // Normalizing to an empty string lets the Equals call below run without a null
                // check.
                GameManager.Instance.SlettersSaveGame.Version = string.Empty;
            }

            if (!GameManager.Instance.SlettersSaveGame.Version.Equals(Application.version))
            {
                int oldVersion;
                // The dots are stripped and the rest is parsed as an integer. "1.3.9" becomes 139,
                // which is below 140, so the hint count and tutorial are reset; "1.4.0" gives 140
                // and keeps them. Text that does not parse skips only this reset.
                if (int.TryParse(GameManager.Instance.SlettersSaveGame.Version.Replace(".", string.Empty), out oldVersion))
                {
                    if (oldVersion < 140)
                    {
                        GameManager.Instance.SlettersSaveGame.Hint = GameConfiguration.Instance.InitialHint;
                        GameManager.Instance.SlettersSaveGame.HasFinishedTutorial = false;
                    }
                }

                // Any version mismatch stamps the current version and clears the rating state, ad
                // and play counters and persisted levels, so this block runs once per version
                // change.
                GameManager.Instance.SlettersSaveGame.Version = Application.version;
                GameManager.Instance.SlettersSaveGame.Rated = false;
                GameManager.Instance.SlettersSaveGame.RateDislikeReasonSent = false;
                GameManager.Instance.SlettersSaveGame.LevelToShowAds = 0;
                GameManager.Instance.SlettersSaveGame.Plays = 0;
                GameManager.Instance.SlettersSaveGame.PersistedLevels = new Dictionary<int, PersistedLevel>();
            }

            if (GameManager.Instance.SlettersSaveGame.HintsUsedByLevel == null)
            {
                GameManager.Instance.SlettersSaveGame.HintsUsedByLevel = new Dictionary<int, int>();
            }

            if (GameManager.Instance.SlettersSaveGame.Gifts == null)
            {
                GameManager.Instance.SlettersSaveGame.Gifts = GameManager.Instance.SetupGifts(true);
            }

            if (GameManager.Instance.SlettersSaveGame.StarsLevels == null)
            {
                GameManager.Instance.SlettersSaveGame.StarsLevels = new List<int>();
            }
        }
        else
        {
            GameManager.Instance.SlettersSaveGame = new SaveGame();
        }

        // Adds each group that is always unlocked, is event specific, or has any paid level among
        // the finished levels, skipping ids already unlocked. ToList builds a List so that
        // List.ForEach can add the matches.
        LevelsRegister.Instance.AllLevelGroups()
                      .Where(group => (group.AwaysUnlocked || group.EventSpecific || group.PaidLevels.Any(level => GameManager.Instance.SlettersSaveGame.FinishedLevels.Contains(level.Id))) && !GameManager.Instance.SlettersSaveGame.UnlockedGroups.Contains(group.Id))
                      .ToList()
                      .ForEach(group => GameManager.Instance.SlettersSaveGame.UnlockedGroups.Add(group.Id));

        // A missing or empty table is rebuilt with SWAP and HINT entries stamped now, each with a
        // count of zero.
        if (GameManager.Instance.SlettersSaveGame.RewardedVideoDaily == null || GameManager.Instance.SlettersSaveGame.RewardedVideoDaily.Count.Equals(0))
        {
            GameManager.Instance.SlettersSaveGame.RewardedVideoDaily = new Dictionary<string, KeyValuePair<System.DateTime, int>>();
            GameManager.Instance.SlettersSaveGame.RewardedVideoDaily.Add("SWAP", new KeyValuePair<System.DateTime, int>(TimeStampManager.Instance.UTCTime, 0));
            GameManager.Instance.SlettersSaveGame.RewardedVideoDaily.Add("HINT", new KeyValuePair<System.DateTime, int>(TimeStampManager.Instance.UTCTime, 0));
        }

        // Expired keys are collected first and reset afterwards, because assigning to the
        // dictionary while the foreach walks it would invalidate the enumerator.
        var expiredRewarded = new List<string>();
        foreach (var pair in GameManager.Instance.SlettersSaveGame.RewardedVideoDaily)
        {
            var dateNow = TimeStampManager.Instance.UTCTime;
            var diffInMinutes = dateNow.Subtract(pair.Value.Key).TotalMinutes;
            // An entry expires once at least the configured number of minutes has passed since its
            // stamp; with a limit of 1440, a stamp 1500 minutes old is reset to now with a count
            // of zero.
            if (diffInMinutes >= GameConfiguration.Instance.TimeLimitForRewardedVideos)
            {
                expiredRewarded.Add(pair.Key);
            }
        }

        foreach (var expired in expiredRewarded)
        {
            GameManager.Instance.SlettersSaveGame.RewardedVideoDaily[expired] = new KeyValuePair<System.DateTime, int>(TimeStampManager.Instance.UTCTime, 0);
        }

        if (string.IsNullOrEmpty(GameManager.Instance.SlettersSaveGame.UniqueDeviceID))
        {
            // The device id is generated only once and kept in the save, and the save is written
            // locally at the end of every load.
            GameManager.Instance.SlettersSaveGame.UniqueDeviceID = IdUtil.GetUniqueId();
        }
        GameManager.Instance.LocalSaveGame();
    }

    private IEnumerator InitializeScene()
    {
        var conf = GameConfiguration.Instance;
        // The logo tween runs on its own; the coroutine waits only for BootstrapInitialDelay, not
        // for this tween.
        this.Logo.DOLocalMoveY(410.088f,
                               conf.BootstrapSceneLogoAnimationDuration, false)
            .SetDelay(conf.BootstrapSceneLogoAnimationDelay)
            .SetEase(conf.BootstrapSceneLogoAnimationEase);

        yield return new WaitForSeconds(conf.BootstrapInitialDelay);
        Observer.OnBackgroundGoToCoordinate(this,
                                            conf.BackgroundHeightPercentage,
                                            true,
                                            conf.BootstrapBackgroundAnimationInDelay,
                                            conf.BootstrapBackgroundAnimationInDuration,
                                            conf.BootstrapBackgroundAnimationInEase,
                                            () =>
                                            {
                                                // The coroutine is started on GameManager, so the
                                                // final wait and the scene load depend on that
                                                // object's lifetime rather than this component's.
                                                GameManager.Instance.StartCoroutine(this.LoadHomeScene());
                                            });
    }

    private IEnumerator LoadHomeScene()
    {
        var conf = GameConfiguration.Instance;
        yield return new WaitForSeconds(conf.BootstrapSceneFinalDelay);
        SceneManager.LoadScene("Home");

        // LoadScene completes on the next frame, so waiting one frame lets the Home scene's
        // objects exist before OnLoadHomeScene is raised.
        yield return null;
        Observer.OnLoadHomeScene(this, false, this.Logo);
    }
}
