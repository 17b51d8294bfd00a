/*
 * Plain data for plates: a per-level count row, and a plate's id, status and food instance id.
 * PlateData reads its fields from a dictionary in ReloadData and writes them back into one reused
 * dictionary in toDictionary.
 */
using FairyGUI;
using System.Collections.Generic;

public class PlateCountConfig
{
    public PlateCountConfig() { }

    public int level;
    public int count;
    public int prevCountDiff;
}

public class PlateData : IReloadData
{
    public PlateData() { this.cacheData = new Dictionary<string, object>(); }

    public PlateData(int id, int status, int foodInstanceId)
    {
        this.id = id;
        this.status = status;
        this.foodInstanceId = foodInstanceId;
        this.cacheData = new Dictionary<string, object>();
    }

    public int id { get; private set; }
    public int status;
    public int foodInstanceId;

    /// <summary>
    /// cacheData and Data are different dictionaries: ReloadData replaces only Data, and cacheData
    /// is filled only when toDictionary runs.
    /// </summary>
    public Dictionary<string, object> cacheData { get; private set; }

    /// <summary>
    /// Overwrites the three keys in place and returns the same instance each time, so a caller that
    /// keeps it sees the values from later calls.
    /// </summary>
    public Dictionary<string, object> toDictionary()
    {
        cacheData["id"] = id;
        cacheData["status"] = status;
        cacheData["foodInstanceId"] = foodInstanceId;

        return cacheData;
    }

    public Dictionary<string, object> Data { get; private set; }

    public void ReloadData(Dictionary<string, object> data)
    {
        Data = data;
        id = DictionaryConvert.intValue(data, "id");
        status = DictionaryConvert.intValue(data, "status");
        foodInstanceId = DictionaryConvert.intValue(data, "foodInstanceId");
    }
}
