/*
 * Sends each analytics event to every registered provider, and lets an event be sent at most once
 * per provider. Init builds one provider for each name in Providers through AnalyticFactory and
 * appends it to a static list. Track checks each provider against keys stored in the save game,
 * sends the event, then records the key and saves locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AnalyticFactory
{
    public static IAnalyticBehavior GetAnalytic(string provider)
    {
        switch (provider)
        {
            case "UNITY":
                return new UnityProviderAnalytic();
            case "APPSFLYER":
                return new AppsflyerProviderAnalytic();
            // Unknown names fall back to the Unity provider rather than to null.
            default:
                return new UnityProviderAnalytic();
        }

    }
}
        
public class AnalyticManager : AdvancedMonoBehaviour<AnalyticManager>
{

    private static readonly List<string> Providers = new List<string>
    {
        "UNITY",
        "APPSFLYER"
    };

    private static readonly List<IAnalyticBehavior> Analytics = new List<IAnalyticBehavior>();

    private void AddAnalyticPersistedKey(string provider, string key, bool unique = false)
    {
        // Non-unique events store no key, so they are sent every time. A unique event stores
        // "{tag}_{provider}" and saves the game at once; tag "level1" with provider "UNITY" gives
        // "level1_UNITY".
        if (unique)
        {
            GameManager.Instance.SlettersSaveGame.AnalyticPersistedKey.Add(string.Format("{0}_{1}", key, provider));
            GameManager.Instance.LocalSaveGame();
        }
    }

    private bool CanAddAnalyticPersistedKey(string provider, string key, bool unique)
    {
        // True when the event is not unique or this provider has not yet sent the tag, so each
        // provider is tracked separately.
        return !unique || !GameManager.Instance.SlettersSaveGame.AnalyticPersistedKey.Contains(string.Format("{0}_{1}", key, provider));
    }

    protected void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Init(SaveGame save)
    {
        foreach (var provider in Providers)
        {
            var analytic = AnalyticFactory.GetAnalytic(provider);
            analytic.Init(save);
            Analytics.Add(analytic);
        }
    }

    public void Track(EventToTrack track)
    {
        foreach (var analytic in Analytics)
        {
            if (CanAddAnalyticPersistedKey(analytic.Name(), track.Tag, track.Unique))
            {
                analytic.Track(track.Event, track.Parameters);
                AddAnalyticPersistedKey(analytic.Name(), track.Tag, track.Unique);
            }
        }

    }

    public void Track(List<EventToTrack> events)
    {
        foreach (var eventToTrack in events)
        {
            foreach (var analytic in Analytics)
            {
                if (CanAddAnalyticPersistedKey(analytic.Name(), eventToTrack.Tag, eventToTrack.Unique))
                {
                    analytic.Track(eventToTrack.Event, eventToTrack.Parameters);
                    AddAnalyticPersistedKey(analytic.Name(), eventToTrack.Tag, eventToTrack.Unique);
                }
            }
        }
    }
}
