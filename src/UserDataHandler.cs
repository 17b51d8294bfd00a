/*
 * Loads the user progress record from the "user" table together with the "user.json" config and
 * builds level-up lookup tables from them. OnLoadUserData reloads GameUserData from the "config"
 * section before the saved data, and only then builds the tables, whose per-level loop reads
 * MaxUserLevel from the reloaded object.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class UserDataHandler : DataHandler<UserDataHandler>
{
    private GameUserData _gameUserData;

    /// <summary>
    /// Keyed by level number, starting at 1.
    /// </summary>
    private Dictionary<int, LevelUpConfig> _levelUpConfigs;
    private Dictionary<int, LevelUpStageConfig> _levelUpStageConfigs;

    public GameUserData GameUserData
    {
        get { return _gameUserData; }
    }

    public Dictionary<int, LevelUpConfig> levelUpConfigs
    {
        get { return _levelUpConfigs; }
    }
    public Dictionary<int, LevelUpStageConfig> levelUpStageConfigs
    {
        get { return _levelUpStageConfigs; }
    }
    public List<LevelUpStageConfig> levelUpStageConfigList
    {
        get { return DictionaryConvert.getValuesList(_levelUpStageConfigs); }
    }

    protected override void OnInit()
    {
        _configRelativeURL = "user.json";
        _tableName = "user";
        _levelUpConfigs = new Dictionary<int, LevelUpConfig>();
        _levelUpStageConfigs = new Dictionary<int, LevelUpStageConfig>();
        _gameUserData = new GameUserData();
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        _gameUserData.ReloadConfig(DictionaryConvert.dictionaryValue(_config, "config"));
        _gameUserData.ReloadData(_userData);
        onLoadLevelUpConfig();
    }

    /// <summary>
    /// Returns the "levels" section under "config"; its keys are level numbers as strings,
    /// converted to int when the tables are built.
    /// </summary>
    public Dictionary<string, object> GetUserLevelConfig()
    {
        return DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_config, "config"), "levels");
    }

    public override void CleanCacheData()
    {

    }

    public GameUserData GetCacheData()
    {
        return _gameUserData;
    }

    /// <summary>
    /// The dictionary is rebuilt from GameUserData before saving, so the object's state is what
    /// gets stored.
    /// </summary>
    public override void SaveCacheData()
    {
        _userData = this.GameUserData.toDictionary();
        base.SaveCacheData();
    }

    /// <summary>
    /// Built once: while _levelUpConfigs has entries, a later load keeps the existing tables. With
    /// MaxUserLevel 3 the first loop fills levels 1, 2 and 3; stage configs exist only for the
    /// levels named in the config.
    /// </summary>
    private void onLoadLevelUpConfig()
    {
        if (_levelUpConfigs.Count > 0)
        {
            return;
        }
        for (int i = 0; i < _gameUserData.MaxUserLevel; i++)
        {
            int currLevel = i + 1;
            LevelUpConfig _levelUpConfig = new LevelUpConfig();
            _levelUpConfig.ReloadConfig(currLevel);

            _levelUpConfigs[currLevel] = _levelUpConfig;
        }

        Dictionary<string, object> levelConfigs = GetUserLevelConfig();
        foreach(var item in levelConfigs)
        {
            int currLevel = ObjectConvert.toInt(item.Key);
            LevelUpStageConfig _levelUpStageConfig = new LevelUpStageConfig();
            _levelUpStageConfig.ReloadConfig(currLevel, ObjectConvert.toDictionary(item.Value));
            _levelUpStageConfigs[currLevel] = _levelUpStageConfig;
        }
    }
}
