/*
 * Holds one resource type's settings: id, asset path, cooldown and count, a limit, and the
 * matching ObjectConfig. ReloadConfig fills these from a dictionary and looks up the ObjectConfig
 * by type "resource" and the new Id. FullUrl resolves the path lazily, the same way ObjectConfig
 * does.
 */
using FairyGUI;
using System.Collections.Generic;

public class ResourceConfig
{
    private Dictionary<string, object> _config;

    public ResourceConfig(){ }

    public int Id { get; private set; }
    private string Url { get; set; }
    public int Cooldown { get; private set; }
    public int CooldownCount { get; private set; }

    public long Limit;

    public ObjectConfig ObjectConfig { get; private set; }

    private string _fullUrl;
    public string FullUrl
    {
        get
        {
            // Url must already have been set by ReloadConfig; the first resolved path is cached
            // and is kept across later reloads.
            if(string.IsNullOrEmpty(_fullUrl))
            {
                if(Url.StartsWith(CacheUtils.URL_PREFIX))
                {
                    _fullUrl = UIPackage.NormalizeURL(Url);
                }
                else
                {
                    _fullUrl = SingletonData<FileUtils>.Instance.GetFullPath(Url);
                }
            }
            return _fullUrl;
        }
    }

    public void ReloadConfig(Dictionary<string, object> config)
    {
        // When DictionaryConvert.isEmpty reports the input empty, every previous value is kept.
        if(DictionaryConvert.isEmpty(config))
        {
            return;
        }
        this._config = config;
        Id = DictionaryConvert.intValue(_config, "id");
        Url = DictionaryConvert.stringValue(_config, "url");
        CooldownCount = DictionaryConvert.intValue(_config, "count", 1);
        Cooldown = DictionaryConvert.intValue(_config, "cooldown");

        // Runs after Id is assigned, because the lookup is keyed on the new Id.
        ObjectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("resource", Id);

        Limit = DictionaryConvert.longValue(_config, "limit", 0);
    }
}
