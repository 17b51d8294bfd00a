/*
 * Holds one newspaper's id, status and config, built either from saved values or from a config.
 * Both loaders end in updateValue, which replaces cacheData and derives collectKey from the type
 * and id. toDictionary writes id and status back into that cache.
 */
using System.Collections.Generic;
using Google.Protobuf.Collections;

/// <summary>
/// 报纸数据
/// </summary>
public class NewspaperData
{
    /// <summary>
    /// 报纸配置
    /// </summary>
    public NewspaperConfig config { get; private set; }

    /// <summary>
    /// 报纸id
    /// </summary>
    public int id;

    /// <summary>
    /// 报纸状态
    /// </summary>
    public int status;

    /// <summary>
    /// 报纸类型
    /// </summary>
    public NewspaperType type;

    /// <summary>
    /// 收集key
    /// </summary>
    public string collectKey;

    /// <summary>
    /// 缓存数据
    /// </summary>
    public Dictionary<string, object> cacheData { get; private set; }
    
    /// <summary>
    /// 根据缓存数据加载
    /// </summary>
    public void reloadDataByData(Dictionary<string, object> parameters, RepeatedField<NewspaperConfig> repeated, NewspaperType type)
    {
        this.id = parameters.intValue("id");
        this.status = parameters.intValue("status");
        // Ids are 1-based here: a saved id of 3 selects repeated[2]. An id of 0, or one above the
        // list count, falls outside the list.
        this.config = repeated[this.id - 1];
        this.type = type;
        this.updateValue();
    }
    
    /// <summary>
    /// 根据缓存数据加载
    /// </summary>
    public void reloadDataByConfig(NewspaperConfig config, NewspaperType type)
    {
        this.config = config;
        this.id = this.config.Id;
        // An entry built from a config starts as Lock.
        this.status = NewspaperStatus.Lock;
        this.type = type;
        this.updateValue();
    }

    /// <summary>
    /// 更新值
    /// </summary>
    private void updateValue()
    {
        this.cacheData = new Dictionary<string, object>();
        // Example: type Level with id 4 gives "newspaper4"; any other type with id 4 gives
        // "newspaperFood4".
        this.collectKey = (this.type == NewspaperType.Level ? "newspaper" : "newspaperFood") + this.id;
    }
    
    /// <summary>
    /// 转换dictionary
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, object> toDictionary()
    {
        // Writes into and returns the same cacheData instance on every call until the next reload
        // replaces it.
        this.cacheData["id"] = this.id;
        this.cacheData["status"] = this.status;
        return this.cacheData;
    }
}
