// Stand-in for Unity Analytics (UnityEngine.Analytics): records each custom event in memory and in the log.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>Every custom event sent, in order: its name and parameters.</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static void SetUserId(string userId)
        {
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            string text = "Analytics event " + customEventName;
            if (eventData != null && eventData.Count > 0)
            {
                List<string> pairs = new List<string>();
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    pairs.Add(pair.Key + "=" + pair.Value);
                }
                text += " " + string.Join(", ", pairs);
            }
            Debug.Log(text);
        }
    }
}
