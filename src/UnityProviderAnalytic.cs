/*
 * Reports to Unity Analytics: Init sets the user ID when the save has a device ID, and Track
 * passes the event name and parameters through unchanged.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public class UnityProviderAnalytic : IAnalyticBehavior
{
    public void Init(SaveGame save)
    {
        if (!string.IsNullOrEmpty(save.UniqueDeviceID))
            Analytics.SetUserId(save.UniqueDeviceID);
        

    }
    public string Name()
    {
        return "UNITY";
    }

    public void Track(string analyticEvent, Dictionary<string, object> parameters = null)
    { 
            Analytics.CustomEvent(analyticEvent, parameters);      
    }
}
