/*
 * Turns the gourmet section of config into typed objects. GourmetConfigGather reads the interval
 * and stay time and builds one GourmetConfig per entry of "list". Each GourmetConfig is either a
 * reward entry, holding ads and no-ads arrays of reward lists resolved from inclusive id ranges
 * through the reward data handler, or a gold multiplier entry with separate ads and no-ads
 * multiplier and duration. ReloadConfig must run before any getter, since the list and the arrays
 * stay null until then.
 */
using System.Collections.Generic;
using UnityEngine;

public class GourmetConfigGather
{
    private const string Interval = "interval";
    private const string StayTime = "stayTime";
    private const string List = "list";

    public Dictionary<string, object> Config { get; private set; }
    public float interval { get; private set; }
    public float stayTime { get; private set; }
    public List<GourmetConfig> list { get; private set; }

    /// <summary>
    /// Replaces all state: the list is rebuilt from scratch on every call, and a missing "list" key
    /// leaves it empty rather than null.
    /// </summary>
    public void ReloadConfig(Dictionary<string, object> config)
    {
        Config = config;
        interval = DictionaryConvert.floatValue(Config, Interval);
        stayTime = DictionaryConvert.floatValue(Config, StayTime);
        
        list = new List<GourmetConfig>();
        List<object> config_list = DictionaryConvert.listValue(Config, List);
        if (config_list != null)
        {
            foreach (var item in config_list)
            {
                GourmetConfig gourmetConfig = new GourmetConfig();
                gourmetConfig.ReloadConfig(ObjectConvert.toDictionary(item));
                list.Add(gourmetConfig);
            }
        }

    }

    public GourmetConfig getGourmetConfig(int index)
    {
        // The index wraps around the list length, so with 3 entries index 4 returns entry 1.
        return list[index % list.Count];
    }

    public GourmetConfig getGourmetConfigById(int id)
    {
        // Returns the first entry whose id matches, or null when none does.
        return list.Find(x => x.id == id);
    }

}

public class GourmetConfig
{
    public const string Reward = "reward";
    public const string MultipleGold = "multipleGold";

    public int id { get; private set; }

    /// <summary>
    /// Decides which fields ReloadConfig fills: "reward" fills the two reward arrays,
    /// "multipleGold" fills the four multiplier fields, and any other value fills neither.
    /// </summary>
    public string type { get; private set; }
    //## 广告奖励信息
    public List<ObjectKeyCount>[] adsRewards;
    //## 非广告奖励信息
    public List<ObjectKeyCount>[] noAdsRewards;

    //## 广告状态下愤怒加成倍数
    public float adsMultiple { get; private set; }
    //## 广告状态下愤怒加成倍数生效时间
    public float adsDuration { get; private set; }

    //## 非广告状态下愤怒加成倍数
    public float noAdsMultiple { get; private set; }
    //## 非广告状态下愤怒加成倍数生效时间
    public float noAdsDuration { get; private set; }

    public void ReloadConfig(Dictionary<string, object> config)
    {
        this.id = DictionaryConvert.intValue(config, "id");
        this.type = DictionaryConvert.stringValue(config, "type");

        // Fields of the branch not taken are not reset, so reloading an instance with a different
        // type keeps its earlier values.
        if (type == Reward)
        {
            //## 广告奖励配置
            List<List<ObjectKeyCount>> ads = new List<List<ObjectKeyCount>>();
            Dictionary<string, object> adsDict = DictionaryConvert.dictionaryValue(config, "ads");
            int adsMin = DictionaryConvert.intValue(adsDict, "minId");
            int adsMax = DictionaryConvert.intValue(adsDict, "maxId");
            // Both bounds are inclusive: minId 1 and maxId 3 give three reward lists, with index 0
            // holding reward id 1; a maxId below minId gives an empty array.
            for (int id = adsMin; id <= adsMax; id++)
            {
                ads.Add(ConfigHandler<RewardDataHandler>.Instance.GetRewardList(id));
            }
            adsRewards = ads.ToArray();

            //## 非广告奖励
            List<List<ObjectKeyCount>> noAds = new List<List<ObjectKeyCount>>();
            Dictionary<string, object> noAdsDict = DictionaryConvert.dictionaryValue(config, "noAds");
            int noAdsMin = DictionaryConvert.intValue(noAdsDict, "minId");
            int noAdsMax = DictionaryConvert.intValue(noAdsDict, "maxId");
            for (int id = noAdsMin; id <= noAdsMax; id++)
            {
                noAds.Add(ConfigHandler<RewardDataHandler>.Instance.GetRewardList(id));
            }
            noAdsRewards = noAds.ToArray();
        }
        else if (type == MultipleGold)
        {
            Dictionary<string, object> adsDict = DictionaryConvert.dictionaryValue(config, "ads");
            this.adsMultiple = DictionaryConvert.floatValue(adsDict, "multiple");
            this.adsDuration = DictionaryConvert.floatValue(adsDict, "duration");

            Dictionary<string, object> noAdsDict = DictionaryConvert.dictionaryValue(config, "noAds");
            this.noAdsMultiple = DictionaryConvert.floatValue(noAdsDict, "multiple");
            this.noAdsDuration = DictionaryConvert.floatValue(noAdsDict, "duration");
        }
    }

    public List<ObjectKeyCount> getRewards(bool ads, int currentId, int maxId)
    {
        var list = ads ? adsRewards : noAdsRewards;
        // currentId is treated as 1-based and clamped into range: with 3 tiers, currentId 1 gives
        // index 0, currentId 5 gives index 2, and 0 or less gives index 0.
        int tier = Mathf.Clamp(currentId - 1, 0, list.Length - 1);
        return list[tier];
    }
}
