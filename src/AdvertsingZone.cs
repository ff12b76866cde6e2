/// <summary>
/// Where an ad is shown; each provider maps a zone to its own placement name.
/// </summary>
public enum AdvertsingZone
{
    INTERSTITIAL_ZONE,
    REWARD_ZONE
}
