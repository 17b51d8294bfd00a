/*
 * Loads the newspaper configuration from protobuf bytes and builds a NewspaperData per entry for
 * two kinds, level and food. Each kind is kept in its own id-keyed dictionary. Saved entries come
 * first, config entries without a save get defaults, and the merged list is written back into the
 * user data. Food entries are also indexed by FoodId. Status moves only from 1 to 2 to 3.
 */
using System.Collections.Generic;
using Google.Protobuf;

public sealed class NewspaperDataHandler : DataHandler<NewspaperDataHandler> {
    private Dictionary<NewspaperType, Dictionary<int, NewspaperData>> _newspaperDatas;
    /// <summary>
    /// Keyed by config FoodId; if two food entries share a FoodId, the later one in iteration order
    /// wins.
    /// </summary>
    private Dictionary<int, NewspaperData> _foodCacheDatas;
    public NewspaperConfigRoot configRoot { get; private set; }
    public NewspaperData[] newspaperLevelDatas { get; private set; }
    public NewspaperData[] newspaperFoodDatas { get; private set; }

    protected override void OnInit() {
        _configRelativeURL = "newspaper.bytes";
        _tableName = "newspaper";
        isProtobuf = true;
        _newspaperDatas = new Dictionary<NewspaperType, Dictionary<int, NewspaperData>>();
        _foodCacheDatas = new Dictionary<int, NewspaperData>();
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset) {
        base.OnLoadConfig(textAsset);
        configRoot = NewspaperConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }
    protected override void OnLoadUserData() {
        base.OnLoadUserData();

        // loadUserData always assigns _newspaperDatas[type], so the two indexers below find their
        // keys.
        loadUserData("list", configRoot.LevelConfig, NewspaperType.Level);
        loadUserData("foodList", configRoot.FoodConfig, NewspaperType.Food);

        // The arrays are taken once per user-data load from the per-type dictionaries.
        newspaperLevelDatas = _newspaperDatas[NewspaperType.Level].getValues();
        newspaperFoodDatas = _newspaperDatas[NewspaperType.Food].getValues();

        foreach (var pair in _newspaperDatas[NewspaperType.Food]) {
            _foodCacheDatas[pair.Value.config.FoodId] = pair.Value;
        }
    }

    public override void CleanCacheData() {
    }

    public override void SaveCacheData() {
        foreach (var pair in _newspaperDatas) {
            foreach (var pairData in pair.Value) {
                // Each record's toDictionary is called before the base save; the returned
                // dictionaries are not collected here.
                pairData.Value.toDictionary();
            }
        }

        base.SaveCacheData();
    }

    public void cacheUserData(Dictionary<int, NewspaperData> newspaperDatas, string key) {
        var list = new List<object>();
        foreach (var pair in newspaperDatas) {
            list.Add(pair.Value.toDictionary());
        }
        // Replaces the whole list stored under key.
        _userData[key] = list;
    }

    void loadUserData(string key, Google.Protobuf.Collections.RepeatedField<NewspaperConfig> repeated, NewspaperType type) {
        var newspaperDatas = new Dictionary<int, NewspaperData>();
        _newspaperDatas[type] = newspaperDatas;

        // Saved entries are loaded first; if the save lists an id twice, the later entry wins.
        var list = _userData.listValue(key, null);
        if (list != null) {
            foreach (var item in list) {
                var newspaperData = new NewspaperData();
                newspaperData.reloadDataByData(item.toDictionary(), repeated, type);
                newspaperDatas[newspaperData.id] = newspaperData;
            }
        }

        // Saved entries take precedence, and config entries without a saved entry start from
        // config; for example, a save holding ids 1 and 2 against config ids 1 to 4 creates 3 and
        // 4 here.
        foreach (var config in repeated) {
            NewspaperData data = null;
            if (newspaperDatas.TryGetValue(config.Id, out data))
                continue;

            data = new NewspaperData();
            data.reloadDataByConfig(config, type);
            newspaperDatas[data.id] = data;
        }

        // Written back so the user data also holds the defaults that were just created.
        cacheUserData(newspaperDatas, key);
    }

    public NewspaperData getNextData(NewspaperData data, NewspaperData defaultValue = null) {
        // The next entry is the same kind with id + 1; for example, food 7 leads to food 8, or to
        // defaultValue if 8 is absent.
        var nextId = data.id + 1;
        if (data.type == NewspaperType.Level) {
            var nextData = getLevelDatas(nextId);
            return nextData == null ? defaultValue : nextData;
        }
        if (data.type == NewspaperType.Food) {
            var nextData = getFoodDatas(nextId);
            return nextData == null ? defaultValue : nextData;
        }
        return defaultValue;
    }

    public NewspaperData getLevelDatas(int id) {
        return _newspaperDatas[NewspaperType.Level].objectValue(id, null);
    }
    public NewspaperData getFoodDatas(int id) {
        return _newspaperDatas[NewspaperType.Food].objectValue(id, null);
    }
    public NewspaperData getFoodDatasByFoodId(int foodId) {
        return _foodCacheDatas.objectValue(foodId, null);
    }
    
    public bool unlockNewspaper(NewspaperData newspaperData) {
        // Only status 1 can move to 2; any other status returns false and leaves the record
        // unchanged.
        if (newspaperData.status != 1) {
            return false;
        }
        newspaperData.status = 2;

        return true;
    }

    public bool closeNewspaper(NewspaperData newspaperData) {
        // Only status 2 can move to 3.
        if (newspaperData.status != 2) {
            return false;
        }
        newspaperData.status = 3;

        return true;
    }
}
