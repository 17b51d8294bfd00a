/*
 * Keeps the runtime state of every event by merging saved per-event data with the protobuf event
 * config. It exposes two arrays sorted by config Order: eventDataList holds only entries flagged
 * as events, and allEventDataList holds all of them. Unlock, offline-timing and clear-data calls
 * change an EventData and then persist through SaveCacheData. The offline pair works together:
 * updateLastOfflineTime stamps the current NTP manager time, and updateOfflineDuration later adds
 * the elapsed time to the entry's running total.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using UnityEngine;

public class EventStatus
{
    /// <summary>
    /// 空状态。异常情况。必须不能出现该状态。
    /// </summary>
    public const int None = 0;
    /// <summary>
    /// 等级锁定。解锁条件：累计等级解锁等级。
    /// </summary>
    public const int Lock = 1;
    /// <summary>
    /// 解锁状态。未开启tips解锁时长扣除。解锁开启时长扣除。
    /// </summary>
    public const int Unlock = 2;
    /// <summary>
    /// 本地时间刷新状态。当状态锁定的时候，打开服务器时间刷新时间判断。
    /// </summary>
    public const int Refresh = 3;
    /// <summary>
    /// Aliases share the underlying values, so a check against Open matches Unlock, Ing and Doing
    /// match Refresh, and Recommend matches Lock.
    /// </summary>
    public const int Open = Unlock, Ing = Refresh, Doing = Refresh, Recommend = Lock;
}

public sealed class EventDataHandler : DataHandler<EventDataHandler>
{
    private Dictionary<int, EventData> _eventDatas;
    
    public EventConfigRoot configRoot { get; private set; }
    
    public EventData[] eventDataList { get; private set; }
    public EventData[] allEventDataList { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "event.bytes";
        _tableName = "event";
        isProtobuf = true;

        _eventDatas = new Dictionary<int, EventData>();
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        // configRoot must be set here before OnLoadUserData, which builds entries from it.
        configRoot = EventConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        // Saved entries are restored first, so for any id present in both, the saved state wins
        // over a fresh entry built from config.
        var cacheEventDatasList = DictionaryConvert.listValue(_userData, "list", null as List<object>);
        if (cacheEventDatasList != null)
        {
            foreach (var cacheEventData in cacheEventDatasList)
            {
                var eventData = new EventData();
                eventData.reloadData(ObjectConvert.toDictionary(cacheEventData), configRoot);
                _eventDatas[eventData.id] = eventData;
            }
        }

        foreach (var eventConfig in configRoot.Events)
        {
            EventData eventData = null;
            if (_eventDatas.TryGetValue(eventConfig.Id, out eventData))
            {
                continue;
            }

            eventData = new EventData();
            eventData.reloadDataByConfig(eventConfig);
            
            _eventDatas[eventData.id] = eventData;
        }
        
        var eventDatas = new List<EventData>();
        foreach (var keyValuePair in _eventDatas)
        {
            if (keyValuePair.Value.isEvent)
            {
                eventDatas.Add(keyValuePair.Value);
            }
        }
        // List.Sort is not stable, so entries with equal Order may come out in any relative order.
        eventDatas.Sort((x, y) =>
        {
            return x.config.Order.CompareTo(y.config.Order);
        });
        eventDataList = eventDatas.ToArray();

        var allEventDatas = DictionaryConvert.getValuesList(_eventDatas);
        allEventDatas.Sort((x, y) =>
        {
            return x.config.Order.CompareTo(y.config.Order);
        });
        allEventDataList = allEventDatas.ToArray();
        
        // Writes the merged list back, so config events that are new to this save are stored too.
        cacheUserData();
    }

    public override void CleanCacheData()
    {
        
    }

    public override void SaveCacheData()
    {
        foreach (var keyValuePair in _eventDatas)
        {
            keyValuePair.Value.toDictionary();
        }
        
        base.SaveCacheData();
    }
    
    // 更新缓存
    public void cacheUserData()
    {
        // Rebuilds the saved list from scratch on each call, with one dictionary per entry in
        // _eventDatas.
        var cacheEventDatasList = new List<object>();
        foreach (var keyValuePair in _eventDatas)
        {
            cacheEventDatasList.Add(keyValuePair.Value.toDictionary());
        }
        _userData["list"] = cacheEventDatasList;
    }

    /// <summary>
    /// 解锁活动（通用）
    /// </summary>
    public bool unlockEventById(int id)
    {
        // An unknown id throws KeyNotFoundException from the dictionary indexer.
        return unlockEvent(_eventDatas[id]);
    }

    public bool unlockEvent(EventData eventData)
    {
        // 计划开启但是次日未开启
        if (eventData.isComingSoon)
        {
            return false;
        }

        // Only a locked entry that isn't coming soon is unlocked; any other status leaves it
        // untouched and returns false.
        if (eventData.status != EventStatus.Lock)
        {
            return false;
        }
        eventData.eventUnlock(0);
        return true;
    }
    
    /// <summary>
    /// 获取活动数据
    /// </summary>
    public EventData getEventData(string key)
    {
        // Linear scan by config key that returns the first match in dictionary order, or null when
        // none matches.
        foreach (var keyValuePair in _eventDatas)
        {
            if (keyValuePair.Value.config.Key == key)
            {
                return keyValuePair.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// 清除提示标记
    /// </summary>
    public void cleanUIData()
    {
        foreach (var keyValuePair in _eventDatas)
        {
            var eventData = keyValuePair.Value;
            eventData.uiData = null;
        }
    }

    /// <summary>
    /// 更新分段时长
    /// </summary>
    public void updateOfflineDuration(EventData ed)
    {
        // 返回的状态列表为空。
        if (allEventDataList == null)
        {
            return;
        }

        // The loop acts only on ed, and only if ed is in allEventDataList and has been entered at
        // least once; SaveCacheData runs even when nothing matched.
        int currentTime = NTPManger.Instance.time;
        foreach (var eventData in allEventDataList)
        {
            // 只存储当前的分段活动的offline结束时间
            if (eventData != ed)
            {
                continue;
            }
            if (eventData.enterCount == 0)
            {
                continue;
            }

            // Non-event entries, and events that are unlocked with a positive limitTargetTime,
            // accumulate offline time; any other entry has both timing fields zeroed. Example: a
            // lastOfflineTime of 1000 and a current time of 1060 add 60 to offlineDuration, while
            // a stamp of 0 adds nothing.
            if (!eventData.isEvent || (eventData.isEvent && eventData.status == EventStatus.Unlock && eventData.limitTargetTime > 0))
            {
                var lastOfflineTime = eventData.lastOfflineTime;
                if (lastOfflineTime == 0)
                {
                    lastOfflineTime = currentTime;
                }
                // 记录分段时长
                eventData.offlineDuration += currentTime - lastOfflineTime;
                // Clearing the stamp stops the same interval from being added twice.
                eventData.lastOfflineTime = 0;
            }
            else
            {
                eventData.offlineDuration = 0;
                eventData.lastOfflineTime = 0;
            }
            
            Debug.Log(String.Format("EventDataHandler.updateOfflineDuration:event.{0}, offlineDuration.{1}, lastOfflineTime.{2}", eventData.config.Key, eventData.offlineDuration, eventData.lastOfflineTime));
        }
        SaveCacheData();
    }
    
    /// <summary>
    /// 更新最后一次离线时间。标记当前的活动的开始时间（分段计算需要使用）。
    /// </summary>
    public void updateLastOfflineTime(EventData ed)
    {
        // 返回的状态列表为空。
        if (allEventDataList == null)
        {
            return;
        }

        int currentTime = NTPManger.Instance.time;
        foreach (var eventData in allEventDataList)
        {
            // 只存储当前的分段活动的offline结束时间
            if (eventData != ed)
            {
                continue;
            }
            if (eventData.enterCount == 0)
            {
                continue;
            }
            
            // Uses the same condition as updateOfflineDuration, so only entries that will later
            // accumulate get a stamp.
            if (!eventData.isEvent || (eventData.isEvent && eventData.status == EventStatus.Unlock && eventData.limitTargetTime > 0))
            {
                // 标记最后一次离线时间。
                eventData.lastOfflineTime = currentTime;
            }
            else
            {
                eventData.lastOfflineTime = 0;
            }

            Debug.Log(String.Format("EventDataHandler.updateLastOfflineTime:event.{0}, offlineDuration.{1}, lastOfflineTime.{2}", eventData.config.Key, eventData.offlineDuration, eventData.lastOfflineTime));
        }
        SaveCacheData();
    }
    
    /// <summary>
    /// 设置活动数据清除状态
    /// </summary>
    public void updateEventClearData(EventData eventData, bool clearData)
    {
        // Clears the entry's data first, then records the flag, and saves both.
        eventData.eventClearData();
        eventData.needClearData = clearData;
        SaveCacheData();
    }
}
