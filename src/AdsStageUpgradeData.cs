/*
 * Keeps a list of AdsUpgradeData entries and, alongside it, cacheData, which holds each entry's
 * dictionary form in the same order. Both reload methods clear the list and build one entry per
 * input item, either a stage config record or a saved item converted to a dictionary. They then
 * call updateValue so that cacheData is rebuilt. fill and toList walk the entries. getUpgradeData
 * picks a random usable entry whose level window around currentMaxId contains the given id.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using UnityEngine;

public class AdsStageUpgradeData{
    public List<AdsUpgradeData> datas{get;private set;}
    public List<object> cacheData {get; private set;}

    public AdsStageUpgradeData()
    {
        this.datas = new List<AdsUpgradeData>();
        this.cacheData = new List<object>();
    }

    public void reloadByConfig(RepeatedField<AdsStageConfig> stageConfigs, MapField<int, AdsPropertyConfig> propertyConfigs)
    {
        this.datas.Clear();
        foreach(var stageConfig in stageConfigs)
        {
            var _data = new AdsUpgradeData();
            _data.reloadByConfig(stageConfig, propertyConfigs);
            this.datas.Add(_data);
        }
        this.updateValue();
    }

    public void reloadByData(List<object> list, RepeatedField<AdsStageConfig> stageConfigs, MapField<int, AdsPropertyConfig> propertyConfigs)
    {
        this.datas.Clear();
        foreach (var item in list)
        {
            var _data = new AdsUpgradeData();
            // If ObjectConvert.toDictionary returns an object that is not a Dictionary<string,
            // object>, this cast throws InvalidCastException.
            _data.reloadByData((Dictionary<string, object>)ObjectConvert.toDictionary(item), stageConfigs, propertyConfigs);
            this.datas.Add(_data);
        }
        this.updateValue();
    }

    /// <summary>
    /// Must run after every rebuild of datas; otherwise cacheData would keep the dictionaries of
    /// the previous entries.
    /// </summary>
    private void updateValue()
    {
        this.cacheData.Clear();
        foreach(var _data in this.datas)
        {
            this.cacheData.Add(_data.toDictionary());
        }
    }

    public void fill()
    {
        foreach(var _data in this.datas)
        {
            _data.fill();
        }
    }

    /// <summary>
    /// Each entry updates its cached dictionary in place, so the returned list is current.
    /// </summary>
    public List<object> toList()
    {
        foreach(var _data in this.datas)
        {
            _data.toDictionary();
        }
        return this.cacheData;
    }

    public AdsUpgradeData getUpgradeData(int id, int currentMaxId)
    {
        List<AdsUpgradeData> _datas = new List<AdsUpgradeData>();
        foreach(var data in datas)
        {
            if(!data.canUse())
            {
                continue;
            }
            AdsPropertyConfig config = data.propertyConfig;
            if(config == null)
            {
                continue;
            }
            // A negative TriggerMinLevel makes the lower bound 1, and both bounds are clamped to
            // at least 1. Example: currentMaxId 20, TriggerMinLevel 3 and TriggerMaxLevel 10 give
            // bounds 17 and 10, so ids 10 through 17 qualify whichever bound is larger.
            int minLevelBound = Mathf.Max(config.TriggerMinLevel < 0 ? 1 : currentMaxId - config.TriggerMinLevel, 1);
            int maxLevelBound = Mathf.Max(currentMaxId - config.TriggerMaxLevel, 1);
            int highestId = Mathf.Max(minLevelBound, maxLevelBound);
            int lowestId = Mathf.Min(minLevelBound, maxLevelBound);
            if(id < lowestId || id > highestId)
            {
                continue;
            }
            _datas.Add(data);
        }
        // Null when no entry is usable, has a property config and covers id.
        if(_datas.Count == 0)
        {
            return null;
        }
        return _datas[IntConvert.toCCRandomIndex(_datas.Count)];
    }
}
