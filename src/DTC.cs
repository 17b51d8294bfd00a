/*
 * Holds the Unix epoch in UTC, the zero point for every timestamp here.
 */
using System;

public static class DTC
{
    public static readonly DateTime UnixDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
}
