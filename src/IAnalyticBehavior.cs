using System.Collections.Generic;

/// <summary>
/// An analytics provider; AnalyticManager sends every event to each of them.
/// </summary>
public interface IAnalyticBehavior
{
    void Init(SaveGame save);

    string Name();

    void Track(string analyticEvent, Dictionary<string, object> parameters = null);
}
