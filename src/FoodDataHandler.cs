/*
 * Tracks the player's food items: owned instances keyed by instance id, per-food-id totals,
 * production records and a per-level circle table derived from the protobuf food config.
 * OnLoadUserData needs the config already parsed and the user level limit available. It builds the
 * circle table first, then restores instances, counts and production records, and sets
 * currentMaxId to the highest food id owned. getNextFoodData only creates an item and gives it an
 * id, so the item must be registered with addFood. SaveCacheData writes instances, production
 * records and the instance counter back, and FoodSource supplies the source codes and their plate
 * types.
 */
using Google.Protobuf.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 菜肴来源主要用于统计。
/// </summary>
public class FoodSource
{
    /// <summary>
    /// Values of 1000 and above form ranges, such as 1000–1999 or 2000–2999. Chef10, Chef11 and
    /// Chef101–106 lie within the Chef range.
    /// </summary>
    public const int None = 0;
    /// <summary>
    /// Codes below 1000 are single sources. From 1000, each block of a thousand groups chef-related
    /// sources, with the block base as the generic value and the matching ...Max constant as its
    /// top.
    /// </summary>
    public const int Compound = 1;
    public const int Buy = 2;
    public const int Produce = 3;
    public const int Reward = 4;
    public const int QuickBuy = 5;
    public const int Guide = 6;
    public const int Gourmet = 7;
    
    /// <summary>
    /// Within each block, suffixes 1–11 sit at base+1..base+11 and suffixes 101–106 at
    /// base+101..base+106; for example, Chef101 is 1101 and ChefUpgrade106 is 2106.
    /// </summary>
    public const int Chef = 1000;

        public const int Chef1 = 1001;

        public const int Chef2 = 1002;

        public const int Chef3 = 1003;

        public const int Chef4 = 1004;

        public const int Chef5 = 1005;

        public const int Chef6 = 1006;
        
        public const int Chef7 = 1007;
        public const int Chef8 = 1008;
        public const int Chef9 = 1009;
        public const int Chef10 = 1010;
        public const int Chef11 = 1011;

        //小朋友 VIP 会员
        public const int Chef101 = 1101;
        public const int Chef102 = 1102;
        public const int Chef103 = 1103;
        public const int Chef104 = 1104;
        public const int Chef105 = 1105;
        public const int Chef106 = 1106;

        public const int ChefMax = 1999;
    
    public const int ChefUpgrade = 2000;

        public const int ChefUpgrade1 = 2001;

        public const int ChefUpgrade2 = 2002;

        public const int ChefUpgrade3 = 2003;

        public const int ChefUpgrade4 = 2004;

        public const int ChefUpgrade5 = 2005;

        public const int ChefUpgrade6 = 2006;

        public const int ChefUpgrade7 = 2007;

        public const int ChefUpgrade8 = 2008;

        public const int ChefUpgrade9 = 2009;

        public const int ChefUpgrade10 = 2010;

        public const int ChefUpgrade11 = 2011;

        public const int ChefUpgrade101 = 2101;

        public const int ChefUpgrade102 = 2102;

        public const int ChefUpgrade103 = 2103;

        public const int ChefUpgrade104 = 2104;

        public const int ChefUpgrade105 = 2105;

        public const int ChefUpgrade106 = 2106;

        public const int ChefUpgradeMax = 2999;
    
    public const int ChefProduceGoldPlate = 3000; //ChefProduce
    
        public const int ChefProduceGoldPlate1 = 3001;
    
        public const int ChefProduceGoldPlate2 = 3002;
    
        public const int ChefProduceGoldPlate3 = 3003;
    
        public const int ChefProduceGoldPlate4 = 3004;
    
        public const int ChefProduceGoldPlate5 = 3005;
    
        public const int ChefProduceGoldPlate6 = 3006;
        
        public const int ChefProduceGoldPlate7 = 3007;
        public const int ChefProduceGoldPlate8 = 3008;
        public const int ChefProduceGoldPlate9 = 3009;
        public const int ChefProduceGoldPlate10 = 3010;
        public const int ChefProduceGoldPlate11 = 3011;

        public const int ChefProduceGoldPlate101 = 3101;

        public const int ChefProduceGoldPlate102 = 3102;

