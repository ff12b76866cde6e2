using System.Globalization;

public static class StringExtensions
{
    /// <summary>
    /// Capitalises the first letter of each word and lowers the rest, e.g. "THE best" gives
    /// "The Best".
    /// </summary>
    public static string ToTitleCase(this string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }
        TextInfo textInfo = CultureInfo.InvariantCulture.TextInfo;
        return textInfo.ToTitleCase(value.ToLowerInvariant());
    }
}
