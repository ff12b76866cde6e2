/*
 * Holds the player's saved progress and settings, serialized with Json.NET. Anti-cheat counters
 * get fixed JSON names, and fields marked JsonIgnore are not written. The identity values live in
 * PlayerPrefs rather than in the JSON, so they outlive any replaced save. The constructor seeds
 * defaults from GameConfiguration and GameManager. Json.NET also runs it before filling in saved
 * values, so loading a save touches both singletons too.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[System.Serializable]
public class SaveGame
{
    public bool HasFinishedTutorial;
    public bool ShowAds = true;
    public int Swaps;
    [JsonProperty(PropertyName = "Swap")]
    public ObscuredInt Swap;
    [JsonProperty(PropertyName = "Hint")]
    public ObscuredInt Hint;
    public string UniqueDeviceID = string.Empty;
    public long LevelToShowAds;
    public long Plays;
    public bool NotificationEnabled;
    public List<int> FinishedLevels;
    public List<int> StarsLevels;
    public IDictionary<int,long> PlayerBeatenLevel;
    public List<int> UnlockedGroups;
    public IDictionary<int, int> GroupsWon;
    public IDictionary<int, PersistedLevel> PersistedLevels;
    public List<string> AnalyticPersistedKey;
    public bool muted = false;
    public bool TransferSwaps;
    public bool Cheater;
    public string CheaterReason = string.Empty;
    

    public string Version = string.Empty;
    public bool Rated = false;
    [JsonIgnore]
    public string VersionRated;
    public bool RateDislikeReasonSent;
    public bool DoNotResetPersistedLevel = true;
    public IDictionary<string, KeyValuePair<DateTime, int>> RewardedVideoDaily;
    public IDictionary<int,int> HintsUsedByLevel;

    /// <summary>
    /// A null value in the JSON becomes an empty queue. A missing property keeps the queue built in
    /// the constructor.
    /// </summary>
    [JsonConverter(typeof(QueueConverter))]
    public Queue<KeyValuePair<int, DateTime?>> Gifts;

    [JsonIgnore]
    public List<int> PurchasableLevels;

    [JsonProperty(PropertyName = "Moves")]
    public ObscuredInt Moves;


    /// <summary>
    /// Read from PlayerPrefs on every access, so every SaveGame instance sees the same value.
    /// </summary>
    [JsonIgnore]
    public string FacebookID
    {
        get { return PlayerPrefs.GetString("FacebookID"); }
        set { PlayerPrefs.SetString("FacebookID", value); }
    }

    [JsonIgnore]
    public string SocialPlatformID
    {
        get { return PlayerPrefs.GetString("SocialPlatformID"); }
        set { PlayerPrefs.SetString("SocialPlatformID", value); }
    }

    [JsonIgnore]
    public string Token
    {
        get { return PlayerPrefs.GetString("Token"); }
        set { PlayerPrefs.SetString("Token", value); }
    }

    [JsonIgnore]
    public string PasswordToEncrypt
    {
        get
        {
            // Reverses SocialPlatformID and joins the characters with '@'; for example "abc"
            // becomes "c@b@a".
            char[] arrayOfChars = SocialPlatformID.ToCharArray();

            //Reverse the array and create a new string from the new array
            Array.Reverse(arrayOfChars);

            return string.Join("@", arrayOfChars.Select(c => c.ToString()).ToArray());
        }
    }

    public SaveGame()
    {
        // Creating a save asks GameManager for its gifts, which creates the GameManager if it is
        // not already in the scene.
        Gifts = GameManager.Instance.SetupGifts(true);

        // Swaps and Swap both start from InitialSwap.
        Swaps = GameConfiguration.Instance.InitialSwap;
        Swap = GameConfiguration.Instance.InitialSwap;
        Hint = GameConfiguration.Instance.InitialHint;
        FinishedLevels = new List<int>();
        StarsLevels = new List<int>();
        PlayerBeatenLevel = new Dictionary<int, long>();
        AnalyticPersistedKey = new List<string>();
        PersistedLevels = new Dictionary<int, PersistedLevel>();
        HintsUsedByLevel = new Dictionary<int, int>();
        UnlockedGroups = new List<int>();
        RewardedVideoDaily = new Dictionary<string, KeyValuePair<DateTime, int>>();
        // Records the app version at creation; a loaded save overwrites it with the stored value.
        Version = Application.version;
        GroupsWon = new Dictionary<int, int>();
    }
}
