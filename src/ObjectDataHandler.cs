/*
 * Loads object definitions from the protobuf file object.bytes and answers lookups by key or by
 * type plus fid. It also invalidates cached configs and decides whether a cost can be paid. A cost
 * is a list of ObjectKeyCount items. Only items of type resource can have a shortfall, taken from
 * ResourceDataHandler; every other type counts as zero lack. CheckEnough turns a shortfall into
 * GOLD_NOT_ENOUGH or OBJECT_NOT_ENOUGH, and the cost-id overloads get their items from
 * CostDataHandler. OnLoadConfig must run before any lookup, since ConfigRoot and the key map are
 * filled there.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class ObjectDataHandler : ConfigHandler<ObjectDataHandler> {

    // Object 類型
    // 小貨幣
    public const string ObjectTypeMoney = "money";
    // 大貨幣
    public const string ObjectTypeResource = "resource";
    // 食材
    public const string ObjectTypeFood = "food";
    // 系統 1 (商店折扣)
    public const string ObjectTypeSystem = "system";
    // 廚師
    public const string ObjectTypeChef = "chef";
    // 大胃王
    public const string ObjectTypeGourmet = "gourmet";
    // 時間道具
    public const string ObjectTypeTimeProp = "timeProp";
    // 倍速道具
    public const string ObjectTypeMultipleSpeed = "multipleSpeed";
    // 收益倍數道具
    public const string ObjectTypeMultipleGold = "multipleGold";

    /// <summary>
    /// Keyed by ObjectConfig.Key for direct lookup. The type-and-fid lookup scans ConfigRoot
    /// instead.
    /// </summary>
    private Dictionary<string, ObjectConfig> _objectMap;

    public ObjectConfigRoot ConfigRoot { get; private set; }

    protected override void OnInit() {
        isProtobuf = true;
        _configRelativeURL = "object.bytes";
        _objectMap = new Dictionary<string, ObjectConfig>();
    }

    protected override void OnLoadConfig(TextAsset textAsset) {
        base.OnLoadConfig(textAsset);

        ConfigRoot = ObjectConfigRoot.Parser.ParseFrom(textAsset.bytes);

        // The map is cleared before refilling so a reload starts fresh. Dictionary.Add throws if
        // two configs share a key.
        _objectMap.Clear();
        foreach (var objectConfig in ConfigRoot.Config) {
            _objectMap.Add(objectConfig.Key, objectConfig);
        }
    }

    /// <summary>
    /// 清除這個Type的快取
    /// </summary>
    public void CleanCacheData() {
        foreach (var item in ConfigRoot.Config) {
            item.CleanCache();
        }
    }

    /// <summary>
    /// 得到所有道具
    /// </summary>
    public Google.Protobuf.Collections.RepeatedField<ObjectConfig> GetObjectConfigs() {
        return ConfigRoot.Config;
    }

    /// <summary>
    /// 使道具快取失效
    /// </summary>
    /// <param name="key"></param>
    public void CleanDataByKey(string key) {
        var objectConfig = GetObjectConfig(key);
        objectConfig.CleanCache();
    }

    /// <summary>
    /// 使道具類型快取失效
    /// </summary>
    /// <param name="type"></param>
    public void CleanDataByType(string type) {
        foreach (var objectConfig in ConfigRoot.Config) {
            if (objectConfig.Type == type) {
                objectConfig.CleanCache();
            }
        }
    }

    public string GetObjectKey(string type, int fid) {
        var objectConfig = GetObjectConfig(type, fid);
        return objectConfig.Key;
    }

    /// <summary>
    /// 已Key取得Object的設定
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public ObjectConfig GetObjectConfig(string key) {
        // An empty key is logged, but the lookup still runs.
        if (string.IsNullOrEmpty(key)) {
            Debug.LogError("GetObjectConfig is null ");
        }

        ObjectConfig output;
        if (_objectMap.TryGetValue(key, out output)) {
            return output;
        }

        // A missing key is logged and returns null.
        Debug.LogError("Can't GetObjectConfig key " + key);
        return null;
    }

    /// <summary>
    /// 已類型和fid取得Object的設定
    /// </summary>
    /// <param name="type"></param>
    /// <param name="fid"></param>
    /// <returns></returns>
    public ObjectConfig GetObjectConfig(string type, int fid) {
        // A linear scan returns the first config matching both type and fid, or null if none
        // matches.
        foreach (var objectConfig in ConfigRoot.Config) {

            if (objectConfig.Type == type && objectConfig.Fid == fid) {
                return objectConfig;
            }
        }
        return null;
    }

    /// <summary>
    /// 判斷是否足夠
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public ServerErrorCode CheckEnough(ObjectKeyCount item) {
        // A null item counts as affordable.
        if (item.isNull()) {
            return ServerErrorCode.NO_ERROR;
        }

        var code = ServerErrorCode.NO_ERROR;
        var objectConfig = GetObjectConfig(item.Key);
        var lackCount = GetLackCount(item);
        // Any resource shortfall gives GOLD_NOT_ENOUGH regardless of fid. A shortfall in any other
        // type would give OBJECT_NOT_ENOUGH, though GetLackCount reports shortfalls only for
        // resources.
        if (lackCount > 0d) {
            if (objectConfig.Type == ObjectTypeResource) {
                code = ServerErrorCode.GOLD_NOT_ENOUGH;
            }
            if (code == ServerErrorCode.NO_ERROR) {
                code = ServerErrorCode.OBJECT_NOT_ENOUGH;
            }
        }

        return code;
    }

    /// <summary>
    /// 取得差額
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public double GetLackCount(ObjectKeyCount item) {
        var objectConfig = GetObjectConfig(item.Key);
        var ojectType = objectConfig.Type;
        var fid = objectConfig.Fid;
        var lackCount = 0d;
        // Only resources are checked. A resource returns ResourceDataHandler's GetLackCount for
        // its fid and Count, while a food item asking for 10 returns 0.
        if (ojectType == ObjectTypeResource) {
            lackCount = ResourceDataHandler.Instance.GetLackCount(fid, item.Count);
        }
        return lackCount;
    }

    /// <summary>
    /// 判斷是否足夠
    /// </summary>
    /// <param name="costId"></param>
    /// <returns></returns>
    /// <returns></returns>
    public ServerErrorCode CheckEnough(int costId) {
        return CheckEnough(CostDataHandler.Instance.GetCostList(costId));
    }

    /// <summary>
    /// 判斷是否足夠
    /// </summary>
    /// <param name="objects"></param>
    /// <returns></returns>
    public ServerErrorCode CheckEnough(List<ObjectKeyCount> objects) {
        if (objects.isNull()) {
            return ServerErrorCode.NO_ERROR;
        }

        var isEnough = true;
        var code = ServerErrorCode.NO_ERROR;
        // Items are checked in order, and the loop stops at the first shortfall. Items with empty
        // keys are skipped.
        foreach (var item in objects) {
            if (string.IsNullOrEmpty(item.Key)) { //过滤不存在的成本
                continue;
            }
            var lackCount = GetLackCount(item);
            if (lackCount > 0d) {
                isEnough = false;
                var objectConfig = GetObjectConfig(item.Key);
                // In this overload, GOLD_NOT_ENOUGH requires a resource with Fid 1. Any other
                // shortfall, including one in another resource, gives OBJECT_NOT_ENOUGH.
                if (objectConfig.Type == ObjectTypeResource && objectConfig.Fid == 1) {
                    code = ServerErrorCode.GOLD_NOT_ENOUGH;
                }
                break;
            }
        }
        if (!isEnough && code == ServerErrorCode.NO_ERROR) {
            code = ServerErrorCode.OBJECT_NOT_ENOUGH;
        }
        return code;
    }

    /// <summary>
    /// 取得差額
    /// </summary>
    /// <param name="costId"></param>
    /// <returns></returns>
    public double GetFirstLackCount(int costId) {
        // Only the first cost entry for the id is used.
        return GetLackCount(CostDataHandler.Instance.GetFirstCost(costId));
    }

    /// <summary>
    /// 取得差額
    /// </summary>
    /// <param name="costId"></param>
    /// <returns></returns>
    public List<ObjectKeyCount> GetLackCountList(int costId, bool ignoreZeroCount = false) {
        var output = GetLackCountList(CostDataHandler.Instance.GetCostList(costId), ignoreZeroCount);
        if (output.isNull()) {
            Debug.LogError("Cannot find lack count from this cost ID : " + costId);
        }
        return output;
    }

    /// <summary>
    /// 取得差額
    /// </summary>
    /// <param name="objects"></param>
    /// <returns></returns>
    public List<ObjectKeyCount> GetLackCountList(List<ObjectKeyCount> objects, bool ignoreZeroCount = false) {
        // Every non-empty key gets one entry with its lack. An affordable item therefore appears
        // with 0 unless ignoreZeroCount drops it.
        var lackObjects = new List<ObjectKeyCount>();
        foreach (var item in objects) {
            if (string.IsNullOrEmpty(item.Key)) { //过滤不存在的成本
                continue;
            }
            var lackCount = GetLackCount(item);
            if (ignoreZeroCount && lackCount == 0d) {
                continue;
            }
            lackObjects.Add(new ObjectKeyCount(item.Key, lackCount));
        }

        return lackObjects;
    }

    public List<ObjectKeyCount> MergeObjectList(List<ObjectKeyCount> objects1, List<ObjectKeyCount> objects2) {
        // If either list is null, the other list itself is returned rather than a new list.
        if (objects1 == null) {
            return objects2;
        }
        if (objects2 == null) {
            return objects1;
        }
        List<ObjectKeyCount> result = new List<ObjectKeyCount>();
        // Each objects2 entry is kept, with the counts of all same-key objects1 entries added.
        // Then objects1 entries whose key is absent from objects2 are appended. For example,
        // objects1 [A:2, B:1] and objects2 [A:3, C:4] give [A:5, C:4, B:1]. Duplicate keys in
        // objects2 stay separate, each gaining the full objects1 total.
        foreach (var item in objects2) {
            var key = item.Key;
            var count = item.Count;
            foreach (var item2 in objects1) {
                if (key.Equals(item2.Key)) {
                    count += item2.Count;
                }
            }
            var newObject = new ObjectKeyCount(key, count);
            result.Add(newObject);
        }

        foreach (var item in objects1) {
            var key = item.Key;
            var count = item.Count;

            var foundKey = false;
            foreach (var item2 in objects2) {
                if (key.Equals(item2.Key)) {
                    foundKey = true;
                    break;
                }
            }
            if (!foundKey) {
                var newObject = new ObjectKeyCount(key, count);
                result.Add(newObject);
            }
        }

        return result;
    }

    /// <summary>
    /// 将一個 Resource 相乘
    /// </summary>
    /// <param name="objectKeyCount"></param>
    /// <param name="multiply"></param>
    /// <returns></returns>
    public ObjectKeyCount MultiplyObjectConfig(ObjectKeyCount objectKeyCount, long multiply) {
        // A new item is returned and the input is left unchanged.
        return new ObjectKeyCount(objectKeyCount.Key, objectKeyCount.Count * multiply);
    }
}
