/*
 * Derives the weekly leaderboard key and end time from network time in UTC, so clients in the same
 * ISO week share one board.
 */
using UnityEngine;
using System;


public class WeekRankController : RankController
{
    public override void updateRankValue()
    {
        DateTime curDateTime = NTPManger.Instance.NowTime.ToUniversalTime();
        int tempWeek = DataTimeConvert.getIso8601WeekOfYear(curDateTime);
        int isoYear = System.Globalization.ISOWeek.GetYear(curDateTime);

        // The key joins build type, ISO year and an unpadded week number, so week 7 ends in "7";
        // taking the ISO year keeps weeks that span a year boundary on one key.
        this.rankKey = string.Format("{0}{1}{2}", CommonConfig.IsProduction() ? "production" : "dev", isoYear, tempWeek);
        this.rankEndTime = DataTimeConvert.getWeekEndTime(curDateTime);

        this.rankRemainTime = Mathf.Max(this.rankEndTime - DataTimeConvert.greenwichTimestampInt(NTPManger.Instance.NowTime), 0);

        Debug.Log("WeekRankController, getRankKey, rankKey:" + rankKey + " + rankRemainTime:" + rankRemainTime);
    }
}
