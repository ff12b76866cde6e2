// Stand-in for the AppsFlyer SDK's AppsFlyer class: ignores the settings; records each tracked event in memory and in the log.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    /// <summary>Every event tracked, in order: its name and values.</summary>
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static void setAppsFlyerKey(string key)
    {
    }

    public static void setAppID(string appleAppId)
    {
    }

    public static void setIsDebug(bool shouldEnable)
    {
    }

    public static void setCustomerUserID(string id)
    {
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));
        Debug.Log("AppsFlyer event " + eventName + Describe(eventValues));
    }

    private static string Describe(Dictionary<string, string> values)
    {
        if (values == null || values.Count == 0)
        {
            return string.Empty;
        }
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> pair in values)
        {
            pairs.Add(pair.Key + "=" + pair.Value);
        }
        return " " + string.Join(", ", pairs);
    }
}
