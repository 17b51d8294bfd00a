/*
 * Holds one shop product's settings read from a raw dictionary. ReloadConfig fills each property
 * from a named key, passing 0, false or null as the fallback, and rebuilds the level-to-reward
 * table from the nested "levelRewards" map. Readers use LevelRewardId to pick a reward: it prefers
 * the fixed RewardId and falls back to the entry for the current user level. CheckResourceEnough
 * and RewardKeyCount ask the object and reward handlers about CostId and RewardId. The setters are
 * private and only ReloadConfig assigns them, so a new instance stays empty until ReloadConfig is
 * called.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class ShopProductConfig
{
    public ShopProductConfig()
    {
    }

    /// <summary>
    /// 商品源数据
    /// </summary>
    /// <value>The config.</value>
    public Dictionary<string, object> Config
    {
        get;
        private set;
    }

    /// <summary>
    /// 商品编号
    /// </summary>
    /// <value>The identifier.</value>
    public int ProductId
    {
        get;
        private set;
    }

    /// <summary>
    /// 商品类型
    /// </summary>
    /// <value>The type.</value>
    public string Type
    {
        get;
        private set;
    }

    /// <summary>
    /// 显示顺序
    /// </summary>
    /// <value>The order.</value>
    public int Order
    {
        get;
        private set;
    }

    /// <summary>
    /// 是否可显示
    /// </summary>
    /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
    public bool Visible
    {
        get;
        private set;
    }

    /// <summary>
    /// 如果不转换真钱，将用此物品转换可进行购买
    /// </summary>
    /// <value>The cost identifier.</value>
    public int CostId
    {
        get;
        private set;
    }

    /// <summary>
    /// 商品展示物品列表
    /// </summary>
    /// <value>The reward identifier.</value>
    public int RewardId
    {
        get;
        private set;
    }

    /// <summary>
    /// 标题
    /// </summary>
    /// <value>The title.</value>
    public string Title
    {
        get;
        private set;
    }

    /// <summary>
    /// 描述
    /// </summary>
    /// <value>The desc.</value>
    public string Desc
    {
        get;
        private set;
    }

    /// <summary>
    /// 价格
    /// </summary>
    /// <value>The price.</value>
    public float Price
    {
        get;
        private set;
    }

    /// <summary>
    /// 图片链接
    /// </summary>
    /// <value>The URL.</value>
    public string Url
    {
        get;
        private set;
    }

    /// <summary>
    /// internapp 商品类型
    /// </summary>
    /// <value>The type of the product.</value>
    public ProductType ProductType
    {
        get;
        private set;
    }

    /// <summary>
    /// internapp 物品Id
    /// </summary>
    /// <value>The product identifier.</value>
    public string ProductIdentifier
    {
        get;
        private set;
    }

    /// <summary>
    /// 显示描述用，不处理任何逻辑
    /// </summary>
    /// <value>The bonus.</value>
    public float Bonus
    {
        get;
        private set;
    }

    /// <summary>
    /// 显示描述用，加火
    /// </summary>
    /// <value><c>true</c> if this instance is hot; otherwise, <c>false</c>.</value>
    public bool IsHot
    {
        get;
        private set;
    }

    /// <summary>
    /// 购买上限,0或小于0 无限止购买
    /// </summary>
    /// <value>The limit count.</value>
    public int LimitCount
    {
        get;
        private set;
    }

    /// <summary>
    /// 玩家等级奖励配置
    /// </summary>
    /// <value>The level rewards.</value>
    public Dictionary<int, ShopLevelRewardConfig> LevelRewards
    {
        get;
        private set;
    }

    /// <summary>
    /// Returns the object handler's error code for CostId rather than a bool, so callers must
    /// compare it with the success code.
    /// </summary>
    public ServerErrorCode CheckResourceEnough
    {
        get
        {
            return ConfigHandler<ObjectDataHandler>.Instance.CheckEnough(CostId);
        }
    }

    public int LevelRewardId
    {
        get
        {
            // A non-zero RewardId always wins, and only 0 looks up a level reward. For example,
            // rewardId 0 at user level 7 reads the entry for level 7, and a level with no entry
            // yields 0.
            if (RewardId != 0)
            {
                return RewardId;
            }

            ShopLevelRewardConfig shopLevelRewardConfig = GetLevelReward(DataHandler<UserDataHandler>.Instance.GameUserData.userLevel);
            if (shopLevelRewardConfig == null)
            {
                return 0;
            }

            return shopLevelRewardConfig.RewardId;
        }
    }

    /// <summary>
    /// Reads the first reward of RewardId itself, not of LevelRewardId.
    /// </summary>
    public ObjectKeyCount RewardKeyCount
    {
        get
        {
            return ConfigHandler<RewardDataHandler>.Instance.GetFirstReward(RewardId);
        }
    }

    public ShopLevelRewardConfig GetLevelReward(int level)
    {
        // A missing level returns null, which LevelRewardId turns into 0.
        return DictionaryConvert.objectValue(LevelRewards, level, null);
    }

    public void ReloadConfig(Dictionary<string, object> config)
    {
        // The raw dictionary is kept, so keys not mapped below can still be read through Config.
        Config = config;
        ProductId = DictionaryConvert.intValue(Config, "productId", 0);
        Type = DictionaryConvert.stringValue(Config, "type", null);
        Order = DictionaryConvert.intValue(Config, "order", 0);
        Visible = DictionaryConvert.boolValue(Config, "visible", false);

        CostId = DictionaryConvert.intValue(Config, "costId", 0);
        RewardId = DictionaryConvert.intValue(Config, "rewardId", 0);

        Title = DictionaryConvert.stringValue(Config, "title", null);
        Desc = DictionaryConvert.stringValue(Config, "desc", null);
        Price = DictionaryConvert.floatValue(Config, "price", 0f);
        Url = DictionaryConvert.stringValue(Config, "url", null);
        Bonus = DictionaryConvert.floatValue(Config, "bonus", 0f);

        IsHot = DictionaryConvert.boolValue(Config, "isHot", false);
        LimitCount = DictionaryConvert.intValue(Config, "limitCount", 0);

        ProductIdentifier = DictionaryConvert.stringValue(Config, "productIdentifier", null);
        // The stored integer is cast straight to Unity IAP's ProductType, so the config must use
        // that enum's numeric values; a missing key gives 0.
        ProductType = (ProductType)DictionaryConvert.intValue(Config, "productType", 0);

        // A fresh table is built on every reload, so levels from an earlier config do not remain.
        LevelRewards = new Dictionary<int, ShopLevelRewardConfig>();
        Dictionary<string, object> levelRewardRawData = DictionaryConvert.dictionaryValue(Config, "levelRewards", (Dictionary<string, object>)null);

        if (!DictionaryConvert.isEmpty(levelRewardRawData))
        {
            foreach (KeyValuePair<string, object> item in levelRewardRawData)
            {
                ShopLevelRewardConfig shopLevelRewardConfig = new ShopLevelRewardConfig();

                // Keys are level numbers stored as strings and values are reward ids. Two keys
                // that convert to the same level make Dictionary.Add throw.
                shopLevelRewardConfig.Level = ObjectConvert.toInt(item.Key, 0);
                shopLevelRewardConfig.RewardId = ObjectConvert.toInt(item.Value, 0);

                LevelRewards.Add(shopLevelRewardConfig.Level, shopLevelRewardConfig);
            }
        }
    }
}
