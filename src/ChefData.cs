/*
 * Holds one chef's saved state and links it to its ChefConfig. The state is filled either from a
 * saved dictionary through reloadDataByData or fresh from a config through reloadDataByConfig.
 * Both reload paths end in updateValue, which creates the reusable dictionary that toDictionary
 * fills with the same keys reloadDataByData reads, so a reload has to come before toDictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChefData {
    public int id { get; private set; }

    public ChefConfig Config;

    public int status;
    public bool selected;
    public int produceSkillExtraNumber;
    public int upgradeSkillExtraNumber;
    public string socialId;

    public float currentProduceGoldPlateDelay;

    public float currentProduceSilverPlateDelay;

    private Dictionary<string, object> cacheData;

    public ChefData() {
    }

    public void reloadDataByData(Dictionary<string, object> config, Dictionary<int, ChefConfig> chefConfigs) {
        id = DictionaryConvert.intValue(config, "id");
        status = DictionaryConvert.intValue(config, "status");
        selected = DictionaryConvert.boolValue(config, "selected");
        produceSkillExtraNumber = DictionaryConvert.intValue(config, "produceSkillExtraNumber");
        upgradeSkillExtraNumber = DictionaryConvert.intValue(config, "upgradeSkillExtraNumber");
        socialId = DictionaryConvert.stringValue(config, "socialId");
        ChefConfig cf = null;
        // An id with no entry in chefConfigs falls back to the config stored under key 1, so
        // Config is still set for an unknown id.
        if (!chefConfigs.TryGetValue(id, out cf)) {
            cf = chefConfigs[1];
        }
        this.Config = cf;
        updateValue();
    }

    public void reloadDataByConfig(ChefConfig config) {
        this.Config = config;
        id = this.Config.id;
        // A fresh chef of type ChefType.Event starts at ChefStatus.Lock; every other type starts
        // at ChefStatus.Unlocking.
        status = this.Config.type == ChefType.Event ? ChefStatus.Lock : ChefStatus.Unlocking;
        selected = false;
        produceSkillExtraNumber = 0;
        upgradeSkillExtraNumber = 0;
        socialId = null;
        updateValue();
    }

    private void updateValue() {
        cacheData = new Dictionary<string, object>();
    }

    public Dictionary<string, object> toDictionary() {
        cacheData["id"] = id;
        cacheData["status"] = status;
        cacheData["selected"] = selected;
        cacheData["produceSkillExtraNumber"] = produceSkillExtraNumber;
        cacheData["upgradeSkillExtraNumber"] = upgradeSkillExtraNumber;
        // socialId is written only for configs whose type is 5, and only when it is set.
        if (Config.type == 5 && socialId != null) {
            cacheData["socialId"] = socialId;
        }
        return cacheData;
    }
}
