/*
 * Formats a count of seconds either as a clock, mm:ss or hh:mm:ss, or as localized unit parts such
 * as "1d 2h". Three shared instances cover the common styles. The unit names are looked up on
 * first use and cached in a static array shared by all instances.
 */
using System;
using System.Collections.Generic;

public class DateTimeFormatter
{
    public static readonly DateTimeFormatter Default = new DateTimeFormatter(DateTimeFormatType.Normal, DateTimeFormatMaxUnit.Auto);
    public static readonly DateTimeFormatter ClockHour = new DateTimeFormatter(DateTimeFormatType.Clock, DateTimeFormatMaxUnit.Hour);
    public static readonly DateTimeFormatter ClockMinute = new DateTimeFormatter(DateTimeFormatType.Clock, DateTimeFormatMaxUnit.Minute);

    private static readonly string[] UnitKeys = { "d", "h", "m", "s" };
    private static string[] _units;

    private readonly DateTimeFormatType _type;
    private readonly DateTimeFormatMaxUnit _maxUnit;

    public DateTimeFormatter(DateTimeFormatType type, DateTimeFormatMaxUnit maxUnit)
    {
        _type = type;
        _maxUnit = maxUnit;
    }

    public static void ChangeLanguage()
    {
        // Must be called again after a language change, or the old unit names stay in use.
        _units = Array.ConvertAll(UnitKeys, key => Common.LocalizedStringForKey(key));
    }

    public string GetFormatString(int seconds)
    {
        // Negative counts print as zero.
        seconds = Math.Max(seconds, 0);
        if (_type == DateTimeFormatType.Clock)
        {
            if (_maxUnit == DateTimeFormatMaxUnit.Minute)
            {
                // Minutes are not wrapped at 60: 3725 s gives "62:05".
                return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
            }
            // Hours are not wrapped at 24: 90000 s gives "25:00:00".
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }
        if (_units == null)
        {
            ChangeLanguage();
        }
        int[] values = { seconds / 86400, seconds / 3600 % 24, seconds / 60 % 60, seconds % 60 };
        var parts = new List<string>();
        for (int i = 0; i < values.Length; i++)
        {
            // Zero units are skipped, so 3605 s gives the hour part and the seconds part with no
            // minutes between them.
            if (values[i] > 0)
            {
                parts.Add(values[i] + _units[i]);
            }
        }
        // Zero seconds prints "0" followed by the localized seconds unit.
        return parts.Count == 0 ? "0" + _units[3] : string.Join(" ", parts);
    }
}
