/*
 * Loads resource configs from the JSON "config" section and builds one ResourceData per configured
 * id. Each one is taken from the saved "main" section, then from the config's initData.main, and
 * failing both from just its id. Saving writes every resource's Data back under "main", keyed by
 * the id as a string.
 */
using System.Collections.Generic;

internal sealed class ResourceDataHandler : DataHandler<ResourceDataHandler>
{
    public const string WebSocketModuleResource         = "Resource";
    private Dictionary<int, ResourceConfig> _resourceConfigs;
  private Dictionary<int, ResourceData> _resourceDatas;


    public Dictionary<int, ResourceData> resourceDatas { get { return _resourceDatas; } }

    protected override void OnInit()
    {
        _resourceConfigs = new Dictionary<int, ResourceConfig>();
        _resourceDatas   = new Dictionary<int, ResourceData>();
        _configRelativeURL = "resource.json";
        _tableName 		= "resource";
    }

    public override void CleanCacheData()
    {
        _resourceDatas.Clear();
        ConfigHandler<ObjectDataHandler>.Instance.CleanDataByType("resource");
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        _resourceConfigs.Clear();

        // Keys are id strings, converted to int for lookups.
        var dictionary = _config.dictionaryValue("config", null);

        foreach (var pair in dictionary)
        {
            var data = new ResourceConfig();
            _resourceConfigs.Add(pair.Key.toInt(), data);

            data.ReloadConfig(pair.Value.toDictionary());
        }
    }
  protected override void OnLoadUserData()
  {
 	// Dictionary.Add throws on a key that is already present, so CleanCacheData must empty
 	// _resourceDatas before user data is loaded again.
 	var config = _config.dictionaryValue("config", null);
       var main   = _userData.dictionaryValue("main", null);

       foreach (var pair in config)
       {
           var item = new ResourceData();
           _resourceDatas.Add(pair.Key.toInt(), item);
           object data = null;
           // Saved data wins; otherwise the config's initData.main entry is used, and otherwise a
           // dictionary holding only the id.
           if(main != null && main.TryGetValue(pair.Key, out data))
           {
             item.ReloadData(data.toDictionary());
           }
           else
           {
             var initData = _config.dictionaryValue("initData", null).dictionaryValue("main", null).dictionaryValue(pair.Key, null);
             if(initData == null)
             {
               initData = new Dictionary<string, object>{ {"id", pair.Key } };
             }
             item.ReloadData(initData);
           }
           
       }
  }


    public override void SaveCacheData()
    {
        var data = _userData.dictionaryValue("main", null);
        // A save without a "main" section gets a new one.
        if (data == null) {
          data = new Dictionary<string, object> { };
          _userData["main"] = data;
        }
        foreach (var pair in _resourceDatas)
        {
            // Every resource is written, including ones still at their initial values.
            data[pair.Key.ToString()] = pair.Value.Data;
        }
        base.SaveCacheData();
    }

    public ResourceConfig GetCacheConfig(int id)
    {
        return _resourceConfigs.objectValue(id, null);
    }
    public ResourceData GetCacheData(int id)
    {
        return _resourceDatas.objectValue(id, null);
    }

    public bool CheckEnough(int id, double cost)
    {
        var data = GetCacheData(id);
        return data.CheckEnough(cost);
    }
    public double GetLackCount(int id, double cost)
    {
        var data = GetCacheData(id);
        return data.GetLackCount(cost);
    }
  public void resetResource(int id)
  {
    var data = GetCacheData(id);
    // Reloads from initData.main only, with no fallback to an id-only dictionary as on load.
    var initData = _config.dictionaryValue("initData", null).dictionaryValue("main", null).dictionaryValue(id.ToString(), null);
    data.ReloadData(initData);
  }
}
