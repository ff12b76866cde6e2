/// <summary>
/// Server time, kept as the raw string from the JSON.
/// </summary>
public class TimeStampResponse : ResponseBase
{
    /// <summary>
    /// string Now from Json
    /// </summary>
    public string Now;
}
