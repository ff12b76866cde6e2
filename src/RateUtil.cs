using UnityEngine;

public class RateUtil
{
    /// <summary>
    /// Opens the game's page in the store; the Android app id is the package name, and the
    /// bundle identifier stands in when the configuration leaves it empty.
    /// </summary>
    public static void Rate()
    {
        string appId = AdvancedScriptableObject<GameConfiguration>.Instance.AndroidAppId;
        if (string.IsNullOrEmpty(appId))
        {
            appId = Application.bundleIdentifier;
        }
        Application.OpenURL("market://details?id=" + appId);
    }
}
