/*
 * Live state for one resource: its count, the time it becomes full, and its config. ReloadData
 * merges incoming entries into a persistent _data dictionary, re-derives Id, Count and FullTime
 * from the merged result, and then fetches the config by Id. ReloadCount changes the count in both
 * places. Config-backed members such as Limit and Url need a prior ReloadData.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceData : IObjectCount, IReloadData, IObject
{
    public int Id { get; private set; }

    public double Count { get; private set; }

    public int FullTime { get; private set; }

    public ResourceConfig Config { get; private set; }

    /// <summary>
    /// The lower-case count, ShowCount and Count all return the same stored value.
    /// </summary>
    public double count { get => ShowCount; }

    public const int TotalResourceGold = 0;
    public const int ResourceGold = 1;
    public const int ResourceGem = 2;
    public const int Event1ResourceGold = 3;
    public const int Event2ResourceGold = 4;
    public const int Event3ResourceGold = 5;
    public const int Event4ResourceGold = 6;

    private Dictionary<string, object> _data = new Dictionary<string, object>();
    public Dictionary<string, object> Data { get => _data; }

    public long Limit { get => Config.Limit; }

    /// <summary>
    /// Clamped at 0: with FullTime 1000, a time of 900 gives 100 and a time of 1200 gives 0.
    /// </summary>
    public int RemainingTime { get => Mathf.Max(0, FullTime - NTPManger.Instance.time); }

    public double ShowCount { get => Count; }

    public string Url { get => Config.FullUrl; }

    public ObjectConfig GetObjectData { get => Config.ObjectConfig; }

    public void ReloadData(Dictionary<string, object> data) {

        if(DictionaryConvert.isEmpty(data))
        {
            return;
        }

        // Merging rather than replacing means a partial update, such as one carrying only count,
        // keeps the earlier id and fullTime.
        DictionaryConvert.addEntriesFromDictionary(_data, data);

        Id = DictionaryConvert.intValue(_data, "id");
        Count = DictionaryConvert.doubleValue(_data, "count");
        FullTime = DictionaryConvert.intValue(_data, "fullTime");

        Config = DataHandler<ResourceDataHandler>.Instance.GetCacheConfig(Id);
    }

    public void ReloadCount(double count)
    {
        Count = count;
        // Writing _data as well keeps Data consistent with Count.
        _data["count"] = count;
    }

    public bool CheckEnough(double cost)
    {
        return GetLackCount(cost) <= 0;
    }
    public double GetLackCount(double cost)
    {
        // A cost of 50 with 30 held gives 20; a cost of 20 gives 0, so CheckEnough returns true.
        return Mathd.Max(0, cost - ShowCount);
    }
}
