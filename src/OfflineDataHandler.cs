/*
 * Loads the offline configuration from JSON into an OfflineConfig; user-data loading and saving
 * are left to the base handler.
 */
using UnityEngine;


public sealed class OfflineDataHandler : DataHandler<OfflineDataHandler>
{
    private OfflineConfig _offlineConfig    = null;
    public double originOfflineAddGold      = 0;
    public double offlineAddGold            = 0;
    public int resourceGoldKey              = 0;

    public OfflineConfig offlineConfig { get { return _offlineConfig; } }

    protected override void OnInit()
    {
        _configRelativeURL  = "offline.json";
        _tableName          = "offline";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        _offlineConfig = new OfflineConfig();
        // Runs after base.OnLoadConfig, whose _config it reads.
        _offlineConfig.ReloadConfig(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
    }

    public override void CleanCacheData()
    {
    }

    public override void SaveCacheData()
    {
        base.SaveCacheData();
    }
}