        public const int ChefProduceGoldPlate103 = 3103;

        public const int ChefProduceGoldPlate104 = 3104;

        public const int ChefProduceGoldPlate105 = 3105;

        public const int ChefProduceGoldPlate106 = 3106;

        public const int ChefProduceGoldPlateMax = 3999;
    
    public const int ChefProduceUpgrade = 4000;
    
        public const int ChefProduceUpgrade1 = 4001;
    
        public const int ChefProduceUpgrade2 = 4002;
    
        public const int ChefProduceUpgrade3 = 4003;
    
        public const int ChefProduceUpgrade4 = 4004;
    
        public const int ChefProduceUpgrade5 = 4005;
    
        public const int ChefProduceUpgrade6 = 4006;
        
        public const int ChefProduceUpgrade7 = 4007;

        public const int ChefProduceUpgrade8 = 4008;

        public const int ChefProduceUpgrade9 = 4009;

        public const int ChefProduceUpgrade10 = 4010;

        public const int ChefProduceUpgrade11 = 4011;

        public const int ChefProduceUpgrade101 = 4101;

        public const int ChefProduceUpgrade102 = 4102;

        public const int ChefProduceUpgrade103 = 4103;

        public const int ChefProduceUpgrade104 = 4104;

        public const int ChefProduceUpgrade105 = 4105;

        public const int ChefProduceUpgrade106 = 4106;

        public const int ChefProduceUpgradeMax = 4999;
    
    public static int PlateTypeGold = 1;//金色盘子
    public static int PlateTypeSilver = 2;//银色盘子

    /// <summary>
    /// Maps a source code to its plate, and only Produce and Guide give silver. Compound, QuickBuy,
    /// Gourmet, the Chef block and the four ...Max values have no entry, so look-ups for them need
    /// TryGetValue or ContainsKey.
    /// </summary>
    public static Dictionary<int, int> PlateTypes = new Dictionary<int, int>()
    {
        {Buy, PlateTypeGold},
        {Produce, PlateTypeSilver},
        {Reward, PlateTypeGold},
        {Guide, PlateTypeSilver},

        {ChefProduceUpgrade, PlateTypeGold},
        {ChefProduceUpgrade1, PlateTypeGold},
        {ChefProduceUpgrade2, PlateTypeGold},
        {ChefProduceUpgrade3, PlateTypeGold},
        {ChefProduceUpgrade4, PlateTypeGold},
        {ChefProduceUpgrade5, PlateTypeGold},
        {ChefProduceUpgrade6, PlateTypeGold},
        {ChefProduceUpgrade7, PlateTypeGold},
        {ChefProduceUpgrade8, PlateTypeGold},
        {ChefProduceUpgrade9, PlateTypeGold},
        {ChefProduceUpgrade10, PlateTypeGold},
        {ChefProduceUpgrade11, PlateTypeGold},
        {ChefProduceUpgrade101, PlateTypeGold},
        {ChefProduceUpgrade102, PlateTypeGold},
        {ChefProduceUpgrade103, PlateTypeGold},
        {ChefProduceUpgrade104, PlateTypeGold},
        {ChefProduceUpgrade105, PlateTypeGold},
        {ChefProduceUpgrade106, PlateTypeGold},

        {ChefUpgrade, PlateTypeGold},
        {ChefUpgrade1, PlateTypeGold},
        {ChefUpgrade2, PlateTypeGold},
        {ChefUpgrade3, PlateTypeGold},
        {ChefUpgrade4, PlateTypeGold},
        {ChefUpgrade5, PlateTypeGold},
        {ChefUpgrade6, PlateTypeGold},
        {ChefUpgrade7, PlateTypeGold},
        {ChefUpgrade8, PlateTypeGold},
        {ChefUpgrade9, PlateTypeGold},

        {ChefUpgrade10, PlateTypeGold},
        {ChefUpgrade11, PlateTypeGold},

        {ChefUpgrade101, PlateTypeGold},

        {ChefUpgrade102, PlateTypeGold},

        {ChefUpgrade103, PlateTypeGold},

        {ChefUpgrade104, PlateTypeGold},

        {ChefUpgrade105, PlateTypeGold},

        {ChefUpgrade106, PlateTypeGold},

        {ChefProduceGoldPlate, PlateTypeGold},
        {ChefProduceGoldPlate1, PlateTypeGold},
        {ChefProduceGoldPlate2, PlateTypeGold},
        {ChefProduceGoldPlate3, PlateTypeGold},
        {ChefProduceGoldPlate4, PlateTypeGold},
        {ChefProduceGoldPlate5, PlateTypeGold},
        {ChefProduceGoldPlate6, PlateTypeGold},
        {ChefProduceGoldPlate7, PlateTypeGold},
        {ChefProduceGoldPlate8, PlateTypeGold},
        {ChefProduceGoldPlate9, PlateTypeGold},

        {ChefProduceGoldPlate10, PlateTypeGold},

        {ChefProduceGoldPlate11, PlateTypeGold},

        {ChefProduceGoldPlate101, PlateTypeGold},

        {ChefProduceGoldPlate102, PlateTypeGold},

        {ChefProduceGoldPlate103, PlateTypeGold},

        {ChefProduceGoldPlate104, PlateTypeGold},

        {ChefProduceGoldPlate105, PlateTypeGold},

        {ChefProduceGoldPlate106, PlateTypeGold},
    };
    
