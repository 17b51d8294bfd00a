/*
 * Loads the plate configuration from protobuf bytes and keeps a fixed array of MaxCount plate
 * slots. Each slot is indexed by id - 1 and filled from the saved "list", and every slot the save
 * does not list starts locked. After loading, it builds a per-level plate-count table up to the
 * user's maximum level and writes the full slot list back into the user data.
 */
using System.Collections.Generic;
using Google.Protobuf;

sealed internal class PlateDataHandler : DataHandler<PlateDataHandler>
{
    public const string SystemName = "plate";
    public PlateData[]                          plateDatas { get; private set; }
    public PlateConfigRoot                           ConfigRoot { get; private set; }
    public Dictionary<int, PlateCountConfig>    plateCountConfigs;

    protected override void OnInit()
    {
        _configRelativeURL      = "plate.bytes";
        _tableName              = SystemName;
        hasTableExtraPrefix     = true;
        hasConfigExtraPrefix    = true;
        isProtobuf              = true;

        plateCountConfigs = new Dictionary<int, PlateCountConfig>();
    }

    public override void CleanCacheData()
    {
        plateDatas = null;
        // Also asks ObjectDataHandler to clear its "resource" data.
        ConfigHandler<ObjectDataHandler>.Instance.CleanDataByType("resource");
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        ConfigRoot = PlateConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }

    protected override void OnLoadUserData()
    {
        // Needs ConfigRoot, so OnLoadConfig must have run.
        plateDatas = new PlateData[ConfigRoot.MaxCount];

        var list = _userData.listValue("list", null);
        if (list != null)
        {
            foreach (var data in list)
            {
                var plateData = new PlateData();
                plateData.ReloadData(data.toDictionary());
                // Ids are 1-based, so id 3 goes into slot 2; a saved id outside 1..MaxCount would
                // make this index throw.
                plateDatas[plateData.id - 1] = plateData;
            }
        }
        // Slots the save does not list (every slot for a new save) start locked.
        for (int i = 0; i < plateDatas.Length; i++)
        {
            if (plateDatas[i] == null)
                plateDatas[i] = new PlateData(i + 1, PlateStatus.Lock, 0);
        }
        // Runs after every slot exists, because cacheUserData calls toDictionary on each slot.
        onLoadCountConfig();
        cacheUserData();
    }

    public override void SaveCacheData()
    {
        // Slots missing from a saved list shorter than MaxCount are filled with locked defaults
        // on load, so none are null here or in cacheUserData.
        foreach (var data in plateDatas)
            data.toDictionary();
        base.SaveCacheData();
    }

    public void cacheUserData()
    {
        var list = new List<object>();
        foreach (var data in plateDatas)
        {
            list.Add(data.toDictionary());
        }
        _userData["list"] = list;
    }

    public PlateData GetCacheData(int id)
    {
        // Takes a 1-based id, as on load.
        return plateDatas[(id - 1)];
    }

    void onLoadCountConfig() {
        plateCountConfigs.Clear();

        int count = 0;
        int prevCount = 0;
        // Builds a count for each level from 1 to MaxUserLevel, carrying the last configured count
        // over levels missing from the config. For example, Count {1:2, 3:4} with max level 4
        // gives counts 2, 2, 4, 4 and diffs 0, 0, 2, 0; if level 1 is missing, counts start at 0.
        for (var i=0; i<DataHandler<UserDataHandler>.Instance.GameUserData.MaxUserLevel; i++) {
            var level = i + 1;
            if(!ConfigRoot.Count.TryGetValue(level, out count)) {
                count = prevCount;
            }
            var config = new PlateCountConfig();
            config.level = level;
            config.count = count;
            config.prevCountDiff = i == 0 ? 0 : count - prevCount;
            prevCount = count;
            plateCountConfigs[level] = config;
        }
    }
}
