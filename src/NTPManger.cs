/*
 * A singleton clock that keeps the offset between device UTC and a Unix time supplied by the
 * server, and posts a notification when the UTC+8 day rolls over. Setting ServerTime records the
 * offset and switches on a once-a-second FairyGUI timer through hasRegisterTimer. Every time
 * getter derives from NowTime, which is UtcNow plus that offset. ServerNowTime adds a further
 * 28800 seconds to get server wall-clock time, and its next midnight becomes the stamp the timer
 * compares against.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using GameLib.NotificationCenter;


public class NTPManger
{
    /// <summary>
    /// 28800 = 8 × 3600 seconds.
    /// </summary>
    public static int ServerTimeOffset = 28800; //服务器时区偏移 UTC+ 8
    public const int DayTicks = 86400;
    public const int ServerTimeZone = 8;
    public static DateTime UnixDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// The epoch moved forward 8 hours, passed as the base when ZeroTimeStamp converts the
    /// server-zone midnight.
    /// </summary>
    public static DateTime ServerDateTime = UnixDateTime.AddSeconds(28800);

    private double _networkOffset = 0; //客户端与网络时间的偏移
    private double _serverTime = 0;

    private int _zeroTimeStamp;
    private NTPMangerStep _step;
    public double ServerTime
    {
        set
        {
            _serverTime = value;
            // Offset = server seconds minus device Unix seconds. E.g. server 1000 and device 990
            // give 10, and NowTime then adds 10 s to UtcNow.
            _networkOffset = _serverTime - (DateTime.UtcNow - UnixDateTime).TotalSeconds;
            // Only the first set starts the timer; later sets just refresh the offset because the
            // setter ignores an unchanged value.
            hasRegisterTimer = true;
        }
        get { return _serverTime; }
    }

    public DateTime NowTime
    {
        get
        {
            DateTime now = DateTime.UtcNow.AddSeconds(_networkOffset);

            return now;
        }
    }

    public DateTime ServerNowTime
    {
        get
        {
            DateTime now = DateTime.UtcNow.AddSeconds(_networkOffset + 28800);

            return now;
        }
    }

    public int ZeroTimeStamp
    {
        get
        {
                // Date strips the time of day from server wall-clock time, so this is the coming
                // midnight in UTC+8.
                DateTime nextDay = ServerNowTime.Date.AddDays(1);
                int zeroTimeStamp = DataTimeConvert.greenwichTimestampInt(nextDay, ServerDateTime);

                return zeroTimeStamp;
        }
    }

    //每次获取的时间会自动同步
    public int time { 
        get
        {
            // time, floatTime and doubleTime all refresh _time as a side effect of being read.
            _time = (int)millisecondTime;
            return _time; 
        }
    }

    public float floatTime
    {
        get
        {
            double doubleTime = millisecondTime;
            _time = (int)doubleTime;
            return (float)doubleTime; 
        }
    }

    public double doubleTime
    {
        get
        {
            double doubleTime = millisecondTime;
            _time = (int)doubleTime;
            return doubleTime; 
        }
    }

    public double millisecondTime
    {
        get
        {
            return DataTimeConvert.greenwichTimestamp(NowTime);
        }
    }

    private int _time;
    /// <summary>
    /// Slack added to the midnight stamp before the rollover fires.
    /// </summary>
    private const int _zeroTimeSensitivity = 2;
    private bool _hasRegisterTimer = false;
    private static readonly NTPManger _instance = new NTPManger();
    private NTPManger()
    {

    }

    ~NTPManger()
    {
        FairyGUI.Timers.inst.Remove(CheckZeroTime);
    }

    protected bool hasRegisterTimer
    {
        get { return _hasRegisterTimer; }
        set
        {
            // Unchanged values return early, so the timer is never added twice.
            if (_hasRegisterTimer == value)
            {
                return;
            }
            _hasRegisterTimer = value;
            if (_hasRegisterTimer)
            {
                _zeroTimeStamp = ZeroTimeStamp;
                FairyGUI.Timers.inst.Add(1, 0, CheckZeroTime);
                
            }
            else
            {
                FairyGUI.Timers.inst.Remove(CheckZeroTime);
            }
        }
    }

    void CheckZeroTime(object param)
    {
        // Fires only when time exceeds the stamp + 2. E.g. stamp 1000 posts at time 1003 or later.
        if(_zeroTimeStamp + _zeroTimeSensitivity >= time)
        {
            return;
        }
        NotificationCenter.Default.Post(NTPNotification.PassZeroTime, null, null, false);
        ResetZeroTime();
    }

    void ResetZeroTime()
    {
        // Switching off then on removes and re-adds the timer and recomputes _zeroTimeStamp for
        // the next midnight. Setting true alone would be a no-op.
        hasRegisterTimer = false;
        hasRegisterTimer = true;
    }

    void SetStep(NTPMangerStep step)
    {
        _step = step;
        switch (_step)
        {
            case NTPMangerStep.StepNone:
                break;
            case NTPMangerStep.StepCheckTime:
                break;
        }
    }

    string GetOpenDeviceTime()
    {
        string str = "0";
        str = "0";
        return str;
    }

    public void CheckTime()
    {
        SetStep(NTPMangerStep.StepCheckTime);
    }

    public static NTPManger Instance { get { return _instance; } }
}
