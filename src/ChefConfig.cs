/*
 * Builds chef definitions from dictionary configs. ChefConfig reads a chef's id, costs, gold
 * multiplier, type and event, and links the chef to a shared ChefSkillConfig looked up by id.
 * ChefSkillConfig reads each optional skill section into its own small config class and records
 * which sections exist as flags in option; the contains methods test those flags. Skill configs
 * must be loaded before chefs, and cost and reward lists come from CostDataHandler and
 * RewardDataHandler, so those must be loaded first too.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChefConfig
{
    public int id { get; private set; }
    public List<ObjectKeyCount> costList { get; private set; }
    public float multipleGold { get; private set; }
    /// <summary>
    /// Holds a ChefType constant, not the string from the config.
    /// </summary>
    public int type  { get; private set; }
    public int eventId { get; private set; }

    public ChefSkillConfig skillConfig { get; private set; }

    public ChefConfig()
    {

    }

    /// <summary>
    /// Every field is overwritten on each call, except costList when costId is not positive.
    /// </summary>
    public void reloadConfig(Dictionary<string, object> config, Dictionary<int, ChefSkillConfig> skillConfigs)
    {
        // The whole source dictionary stays available through Config.
        Config = config;
        id = DictionaryConvert.intValue(Config, "id");

        int costId = DictionaryConvert.intValue(Config, "costId");
        // A costId of 0 or below skips the lookup. costList then stays null on a new instance, or
        // keeps the previous list on a reload.
        if (costId > 0)
        {
            costList = ConfigHandler<CostDataHandler>.Instance.GetCostList(costId);
        }

        multipleGold = DictionaryConvert.floatValue(Config, "multipleGold");

        // The type string maps to a ChefType constant; any other or missing value gives
        // ChefType.None.
        string typeString = DictionaryConvert.stringValue(Config, "type");
        if (typeString == "event")
        {
            type = ChefType.Event;
        }
        else if (typeString == "resource")
        {
            type = ChefType.Resource;
        }
        else if (typeString == "subscription")
        {
            type = ChefType.Subscription;
        }
        else if (typeString == "friend")
        {
            type = ChefType.Friend;
        }
        else if (typeString == "shop")
        {
            type = ChefType.Shop;
        }
        else
        {
            type = ChefType.None;
        }

        eventId = DictionaryConvert.intValue(config, "eventId");

        // The Dictionary indexer throws KeyNotFoundException when the skill id is not in
        // skillConfigs, so every chef config needs a known skill.
        skillConfig = skillConfigs[DictionaryConvert.intValue(config, "skill")];
    }

    public Dictionary<string, object> Config { get; private set; }
}

/// <summary>
/// Holds the three integers of a chef's produce section. ChefSkillConfig creates this object only
/// when that section exists.
/// </summary>
public class ChefProduceSkillConfig
{
    public int count { get; private set; }
    public int extraCount { get; private set; }
    public int extraNumber { get; private set; }

    public ChefProduceSkillConfig()
    {

    }

    public void reloadConfig(Dictionary<string, object> config)
    {
        count = DictionaryConvert.intValue(config, "count");
        extraCount = DictionaryConvert.intValue(config, "extraCount");
        extraNumber = DictionaryConvert.intValue(config, "extraNumber");
    }
}

/// <summary>
/// Holds the float addition from a chef's offline section.
/// </summary>
public class ChefOfflineSkillConfig
{
    public float addition { get; private set; }

    public ChefOfflineSkillConfig()
    {

    }

    public void reloadConfig(Dictionary<string, object> config)
    {
        addition = DictionaryConvert.floatValue(config, "addition");
    }
}

/// <summary>
/// Holds the float rate from the buy section. The produceReduce and output classes below have the
/// same shape for their own sections.
/// </summary>
public class ChefBuySkillConfig
{
    public float rate { get; private set; }

    public ChefBuySkillConfig()
    {

    }

    public void reloadConfig(Dictionary<string, object> config)
    {
        rate = DictionaryConvert.floatValue(config, "rate");
    }
}

/// <summary>
/// Holds the integers of the upgrade section: count, extraLevel and extraNumber.
/// </summary>
public class ChefUpgradeSkillConfig
{
    public int count { get; private set; }
    public int extraLevel { get; private set; }
    public int extraNumber { get; private set; }

    public ChefUpgradeSkillConfig()
    {

    }

    public void reloadConfig(Dictionary<string, object> config)
    {
        count = DictionaryConvert.intValue(config, "count");
        extraLevel = DictionaryConvert.intValue(config, "extraLevel");
        extraNumber = DictionaryConvert.intValue(config, "extraNumber");
    }
}

public class ChefProduceReduceSkillConfig
{
    public float rate { get; private set; }

    public ChefProduceReduceSkillConfig()
    {

    }

    public void reloadConfig(Dictionary<string, object> config)
    {
        rate = DictionaryConvert.floatValue(config, "rate");
    }
}

public class ChefOutputSkillConfig
{
    public float rate { get; private set; }

    public ChefOutputSkillConfig()
    {

    }

    public void reloadConfig(Dictionary<string, object> config)
    {
        rate = DictionaryConvert.floatValue(config, "rate");
    }
}

/// <summary>
/// Reads the gold-plate section and expands its id range into reward lists fetched at load time, so
/// RewardDataHandler must already be loaded.
/// </summary>
public class ChefProduceGoldPlateSkillConfig
{
    public int maxId { get; private set; }
    public int minId { get; private set; }
    public float duration { get; private set; }
    /// <summary>
    /// rewards[i - minId] holds the reward list for id i, so index 0 is the list for minId.
    /// </summary>
    public List<ObjectKeyCount>[] rewards { get; private set; }

    public ChefProduceGoldPlateSkillConfig()
    {
        
    }

    public void reloadConfig(Dictionary<string, object> config)
    {
        maxId = DictionaryConvert.intValue(config, "maxId");
        minId = DictionaryConvert.intValue(config, "minId");
        duration = DictionaryConvert.floatValue(config, "duration");

        List<List<ObjectKeyCount>> rewardList = new List<List<ObjectKeyCount>>();
        // The range is inclusive: minId 3 and maxId 5 give three lists, for ids 3, 4 and 5. A
        // maxId below minId gives an empty array.
        for (int i = minId; i <= maxId; i++)
        {
            rewardList.Add(ConfigHandler<RewardDataHandler>.Instance.GetRewardList(i));
        }
        rewards = rewardList.ToArray();
    }
}

/// <summary>
/// Holds goldenPlateCount from the gourmet section.
/// </summary>
public class ChefGourmetSkillConfig
{
    public int goldenPlateCount { get; private set; }

    public ChefGourmetSkillConfig()
    {

    }

    public void reloadConfig(Dictionary<string, object> config)
    {
        goldenPlateCount = DictionaryConvert.intValue(config, "goldenPlateCount");
    }
}

/// <summary>
/// Holds addition from the turntable section. Here it is read as an int, while the offline skill's
/// addition is a float.
/// </summary>
public class ChefTurntableSkillConfig
{
    public int addition { get; private set; }

    public ChefTurntableSkillConfig()
    {
        
    }

    public void reloadConfig(Dictionary<string, object> config)
    {
        addition = DictionaryConvert.intValue(config, "addition");
    }
}

/// <summary>
/// Holds count and a float duration from the silver-plate section.
/// </summary>
public class ChefProduceSilverPlateSkillConfig
{
    public int count { get; private set; }
    public float duration { get; private set; }

    public ChefProduceSilverPlateSkillConfig()
    {

    }

    public void reloadConfig(Dictionary<string, object> config)
    {
        count = DictionaryConvert.intValue(config, "count");
        duration = DictionaryConvert.floatValue(config, "duration");
    }
}

/// <summary>
/// A parsed skill definition, shared by every ChefConfig that names its id.
/// </summary>
public class ChefSkillConfig
{
    public int id { get; private set; }
    public ChefSkillOption option { get; private set; }
    public ChefProduceSkillConfig produceSkillConfig { get; private set; }
    public ChefOfflineSkillConfig offlineSkillConfig { get; private set; }
    public ChefBuySkillConfig buySkillConfig { get; private set; }
    public ChefUpgradeSkillConfig upgradeSkillConfig { get; private set; }
    public ChefProduceReduceSkillConfig produceReduceSkillConfig { get; private set; }
    public ChefOutputSkillConfig outputSkillConfig { get; private set; }
    public ChefProduceGoldPlateSkillConfig produceGoldPlateSkillConfig { get; private set; }
    public ChefGourmetSkillConfig gourmetSkillConfig { get; private set; }
    public ChefTurntableSkillConfig turntableSkillConfig { get; private set; }
    public ChefProduceSilverPlateSkillConfig produceSilverPlateSkillConfig { get; private set; }

    public ChefSkillConfig()
    {

    }

    public void reloadConfig(Dictionary<string, object> config)
    {
        id = DictionaryConvert.intValue(config, "id");

        // option is rebuilt from None on each reload, but a sub-config whose section has gone
        // keeps its old object. After a reload, only the contains methods, not a null check, tell
        // which sections the current config has.
        option = ChefSkillOption.None;
        Dictionary<string, object> produceSkill = DictionaryConvert.dictionaryValue(config, "produce");
        // A null result from dictionaryValue means there is no produce section, so its flag stays
        // off.
        if (produceSkill != null)
        {
            option |= ChefSkillOption.Produce;
            produceSkillConfig = new ChefProduceSkillConfig();
            produceSkillConfig.reloadConfig(produceSkill);
        }
        
        Dictionary<string, object> offlineSkill = DictionaryConvert.dictionaryValue(config, "offline");
        if (offlineSkill != null)
        {
            option |= ChefSkillOption.Offline;
            offlineSkillConfig = new ChefOfflineSkillConfig();
            offlineSkillConfig.reloadConfig(offlineSkill);
        }

        Dictionary<string, object> buySkill = DictionaryConvert.dictionaryValue(config, "buy");
        if (buySkill != null)
        {
            option |= ChefSkillOption.Buy;
            buySkillConfig = new ChefBuySkillConfig();
            buySkillConfig.reloadConfig(buySkill);
        }

        Dictionary<string, object> upgradeSkill = DictionaryConvert.dictionaryValue(config, "upgrade");
        if (upgradeSkill != null)
        {
            option |= ChefSkillOption.Upgrade;
            upgradeSkillConfig = new ChefUpgradeSkillConfig();
            upgradeSkillConfig.reloadConfig(upgradeSkill);
        }

        Dictionary<string, object> produceReduceSkill = DictionaryConvert.dictionaryValue(config, "produceReduce");
        if (produceReduceSkill != null)
        {
            option |= ChefSkillOption.ProduceReduce;
            produceReduceSkillConfig = new ChefProduceReduceSkillConfig();
            produceReduceSkillConfig.reloadConfig(produceReduceSkill);
        }

        Dictionary<string, object> outputSkill = DictionaryConvert.dictionaryValue(config, "output");
        if (outputSkill != null)
        {
            option |= ChefSkillOption.Output;
            outputSkillConfig = new ChefOutputSkillConfig();
            outputSkillConfig.reloadConfig(outputSkill);
        }

        Dictionary<string, object> produceGoldPlateSkill = DictionaryConvert.dictionaryValue(config, "produceGoldPlate");
        if (produceGoldPlateSkill != null)
        {
            option |= ChefSkillOption.ProduceGoldPlate;
            produceGoldPlateSkillConfig = new ChefProduceGoldPlateSkillConfig();
            produceGoldPlateSkillConfig.reloadConfig(produceGoldPlateSkill);
        }

        Dictionary<string, object> gourmetSkill = DictionaryConvert.dictionaryValue(config, "gourmet");
        if (gourmetSkill != null)
        {
            option |= ChefSkillOption.Gourmet;
            gourmetSkillConfig = new ChefGourmetSkillConfig();
            gourmetSkillConfig.reloadConfig(gourmetSkill);
        }

        Dictionary<string, object> turntableSkill = DictionaryConvert.dictionaryValue(config, "turntable");
        if (turntableSkill != null)
        {
            option |= ChefSkillOption.Turntable;
            turntableSkillConfig = new ChefTurntableSkillConfig();
            turntableSkillConfig.reloadConfig(turntableSkill);
        }

        Dictionary<string, object> produceSilverPlateSkill = DictionaryConvert.dictionaryValue(config, "produceSilverPlate");
        if (produceSilverPlateSkill != null)
        {
            option |= ChefSkillOption.ProduceSilverPlate;
            produceSilverPlateSkillConfig = new ChefProduceSilverPlateSkillConfig();
            produceSilverPlateSkillConfig.reloadConfig(produceSilverPlateSkill);
        }
    }

    /// <summary>
    /// Each contains method tests one flag of option, as set by reloadConfig.
    /// </summary>
    public bool containsProduceSkill()
    {
        return containsOption(ChefSkillOption.Produce);
    }

    public bool containsOfflineSkill()
    {
        return containsOption(ChefSkillOption.Offline);
    }

    public bool containsBuySkill()
    {
        return containsOption(ChefSkillOption.Buy);
    }

    public bool containsUpgradeSkill()
    {
        return containsOption(ChefSkillOption.Upgrade);
    }

    public bool containsProduceReduceSkill()
    {
        return containsOption(ChefSkillOption.ProduceReduce);
    }

    public bool containsOutputSkill()
    {
        return containsOption(ChefSkillOption.Output);
    }

    public bool containsProduceGoldPlateSkill()
    {
        return containsOption(ChefSkillOption.ProduceGoldPlate);
    }

    public bool containsGourmetSkill()
    {
        return containsOption(ChefSkillOption.Gourmet);
    }

    public bool containTurntableSkill()
    {
        return containsOption(ChefSkillOption.Turntable);
    }

    public bool containsProduceSilverPlateSkill()
    {
        return containsOption(ChefSkillOption.ProduceSilverPlate);
    }

    private bool containsOption(ChefSkillOption o)
    {
        // True when option and o share any bit, so a combined o would match on any one of its
        // flags.
        return (option & o) > 0;
    }
}

/// <summary>
/// Integer codes rather than an enum, so ChefConfig.type is an int compared against these.
/// </summary>
public class ChefType
{
    public const int None = 0;
    public const int Subscription = 1;
    public const int Resource = 2;
    public const int Shop = 3;
    public const int Event = 4;
    public const int Friend = 5;
    /// <summary>
    /// Person is an alias with the same value as Friend, 5, so the two cannot be told apart.
    /// </summary>
    public const int Person = Friend;
}
