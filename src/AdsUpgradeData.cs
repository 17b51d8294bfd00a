/*
 * Holds one ad-upgrade slot: its stage config id, the matching property config and a used flag,
 * all saved and restored through a dictionary.
 */
using System.Collections.Generic;
using Google.Protobuf.Collections;

/// <summary>
/// One ad-upgrade slot of a stage, usable once until filled again. toDictionary updates and returns
/// the same dictionary each time, so lists holding it stay current.
/// </summary>
public class AdsUpgradeData
{
    public int id { get; private set; }
    public bool used { get; private set; }
    public AdsPropertyConfig propertyConfig { get; private set; }

    private readonly Dictionary<string, object> _data = new Dictionary<string, object>();

    public void reloadByConfig(AdsStageConfig stageConfig, MapField<int, AdsPropertyConfig> propertyConfigs)
    {
        id = stageConfig.Id;
        used = false;
        AdsPropertyConfig config;
        // A missing property id leaves propertyConfig null.
        propertyConfigs.TryGetValue(stageConfig.PropertyId, out config);
        propertyConfig = config;
    }

    public void reloadByData(Dictionary<string, object> data, RepeatedField<AdsStageConfig> stageConfigs, MapField<int, AdsPropertyConfig> propertyConfigs)
    {
        id = DictionaryConvert.intValue(data, "id");
        foreach (var stageConfig in stageConfigs)
        {
            if (stageConfig.Id == id)
            {
                reloadByConfig(stageConfig, propertyConfigs);
            }
        }
        // Read after the loop because reloadByConfig resets used to false. If no stage config
        // matches, id is set but propertyConfig keeps its previous value.
        used = DictionaryConvert.boolValue(data, "used");
    }

    public Dictionary<string, object> toDictionary()
    {
        _data["id"] = id;
        _data["used"] = used;
        return _data;
    }

    /// <summary>
    /// fill makes the slot usable again, use marks it spent, and canUse reports which state it is
    /// in.
    /// </summary>
    public void fill()
    {
        used = false;
    }

    public bool canUse()
    {
        return !used;
    }

    public void use()
    {
        used = true;
    }
}
