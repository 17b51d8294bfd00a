/*
 * Tracks which game systems, and which child systems of parent entries, the user has unlocked. The
 * config gives numbered unlock conditions under "unlock" and system entries under "config"; user
 * data maps each system key to a saved value. checkUnlockSystemByFoodId and
 * checkUnlockSystemByLevel walk every system config and record newly met conditions. They post the
 * UnlockSystem notification for each newly unlocked system or parent, and save once if anything
 * changed. SaveCacheData writes each entry back in the form its config type expects.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLib.NotificationCenter;

public class UnlockSystemNotification
{
    // UI
    public const string ReloadData = "UnlockSystemReloadData";
    public const string ReloadList = "UnlockSystemReloadList";

    // Data
    public const string UnlockSystemResult = "UnlockSystemResult";
    public const string UnlockSystem = "UnlockSystem";
}

public class UnlockSystemDataHandler : DataHandler<UnlockSystemDataHandler>
{
    public const string TableName = "unlockSystem";

    public const string GourmetSystem = "gourmet";
    public const string AdBuyFoodSystem = "adBuyFood";
    public const string AdUpgradeFoodSystem = "adUpgradeFood";
    public const string GemBuyFoodSystem = "gemBuyFood";

    public const string SubscriptionSystem = "subscription";
    public const string RankSystem = "rank";
    public const string TimePropSystem = "timeProp";
    public const string TurntableSystem = "turntable";

    public static string[] CheckRightButton = new string[] {
        SubscriptionSystem,
        RankSystem,
        TimePropSystem,
        TurntableSystem,
    };

    public static string[] CheckNotRankRightButton = new string[] {
        SubscriptionSystem,
    };

    /// <summary>
    /// Maps four system names to fixed ids: rank 1, timeProp 2, subscription 3, turntable 4; any
    /// other name, including null, gives 0.
    /// </summary>
    public static int ChangeSystemId(string name) {
        if (name == RankSystem) {
            return 1;
        } else if (name == SubscriptionSystem) {
            return 3;
        } else if (name == TimePropSystem) {
            return 2;
        } else if (name == TurntableSystem) {
            return 4;
        }

        return 0;

    }


    /// <summary>
    /// Keyed by the numeric id from the "unlock" section; system configs refer to these entries
    /// through UnlockId.
    /// </summary>
    public Dictionary<int, UnlockConditionConfig> _unlockConditionConfigs;
    public Dictionary<string, UnlockSystemConfig> _unlockSystemConfigs;
    /// <summary>
    /// A key missing here makes isSystemUnlocked return its defaultValue.
    /// </summary>
    public Dictionary<string, UnlockSystemData> _unlockSystemDatas;

    public List<string> _newUnlockSystems;

    /// <summary>
    /// Starts true; while it is false, checkUnlockSystem returns at once and nothing unlocks.
    /// </summary>
    public bool updateUnlockSystem;

    // Constructor
    public UnlockSystemDataHandler() : base()
    {
    }

    protected override void OnInit()
    {
        this._configRelativeURL = "unlockSystem.json";
        this._tableName = UnlockSystemDataHandler.TableName;

        this._unlockConditionConfigs = new Dictionary<int, UnlockConditionConfig>();
        this._unlockSystemConfigs = new Dictionary<string, UnlockSystemConfig>();

        this._unlockSystemDatas = new Dictionary<string, UnlockSystemData>();
        this._newUnlockSystems = new List<string>();

        this.updateUnlockSystem = true;
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        this._unlockConditionConfigs.Clear();
        var unlockConfigs = DictionaryConvert.dictionaryValue(this._config, "unlock");
        foreach (var pair in unlockConfigs) {
            var config = new UnlockConditionConfig();
            config.ReloadConfig(ObjectConvert.toDictionary(pair.Value, null));
            // Section keys are converted to int, so two keys that convert to the same id make Add
            // throw.
            this._unlockConditionConfigs.Add(ObjectConvert.toInt(pair.Key), config);
        }

        this._unlockSystemConfigs.Clear();
        var systemConfigs = DictionaryConvert.dictionaryValue(this._config, "config");
        foreach (var pair in systemConfigs) {
            var config = new UnlockSystemConfig();
            // The section key is copied onto the config so that GetUnlockSystem can report it.
            config.Key = pair.Key;
            config.ReloadConfig(ObjectConvert.toDictionary(pair.Value, null));
            this._unlockSystemConfigs.Add(pair.Key, config);
        }
    }

    public override void CleanCacheData()
    {
        base.CleanCacheData();

        this.ClearNewUnlockSystems();
        // The map must be empty before the next OnLoadUserData, which uses Add and would throw on
        // an existing key.
        this._unlockSystemDatas.Clear();
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        foreach (var pair in this._userData) {
            var value = pair.Value as Dictionary<string, object>;

            var d = new UnlockSystemData();
            d.System = pair.Key;
            // reload all to compatible old data
            if (value == null) {
                // A non-dictionary value is read as a plain unlocked flag; a dictionary carries
                // fuller state through ReloadData.
                d.ReloadUnlocked(ObjectConvert.toBool(pair.Value));
            } else {
                d.ReloadData(ObjectConvert.toDictionary(pair.Value, null));
            }

            this._unlockSystemDatas.Add(pair.Key, d);
        }
    }

    public UnlockConditionConfig GetUnlockConditionConfig(int unlockId) {
        return DictionaryConvert.objectValue(this._unlockConditionConfigs, unlockId, default(UnlockConditionConfig));
    }

    public UnlockSystemData GetCacheData(string key) {
        return DictionaryConvert.objectValue(this._unlockSystemDatas, key, default(UnlockSystemData));
    }

    public void ClearNewUnlockSystems() {
        this._newUnlockSystems.Clear();
    }

    public bool WillTriggerGuide() {
        foreach (var system in this._newUnlockSystems) {
            var rootSystem = this.GetUnlockSystemConfig(system);
            // Returns true as soon as any system in the new list has TriggerGuide set; an empty
            // list gives false.
            if (rootSystem.TriggerGuide) return true;
        }
        return false;
    }

    public UnlockSystemConfig GetUnlockSystemConfig(string system) {
        return DictionaryConvert.objectValue(this._unlockSystemConfigs, system, default(UnlockSystemConfig));
    }

    public UnlockConditionConfig GetUnlockConditionConfig(string type, int id) {
        // Child systems are looked up by the id's string form, e.g. id 3 as "3".
        var childSystem = this.GetUnlockSystemConfig(type).GetChildSystemConfig(ObjectConvert.toString(id));
        return this.GetUnlockConditionConfig(childSystem.UnlockId);
    }

    public UnlockConditionConfig GetUnlockConditionConfig(string type) {
        var childSystem = this.GetUnlockSystemConfig(type);
        return this.GetUnlockConditionConfig(childSystem.UnlockId);
    }

    public int GetUnlockLevel(string type, int id) {
        var childSystem = this.GetUnlockSystemConfig(type).GetChildSystemConfig(ObjectConvert.toString(id));
        return childSystem.UnlockConditionConfig.Level;
    }

    public int GetUnlockLevel(string type) {
        var childSystem = this.GetUnlockSystemConfig(type);
        return childSystem.UnlockConditionConfig.Level;
    }

    public int GetUnlockExp(string type, int id) {
        var childSystem = this.GetUnlockSystemConfig(type).GetChildSystemConfig(ObjectConvert.toString(id));
        return childSystem.UnlockConditionConfig.Exp;
    }

    public int GetUnlockExp(string type) {
        var childSystem = this.GetUnlockSystemConfig(type);
        return childSystem.UnlockConditionConfig.Exp;
    }

    public string GetUnlockLevelStr(string type) {
        var level = this.GetUnlockLevel(type);
        // The localized "Level {0}" template is filled with the system's unlock level.
        return string.Format(Common.LocalizedStringForKey("Level {0}"), level);
    }

    /// <summary>
    /// Without childSystem, the top entry's flag is used. With one, a missing child falls through
    /// to defaultValue, the same as a missing system.
    /// </summary>
    public bool isSystemUnlocked(string system, string childSystem = null, bool defaultValue = false) {
        // return true to skip check if have not system
        if (system == null) return true;

        var cacheData = DictionaryConvert.objectValue(this._unlockSystemDatas, system, default(UnlockSystemData));
        if (cacheData != null && childSystem != null) {
            cacheData = cacheData.GetChildSystem(childSystem);
        }
        return cacheData == null ? defaultValue : cacheData.IsUnlocked;
    }

    /// <summary>
    /// Lists non-parent systems whose unlock UI is not hidden and whose Level condition equals
    /// userLevel exactly, e.g. level 5 matches a condition of 5 but not 4; parent entries are
    /// skipped.
    /// </summary>
    public List<string> GetUnlockSystem(int userLevel) {
        var systems = new List<string>();

        foreach (var pair in this._unlockSystemConfigs) {
            var config = pair.Value;
            var system = config.Key;

            if (config.Type == UnlockSystemType.Parent) {
            } else {
                // skip hide ui system
                if (config.HideUnlockUI) continue;
                if (config.UnlockConditionConfig.Type != UnlockConditionType.Level) continue;
                // condition not match
                if (config.UnlockConditionConfig.Level != userLevel) continue;
                systems.Add(system);
            }
        }
        return systems;
    }

    private void checkUnlockSystem(UnlockConditionType type, int optionId) {
        // avoid Guide report tutorial step early
        if (!this.updateUnlockSystem) return;

        var report = false;
        foreach (var pair in this._unlockSystemConfigs) {
            var system = pair.Key;
            var config = pair.Value;

            if (config.Type == UnlockSystemType.System) {
                if (checkTypeSystem(system, config, type, optionId)) report = true;
            } else if (config.Type == UnlockSystemType.Parent) {
                if (checkTypeParent(system, config, type, optionId)) report = true;
            }
        }

        // Saves once after the full pass, and only when some system or child was newly unlocked.
        if (report) this.SaveCacheData();
    }

    private bool checkTypeSystem(string k, UnlockSystemConfig v, UnlockConditionType type, int optionId) {
        UnlockSystemData cacheData = null;
        // An existing entry means the system was handled before, so it is neither checked again
        // nor posted again.
        if (this._unlockSystemDatas.TryGetValue(k, out cacheData)) return false;

        var config = v.UnlockConditionConfig;

        var reach = false;
        // The condition must match the check's type, and its threshold must be at or below
        // optionId; e.g. a Level 10 condition is met by checkUnlockSystemByLevel(12).
        if (config.Type == type && type == UnlockConditionType.FoodId && config.FoodId <= optionId) {
            reach = true;
        }
        if (config.Type == type && type == UnlockConditionType.Level && config.Level <= optionId) {
            reach = true;
        }
        if (!reach) return false;

        cacheData = new UnlockSystemData();
        cacheData.System = k;
        cacheData.ReloadUnlocked(true);

        this._unlockSystemDatas[k] = cacheData;

        NotificationCenter.Default.Post(UnlockSystemNotification.UnlockSystem, k, cacheData);
        return true;
    }

    private bool checkTypeParent(string k, UnlockSystemConfig v, UnlockConditionType type, int optionId) {
        UnlockSystemData parentCacheData = null;
        // Existing parent state is reused, so children already unlocked are recognised and skipped
        // below.
        if (!this._unlockSystemDatas.TryGetValue(k, out parentCacheData)) {
            parentCacheData = new UnlockSystemData();
            parentCacheData.System = k;
        }

        var userDataConfigs = new Dictionary<string, object>();
        foreach (var pair in v.Configs) {
            var childSystem = pair.Key;
            var childConfig = pair.Value;

            // ignore unlocked
            if (parentCacheData.GetChildSystem(childSystem) != null) continue;

            var config = childConfig.UnlockConditionConfig;

            var reach = false;
            if (config.Type == type && type == UnlockConditionType.FoodId && config.FoodId <= optionId) {
                reach = true;
            }
            if (config.Type == type && type == UnlockConditionType.Level && config.Level <= optionId) {
                reach = true;
            }
            if (!reach) continue;

            // Collects only the children newly met in this pass, each marked true.
            userDataConfigs[childSystem] = true;
        }

        // The parent is stored and announced only if at least one child was newly unlocked;
        // otherwise a newly created parent is discarded.
        if (userDataConfigs.Count > 0) {
            parentCacheData.ReloadData(userDataConfigs);

            this._unlockSystemDatas[k] = parentCacheData;

            NotificationCenter.Default.Post(UnlockSystemNotification.UnlockSystem, k, parentCacheData);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The argument becomes the threshold compared against each FoodId or Level condition.
    /// </summary>
    public void checkUnlockSystemByFoodId(int foodId) {
        this.checkUnlockSystem(UnlockConditionType.FoodId, foodId);
    }

    public void checkUnlockSystemByLevel(int level) {
        this.checkUnlockSystem(UnlockConditionType.Level, level);
    }

    public override void SaveCacheData()
    {
        foreach (var pair in this._unlockSystemDatas) {
            // Every saved key needs a system config here, because the indexer throws for an
            // unknown key; the config type decides the stored form.
            UnlockSystemConfig config = this._unlockSystemConfigs[pair.Key];

            this._userData[pair.Key] = pair.Value.toObject(config.Type);
        }

        base.SaveCacheData();
    }
}
