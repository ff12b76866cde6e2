using UnityEngine;

public class RateUtil
{
    /// <summary>
    /// Opens the game's page in the store; the Android app id is the package name.
    /// </summary>
    public static void Rate()
    {
        Application.OpenURL("market://details?id=" + GameConfiguration.Instance.AndroidAppId);
    }
}