    /// <summary>
    /// Holds only Buy and QuickBuy; callers test a source against it with Contains.
    /// </summary>
    public static HashSet<int> CountFoodSources = new HashSet<int>()
    {
        Buy,
        QuickBuy,
    };
}

internal sealed class FoodDataHandler : DataHandler<FoodDataHandler>
{
    /// <summary>
    /// Owned food instances keyed by instanceId, not by food id.
    /// </summary>
    private Dictionary<int, FoodData> _foodDatas;
    /// <summary>
    /// Last instance id handed out; getNextFoodData increments it before use, and SaveCacheData
    /// persists it under maxInstanceId.
    /// </summary>
    private int _currentMaxInstanceId;
    
    /// <summary>
    /// Highest food id among loaded instances, at least 1; it drives propertyConfig,
    /// getCurrentBuyId and getCurrentStage.
    /// </summary>
    public int currentMaxId;
    /// <summary>
    /// Per-food-id totals, mirrored in _foodCountCacheData, which holds the same values as strings
    /// keyed by the id's string form.
    /// </summary>
    public Dictionary<int, int> foodCounts;
    private Dictionary<string, object> _foodCountCacheData;
    
    /// <summary>
    /// A second per-id total, with its own string mirror in _foodActualCountCacheData, kept the
    /// same way as foodCounts.
    /// </summary>
    public Dictionary<int, int> foodActualCounts;
    private Dictionary<string, object> _foodActualCountCacheData;

    public Dictionary<int, FoodCircleConfig> foodCircleConfigs;
    
    private List<object> _foodCacheData;
    private List<object> _foodProduceCacheData;

    public string mainSceneOutput;
    
    public Dictionary<int, FoodData> foodDatas
    {
        get { return _foodDatas; }
    }
    
    public FoodConfigRoot ConfigRoot { get; private set;}
    public List<FoodProduceData> produceDatas { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "food.bytes";
        _tableName = "food";
        hasTableExtraPrefix = true;
        hasConfigExtraPrefix = true;
        isProtobuf = true;
        _foodDatas = new Dictionary<int, FoodData>();
        foodCounts = new Dictionary<int, int>();
        foodActualCounts = new Dictionary<int, int>();
        foodCircleConfigs = new Dictionary<int, FoodCircleConfig>();
        produceDatas = new List<FoodProduceData>();
        
        _foodCacheData = new List<object>();
        _foodProduceCacheData = new List<object>();
    }

    public override void CleanCacheData()
    {
        // While these two are null, addFoodCount and addFoodActualCount throw until OnLoadUserData
        // recreates them.
        _foodCountCacheData = null;
        _foodActualCountCacheData = null;
        _foodDatas.Clear();
        foodCounts.Clear();
        foodActualCounts.Clear();
        produceDatas.Clear();

        ConfigHandler<ObjectDataHandler>.Instance.CleanDataByType("resource");
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        ConfigRoot = FoodConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }

