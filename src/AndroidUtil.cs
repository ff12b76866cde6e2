/*
 * Reads the device's Android ID by calling from Unity through JNI into the current activity's
 * content resolver and querying the secure settings for "android_id".
 */
using UnityEngine;

public class AndroidUtil
{
	public static string GetAndroidId()
	{
        AndroidJavaClass actUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject actContext = actUnity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject actResolver = actContext.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaClass actSetting = new AndroidJavaClass("android.provider.Settings$Secure");
        return actSetting.CallStatic<string>("getString", actResolver, "android_id");
    }
}
