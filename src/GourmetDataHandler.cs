/// <summary>
/// Holds the gourmet config and two saved player values. OnLoadConfig parses the config subtree of
/// the JSON file into a GourmetConfigGather, which is read through gourmetConfig. OnLoadUserData
/// restores expiredTime and multiple, each 0 when absent. CleanCacheData resets both to 0 in memory
/// only, and SaveCacheData writes them back into the user data before the base save.
/// </summary>
public sealed class GourmetDataHandler : DataHandler<GourmetDataHandler>
{
    private GourmetConfigGather _gourmetConfigGather;
    public double expiredTime;
    public float multiple;

    public GourmetConfigGather gourmetConfig
    {
        get
        {
            return _gourmetConfigGather;
        }
    }
    
    protected override void OnInit()
    {
        _configRelativeURL = "gourmet.json";
        _tableName = "gourmet";
        hasTableExtraPrefix = true;
        hasConfigExtraPrefix = true;
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        
        _gourmetConfigGather = new GourmetConfigGather();
        _gourmetConfigGather.ReloadConfig(DictionaryConvert.dictionaryValue(_config, "config", null as System.Collections.Generic.Dictionary<string, object>));
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        expiredTime = DictionaryConvert.doubleValue(_userData, "expiredTime", 0);
        multiple = DictionaryConvert.floatValue(_userData, "multiple", 0);
    }

    public override void CleanCacheData()
    {
        expiredTime = 0;
        multiple = 0;
    }

    public override void SaveCacheData()
    {
        _userData["expiredTime"] = expiredTime;
        _userData["multiple"] = multiple;
        base.SaveCacheData();
    }
}
