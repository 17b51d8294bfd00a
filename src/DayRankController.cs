/*
 * Sets the leaderboard key, end time and remaining seconds for a daily board based on the current
 * UTC date.
 */
using UnityEngine;
using System;

public class DayRankController : RankController
{
    public DayRankController()
    {

    }

    public override void updateRankValue()
    {
        DateTime current = NTPManger.Instance.NowTime.ToUniversalTime();
        // The key is the environment prefix, then "Day", then the four-digit year and the
        // zero-padded two-digit month and day, so each UTC day maps to a new key.
        rankKey = string.Format("{0}Day{1}{2:D2}{3:D2}", CommonConfig.IsProduction() ? "production" : "dev", current.Year, current.Month, current.Day);
        // The end is the start of the current UTC day plus 86400 seconds.
        rankEndTime = DataTimeConvert.greenwichTimestampInt(new DateTime(current.Year, current.Month, current.Day)) + 60 * 60 * 24;
        // The remaining time is clamped at 0, so it never goes negative after the end passes.
        rankRemainTime = Mathf.Max(rankEndTime - DataTimeConvert.greenwichTimestampInt(NTPManger.Instance.NowTime), 0);

        Debug.Log("DayRankController,getRankKey, rankKey:" + rankKey + " + rankRemainTime:" + rankRemainTime);
    }
}
