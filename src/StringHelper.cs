using System.Globalization;

/// <summary>
/// Number formatting for coin labels.
/// </summary>
public static class StringHelper
{
    /// <summary>
    /// Thousands separated with commas, for example 1250000 gives "1,250,000".
    /// </summary>
    public static string GetFormattedNumber(long number)
    {
        return number.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Short form with K, M or B and at most two decimals, for example 1250000 gives "1.25M" and
    /// 950 gives "950".
    /// </summary>
    public static string GetKMBString(long number)
    {
        double abs = System.Math.Abs((double)number);
        if (abs >= 1000000000d)
            return (number / 1000000000d).ToString("0.##", CultureInfo.InvariantCulture) + "B";
        if (abs >= 1000000d)
            return (number / 1000000d).ToString("0.##", CultureInfo.InvariantCulture) + "M";
        if (abs >= 1000d)
            return (number / 1000d).ToString("0.##", CultureInfo.InvariantCulture) + "K";
        return number.ToString(CultureInfo.InvariantCulture);
    }
}
