/*
 * Turns a settings dictionary into two float rates, a minimum and a maximum time, and a cost list.
 * Every property keeps its default value (null for Config and costList) until ReloadConfig has
 * run.
 */
using System.Collections.Generic;

public class OfflineConfig
{
    public OfflineConfig(){ }

    public Dictionary<string, object> Config { get; private set; }
    public float gemRate { get; private set; }
    public float adsRate { get; private set; }
    public int minTime { get; private set; }
    public int maxTime { get; private set; }
    public List<ObjectKeyCount> costList { get; private set; }

    public void ReloadConfig(Dictionary<string, object> config)
    {
        // Keeps a reference to the caller's dictionary, not a copy.
        Config = config;
        gemRate = DictionaryConvert.floatValue(Config, "gemRate");
        adsRate = DictionaryConvert.floatValue(Config, "adsRate");
        minTime = DictionaryConvert.intValue(Config, "minTime");
        maxTime = DictionaryConvert.intValue(Config, "maxTime");

        // costId is not kept as a property; it is used only to fetch the resolved cost list from
        // CostDataHandler.
        costList = ConfigHandler<CostDataHandler>.Instance.GetCostList(DictionaryConvert.intValue(Config, "costId"));
    }
}