    protected override void OnLoadUserData()
    {
        // 加载菜肴解锁升级配置。
        onLoadCircleDataConfig();
         
        // instance id start from 1
        _currentMaxInstanceId = DictionaryConvert.intValue(_userData, "maxInstanceId", 1);
        // With no saved maxInstanceId the counter starts at 1, so the first instance created gets
        // id 2. currentMaxId restarts at 1 and is raised to the largest food id seen in the saved
        // list.
        currentMaxId = 1;
        
        var foodcachedatas = DictionaryConvert.listValue(_userData, "list", null as List<object>);
        if (foodcachedatas != null)
        {
            foreach (var foodcachedata in foodcachedatas)
            {
                var foodCacheData = new FoodData();
                foodCacheData.ReloadData(ObjectConvert.toDictionary(foodcachedata));
                // Instances are keyed by instanceId, so a saved entry with a duplicate instance id
                // replaces the earlier one.
                _foodDatas[foodCacheData.instanceId] = foodCacheData;
                currentMaxId = Mathf.Max(currentMaxId, foodCacheData.id);
            }
        }

        // A missing count map is created and stored in the user data so that later writes through
        // the mirror are saved; an existing one is parsed into an int map.
        _foodCountCacheData = DictionaryConvert.dictionaryValue(_userData, "count", null as Dictionary<string, object>);
        if (_foodCountCacheData == null)
        {
            _foodCountCacheData = new Dictionary<string, object>();
            _userData["count"] = _foodCountCacheData;
        }
        else
        {
            foreach (var keyValuePair in _foodCountCacheData)
            {
                foodCounts[ObjectConvert.toInt(keyValuePair.Key)] = ObjectConvert.toInt(keyValuePair.Value);
            }
        }
        
        _foodActualCountCacheData = DictionaryConvert.dictionaryValue(_userData, "actualCount", null as Dictionary<string, object>);
        if (_foodActualCountCacheData == null)
        {
            _foodActualCountCacheData = new Dictionary<string, object>();
            _userData["actualCount"] = _foodActualCountCacheData;
        }
        else
        {
            foreach (var keyValuePair in _foodActualCountCacheData)
            {
                foodActualCounts[ObjectConvert.toInt(keyValuePair.Key)] = ObjectConvert.toInt(keyValuePair.Value);
            }
        }
        
        // 加载菜肴生产数据
        produceDatas.Clear();
        // The list was cleared just above, so a repeat load replaces the production records rather
        // than appending to them.
        var foodProduceCacheData = DictionaryConvert.listValue(_userData, "produceData", null as List<object>);
        if (foodProduceCacheData != null)
        {
            foreach (var foodProduceCache in foodProduceCacheData)
            {
                var foodProduceData = new FoodProduceData();
                foodProduceData.ReloadData(ObjectConvert.toDictionary(foodProduceCache));
                produceDatas.Add(foodProduceData);
            }
        }

        
    }

    private void onLoadCircleDataConfig()
    {
        foodCircleConfigs.Clear();
        var circleCount = 0;
        var prevCircleCount = 0;
        // Builds one entry per level from 1 to MaxUserLevel. A level absent from CircleCount
        // inherits the previous level's count (0 before any entry), and prevCircleDiff holds the
        // rise from the previous level, 0 for level 1. Example: CircleCount {1:2, 3:5} with
        // MaxUserLevel 4 gives counts 2, 2, 5, 5 and diffs 0, 0, 3, 0.
        for (int i = 0; i < DataHandler<UserDataHandler>.Instance.GameUserData.MaxUserLevel; i++)
        {
            var level = i + 1;
            if (!ConfigRoot.CircleCount.TryGetValue(level, out circleCount))
            {
                circleCount = prevCircleCount;
            }
            
            FoodCircleConfig foodCircleConfig = new FoodCircleConfig();
            foodCircleConfig.level = level;
            foodCircleConfig.circleCount = circleCount;
            foodCircleConfig.prevCircleDiff = i == 0 ? 0 : (circleCount - prevCircleCount);

            prevCircleCount = circleCount;

            foodCircleConfigs[level] = foodCircleConfig;
        }
        
    }

