/*
 * Builds per-item reward lists for collection tracks and records which collection rewards the
 * player has claimed. On user-data load it expands one collect-config section for every event and
 * for the two newspaper tracks into entries keyed by track name plus a 1-based index, so
 * EventDataHandler and NewspaperDataHandler must be loaded first. Claims live in a string-to-bool
 * map inside the user data; getClaimReward reads it and saveClaimReward sets it.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using UnityEngine;

public sealed class CollectDataHandler : DataHandler<CollectDataHandler>
{
    private Dictionary<string, List<ObjectKeyCount>> _collectConfigs;
    private Dictionary<string, object> _rewardDatas;
    
    protected override void OnInit()
    {
        _configRelativeURL = "collect.json";
        _tableName = "collect";
        _collectConfigs = new Dictionary<string, List<ObjectKeyCount>>();
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        foreach (var eventData in DataHandler<EventDataHandler>.Instance.allEventDataList)
        {
            loadCollectConfig(eventData.config.Key, eventData.foodKey, eventData.config.MaxFoodId,
                _collectConfigs);
        }
        
        loadCollectConfig("newspaper", "newspaper",
            DataHandler<NewspaperDataHandler>.Instance.configRoot.LevelConfig.Count, _collectConfigs);
        loadCollectConfig("newspaperFood", "newspaperFood",
            DataHandler<NewspaperDataHandler>.Instance.configRoot.FoodConfig.Count,_collectConfigs);
        
        // A newly created map is stored back into the user data, so later claims are written into
        // it.
        _rewardDatas = DictionaryConvert.dictionaryValue(_userData, "reward", null as Dictionary<string, object>);
        if (_rewardDatas == null)
        {
            _rewardDatas = new Dictionary<string, object>();
            _userData["reward"] = _rewardDatas;
        }
    }

    public override void CleanCacheData()
    {
        
    }

    private void loadCollectConfig(string configkey, string key, int maxId, Dictionary<string, List<ObjectKeyCount>> collectConfigs)
    {
        // Fills ids 1..maxId, and an id missing from the section reuses the previous reward id.
        // Example: section {"1":5,"3":7} with maxId 4 gives key+"1"→5, key+"2"→5, key+"3"→7 and
        // key+"4"→7, each resolved to a reward list.
        var room = ObjectConvert.toDictionary(_config[configkey]);
        object objcect = null;
        object lastobj = null;
        for (int i = 0; i < maxId; i++)
        {
            var index = i + 1;
            if (!room.TryGetValue(index.ToString(), out objcect))
            {
                objcect = lastobj;
            }
            lastobj = objcect;
            int rewardId = ObjectConvert.toInt(objcect, 0);
            collectConfigs[key + index] = RewardDataHandler.Instance.GetRewardList(rewardId);
        }
    }
    
    public bool saveClaimReward(string key)
    {
        // Returns false if the key is already claimed; otherwise it marks the key and returns
        // true, so each key can be claimed once.
        var isClaimed = DictionaryConvert.boolValue(_rewardDatas, key);
        if (isClaimed)
        {
            return false;
        }
        _rewardDatas[key] = true;
        return true;
    }
    
    public List<ObjectKeyCount> getRewardList(string key)
    {
        return DictionaryConvert.objectValue(_collectConfigs, key, null);
    }
    
    public bool getClaimReward(string key)
    {
        return DictionaryConvert.boolValue(_rewardDatas, key);
    }

}
