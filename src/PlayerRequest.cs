/*
 * Plain data holder of player profile and account fields. DateOfBirth is nullable, so an unknown
 * birth date can stay null.
 */
using System;

public class PlayerRequest
{
    public string FacebookID;

    public string Email;

    public string Name;

    public string Gender;

    public string City;

    public string State;

    public string Country;

    public DateTime? DateOfBirth;

    public string SocialPlatformID;

    public string OS;

    public string Language;

    public string PlatformToken;
}
