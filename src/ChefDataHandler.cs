/*
 * Loads chef and chef-skill settings from chef.json, builds one ChefData per configured chef from
 * the saved "list" user data, and keeps the gold multiplier and turntable bonus that selected
 * chefs give. OnLoadConfig must run before OnLoadUserData, because saved data is resolved against
 * _chefConfigs and every config with no saved entry gets a fresh default. The merged dictionary is
 * written back into _userData and then split into a sorted array of non-Friend chefs and an array
 * of Friend chefs. Loading and selectChef recompute mutiplyGold and turntableAddition from the
 * chefs that are both unlocked and selected.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class ChefDataHandler : DataHandler<ChefDataHandler> {

    public const int SubscribeChefId = 9;

    private Dictionary<int, ChefSkillConfig> _chefSkillConfigs;
    private Dictionary<int, ChefConfig> _chefConfigs;
    private Dictionary<int, ChefData> _chefDatas;

    public int maxSelectCount { get; private set; }

    public Dictionary<int, ChefData> chefDatas { get { return _chefDatas; } }
    public ChefData[] chefDataList { get; private set; }
    public ChefData[] friendChefDataList { get; private set; }

    public float mutiplyGold { get; private set; }
    public int turntableAddition { get; private set; }

    protected override void OnInit() {
        _configRelativeURL = "chef.json";
        _tableName = "chef";

        _chefSkillConfigs = new Dictionary<int, ChefSkillConfig>();
        _chefConfigs = new Dictionary<int, ChefConfig>();
        _chefDatas = new Dictionary<int, ChefData>();
    }

    protected override void OnLoadConfig(TextAsset textAsset) {
        base.OnLoadConfig(textAsset);

        maxSelectCount = DictionaryConvert.intValue(_config, "maxSelectCount");

        // SkillConfig
        foreach (var item in DictionaryConvert.listValue(_config, "skill")) {
            // Skills are parsed before chefs because each ChefConfig looks up its skill in
            // _chefSkillConfigs. A repeated id overwrites the earlier entry in either map.
            var config = new ChefSkillConfig();
            config.reloadConfig(item.toDictionary());
            _chefSkillConfigs[config.id] = config;
        }
        // Config
        foreach (var item in DictionaryConvert.listValue(_config, "property")) {
            var config = new ChefConfig();
            config.reloadConfig(item.toDictionary(), _chefSkillConfigs);
            _chefConfigs[config.id] = config;
        }
    }

    protected override void OnLoadUserData() {
        base.OnLoadUserData();
        loadUserData("list", _chefDatas, _chefConfigs);

        var datas = DictionaryConvert.getValuesList(_chefDatas);
        var chefDatas = datas.FindAll(x => x.Config.type != ChefType.Friend); //不读取订阅厨师
        // Non-Friend chefs are ordered by type first and by id within a type. For example, two
        // chefs of the same type with ids 7 and 3 come out as 3, then 7.
        chefDatas.Sort((x, y) => {
            var output = x.Config.type.CompareTo(y.Config.type);
            if (output == 0) {
                output = x.id.CompareTo(y.id);
            }
            return output;
        });
        chefDataList = chefDatas.ToArray();
        // Friend chefs keep the order of the dictionary's values and are not sorted.
        friendChefDataList = datas.FindAll(x => x.Config.type == ChefType.Friend).ToArray();

        // Bonuses are recomputed after every load, since the saved selected and status flags
        // decide them.
        updateMutiplyGold();
        updateTurntableAddition();
    }

    /// <summary>
    /// Saved entries are read first and keyed by id. Then every config id with no saved entry gets
    /// a ChefData built from its config, so cds ends with at least one entry per config. A missing
    /// key in _userData skips only the first step.
    /// </summary>
    private void loadUserData(string key, Dictionary<int, ChefData> cds, Dictionary<int, ChefConfig> ccs) {
        var arr = DictionaryConvert.listValue(_userData, key);
        if (arr != null) {
            foreach (var item in arr) {
                var data = new ChefData();
                data.reloadDataByData(item.toDictionary(), ccs);
                cds[data.id] = data;
            }
        }
        foreach (var item in ccs) {
            ChefData data;
            if (cds.TryGetValue(item.Key, out data)) {
                continue;
            }
            data = new ChefData();
            data.reloadDataByConfig(item.Value);
            cds[data.id] = data;
        }

        // The merged set is written back so that newly created defaults are saved with the rest.
        cacheUserData(key, cds);
    }

    public override void CleanCacheData() {
        // Only the dictionary is emptied. chefDataList and friendChefDataList keep their arrays
        // until user data is loaded again.
        _chefDatas.Clear();
    }

    public override void SaveCacheData() {
        foreach (var item in _chefDatas) {
            item.Value.toDictionary();
        }
        base.SaveCacheData();     
    }

    public void cacheUserData(string key, Dictionary<int, ChefData> cds) {
        var arr = new List<object>();
        foreach (var item in cds) {
            arr.Add(item.Value.toDictionary());
        }
        _userData[key] = arr;
    }

    public void unlockChef(ChefData data) {
        // This sets the status alone. The bonuses change only on the next selectChef or load.
        data.status = ChefStatus.Unlock;
    }

    public void unlockingChef(ChefData data, bool force = false) {
        // A chef moves to Unlocking only from Lock, unless force is set. Without force, an Unlock
        // chef keeps its status.
        if (data.status == ChefStatus.Lock || force) {
            data.status = ChefStatus.Unlocking;
        }
    }

    public void selectChef(ChefData data, bool select) {
        data.selected = select;

        updateMutiplyGold();
        updateTurntableAddition();
    }

    /// <summary>
    /// The result starts at 1 and adds the multipleGold of each chef that is both Unlock and
    /// selected. Two such chefs with 0.5 and 0.25 give 1.75; with none, it stays 1.
    /// </summary>
    public void updateMutiplyGold() {
        var gold = 1f;
        foreach (var item in _chefDatas) {
            if (item.Value.status == ChefStatus.Unlock && item.Value.selected) {
                gold += item.Value.Config.multipleGold;
            }
        }
        mutiplyGold = gold;
    }

    public void updateTurntableAddition() {
        var addition = 0;
        foreach (var item in _chefDatas) {
            // A chef counts only when it is unlocked, selected and its skill contains a turntable
            // skill. The additions are summed starting from 0.
            if (item.Value.status == ChefStatus.Unlock && item.Value.selected && item.Value.Config.skillConfig.containTurntableSkill()) {
                addition += item.Value.Config.skillConfig.turntableSkillConfig.addition;
            }
        }
        turntableAddition = addition;
    }
}
