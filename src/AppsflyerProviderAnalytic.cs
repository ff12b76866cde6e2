/*
 * Sends analytics events to AppsFlyer, set up from GameConfiguration and tagged with the saved
 * device ID.
 */
using System.Collections.Generic;
using System.Linq;
public class AppsflyerProviderAnalytic : IAnalyticBehavior
{
    public void Init(SaveGame save)
    {
        AppsFlyer.setAppsFlyerKey (GameConfiguration.Instance.AppsflyerAppID);
        AppsFlyer.setAppID(GameConfiguration.Instance.AndroidAppId);
        AppsFlyer.setIsDebug (false);

        // A null or empty device ID leaves the customer user ID unset.
        if (!string.IsNullOrEmpty(save.UniqueDeviceID))
            AppsFlyer.setCustomerUserID(save.UniqueDeviceID);
      
    }
    public string Name()
    {
        return "APPSFLYER";
    }

    public void Track(string analyticEvent, Dictionary<string, object> parameters = null)
    {
        
        // AppsFlyer takes string values, so each parameter value is converted with ToString; null
        // parameters send an empty dictionary.
        var param = new Dictionary<string,string>();
        if (parameters != null)
            param = parameters.ToDictionary(parameter => parameter.Key, parameter => parameter.Value.ToString());

        AppsFlyer.trackRichEvent(analyticEvent,param);
    }
}