    /// <summary>
    /// 获取下一个解锁的菜肴
    /// </summary>
    /// <param name="id">产出解锁设施id</param>
    public FoodData getNextFoodData(int id, int source)
    {
        // The counter advances even though the returned item is not stored. addFood must register
        // the item, and SaveCacheData keeps the counter so ids are not reused after reload.
        _currentMaxInstanceId++;
        
        if(id == 0)
        {
            // Id 0 means the buy id from the property entry of currentMaxId.
            id = getCurrentBuyId;
        }
        return new FoodData(_currentMaxInstanceId, 1, source, id);
    }

    public FoodPropertyConfig propertyConfig
    {
        get
        {
            return getPropertyConfig(currentMaxId);
        }
    }

    public FoodPropertyConfig getPropertyConfig(int foodId)
    {
        var propertyConfig = ConfigRoot.Property;
        // Food ids are 1-based while Property is 0-based, so food id n reads index n-1, clamped to
        // the list: id 0 reads the first entry, and any id past the end reads the last.
        return propertyConfig[Mathf.Clamp(foodId - 1 ,0,propertyConfig.Count-1)];
    }
    
    public int getCurrentBuyId
    {
        get
        {
            return propertyConfig.BuyId;
        }
    }

    public FoodData GetCacheData(int id)
    {
        return DictionaryConvert.objectValue<int, FoodData>(_foodDatas, id, null);
    }

    public void addFood(FoodData data, int source)
    {
        _foodDatas[data.instanceId] = data;
    }

    public void removeFood(FoodData data)
    {
        _foodDatas.Remove(data.instanceId);
    }

    public void addFoodCount(int id, int count = 1)
    {
        int foodCount = 0;
        foodCounts.TryGetValue(id, out foodCount);
        
        var newCount = foodCount + count;
        foodCounts[id] = newCount;
        // Example: if foodCounts[5] is 3, it becomes 4 and the mirror entry "5" becomes the string
        // "4"; an id not yet counted starts from 0.
        _foodCountCacheData[id.ToString()] = newCount.ToString();
    }
    
    public int addFoodActualCount(int id, int count = 1)
    {
        int foodCount = 0;
        foodActualCounts.TryGetValue(id, out foodCount);
        
        var newCount = foodCount + count;
        foodActualCounts[id] = newCount;
        _foodActualCountCacheData[id.ToString()] = newCount.ToString();
        
        // Returns the new total so callers can act on it without a second look-up.
        return newCount;
    }

    public override void SaveCacheData()
    {
        _userData["maxInstanceId"] = _currentMaxInstanceId;
        
        // The same list objects are cleared and refilled on each save, then stored again under
        // list and produceData.
        _foodCacheData.Clear();
        foreach (var keyValuePair in _foodDatas)
        {
            _foodCacheData.Add(keyValuePair.Value.toDictionary());
        }
        _userData["list"] = _foodCacheData;

        _foodProduceCacheData.Clear();
        foreach (var foodProduceData in produceDatas)
        {
            _foodProduceCacheData.Add(foodProduceData.toDictionary());
        }
        _userData["produceData"] = _foodProduceCacheData;
        
        base.SaveCacheData();
    }

    public int getCurrentStage
    {
        get { return propertyConfig.Stage;  }
    }

    /// <summary>
    /// Returns false only when id is at least currentMaxId, currentMaxId is below ConfigRoot.MaxId,
    /// the next food's stage is higher than the current one, and fewer than RaiseStageCount items
    /// of the current id are owned.
    /// </summary>
    public bool checkReachNextLevel(int id)
    {
        // 无限菜品时候什么也不用提示
        if (id < currentMaxId)
        {
            return true;
        }
        
        if (currentMaxId >= ConfigRoot.MaxId)
        {
            return true;
        }
        
        var lastStage = getCurrentStage;
        // Under the n-1 mapping of getPropertyConfig, Property[currentMaxId] is the entry for food
        // id currentMaxId + 1, so this compares the current stage with the next food's stage.
        var stage = ConfigRoot.Property[currentMaxId].Stage;

        if((lastStage >= stage))
        {
            return true;
        }
        
        // Example: with stages 1 then 2, RaiseStageCount 3 and currentMaxId 4, two owned items of
        // id 4 return false, and a third returns true.
        var countLevel = 0;
        foreach (var foodData in _foodDatas)
        {
            if (foodData.Value.id == currentMaxId)
            {
                countLevel++;
            }
        }

        return countLevel >= ConfigRoot.RaiseStageCount;
    }
}
