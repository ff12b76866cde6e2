/// <summary>
/// The kind of ad asked for.
/// </summary>
public enum AdvertsingType
{
    VIDEO_INTERSTITIAL,
    REWARDED_VIDEO
}
