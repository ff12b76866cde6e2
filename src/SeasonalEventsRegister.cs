/*
 * Sorts the SeasonalEvent assets under Resources by group category. For each category it keeps
 * every event with the Active flag, and separately the ones whose date range contains the current
 * UTC time. A category with no event in range gets the configured default event, so each
 * category's active list has at least one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Registers the seasonal events of every group category and keeps the ones active right now.
/// </summary>
public class SeasonalEventsRegister : AdvancedMonoBehaviour<SeasonalEventsRegister>
{
    public Dictionary<GroupCategory, List<SeasonalEvent>> SeasonalEvents { get; private set; }
    public Dictionary<GroupCategory, List<SeasonalEvent>> ActiveEvents { get; private set; }

    protected void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public void InitializeSeasonalEvents()
    {
        // Both dictionaries are recreated first because Dictionary.Add throws on a repeated
        // category key.
        this.SeasonalEvents = new Dictionary<GroupCategory, List<SeasonalEvent>>();
        this.ActiveEvents = new Dictionary<GroupCategory, List<SeasonalEvent>>();

        foreach (var category in Enum.GetValues(typeof(GroupCategory)))
        {
            this.BindSeasonalEvents((GroupCategory)category);
        }
    }

    private void BindSeasonalEvents(GroupCategory groupCategory)
    {
        var categoryEvents = Resources.LoadAll<SeasonalEvent>(string.Empty)
                                  .Where(ev => ev.GroupCategory.Equals(groupCategory))
                                  .ToArray();

        var activeSeasonalEvents = new List<SeasonalEvent>();
        var seasonalEvents = new List<SeasonalEvent>();

        for (int i = 0; i < categoryEvents.Length; i++)
        {
            if (!categoryEvents[i].Active)
            {
                continue;
            }

            // Events with the Active flag are recorded here even when their dates exclude them.
            seasonalEvents.Add(categoryEvents[i]);

            var utcNow = DateTime.UtcNow;
            // Both dates fall at midnight, so an event drops out of range right after its final
            // day begins. With a final day of the 31st, 10:00 UTC on the 31st is already past
            // endDate.
            var startDate = new DateTime(categoryEvents[i].InitialYear, categoryEvents[i].InitialMonth, categoryEvents[i].InitialDay);
            var endDate = new DateTime(categoryEvents[i].FinalYear, categoryEvents[i].FinalMonth, categoryEvents[i].FinalDay);

            if (utcNow < startDate)
            {
                continue;
            }

            if (utcNow > endDate)
            {
                continue;
            }

            activeSeasonalEvents.Add(categoryEvents[i]);
        }

        if (activeSeasonalEvents.Count == 0)
        {
            activeSeasonalEvents.Add(GameConfiguration.Instance.DefaultEvent);
        }

        this.SeasonalEvents.Add(groupCategory, seasonalEvents);
        this.ActiveEvents.Add(groupCategory, activeSeasonalEvents);
    }
}
