/*
 * Turns DateTime values into whole or fractional seconds since the Unix epoch, gives ISO week
 * numbers, and finds the next Monday at midnight UTC; every timestamp first passes through toUtc.
 */
using System;
using System.Globalization;

public static class DataTimeConvert
{
    private static DateTime toUtc(DateTime dateTime)
    {
        // An Unspecified time is taken as already UTC, a Local time is converted, and a Utc one is
        // returned unchanged.
        return dateTime.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(dateTime, DateTimeKind.Utc) : dateTime.ToUniversalTime();
    }

    public static double greenwichTimestamp(this DateTime dateTime)
    {
        return (toUtc(dateTime) - DTC.UnixDateTime).TotalSeconds;
    }

    public static int greenwichTimestampInt(DateTime dateTime)
    {
        return greenwichTimestampInt(dateTime, DTC.UnixDateTime);
    }

    public static int greenwichTimestampInt(DateTime dateTime, DateTime reference)
    {
        // The cast truncates fractional seconds toward zero.
        return (int)(toUtc(dateTime) - toUtc(reference)).TotalSeconds;
    }

    public static int getIso8601WeekOfYear(DateTime dateTime)
    {
        return ISOWeek.GetWeekOfYear(dateTime);
    }

    public static int getWeekEndTime(DateTime dateTime)
    {
        DateTime day = toUtc(dateTime).Date;
        // Days until the next Monday: for Wednesday (3), (1 - 3 + 7) % 7 = 5; on a Monday the 0
        // becomes 7, so the result is always a later Monday.
        int days = ((int)DayOfWeek.Monday - (int)day.DayOfWeek + 7) % 7;
        return greenwichTimestampInt(day.AddDays(days == 0 ? 7 : days));
    }
}
