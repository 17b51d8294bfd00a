/*
 * Base class for config singletons. LoadConfig finds the asset, hands it to the virtual
 * OnLoadConfig and marks the handler loaded. Subclasses set the file name and flags in OnInit.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads Resources/Config/[ExtraPrefix]name: JSON into _config, or the raw asset for protobuf
/// handlers, which parse textAsset.bytes in their OnLoadConfig.
/// </summary>
public class ConfigHandler<T> : SingletonData<T>, IConfigHandler where T : ConfigHandler<T>, new()
{
    protected Dictionary<string, object> _config;
    protected string _configRelativeURL;
    protected bool isProtobuf;
    protected bool hasConfigExtraPrefix;

    public bool loadAsync { get; set; }
    public bool configLoaded { get; set; }

    public void LoadConfig()
    {
        // Cleared first, so if OnLoadConfig throws, configLoaded stays false.
        configLoaded = false;
        TextAsset textAsset = null;
        if (!string.IsNullOrEmpty(_configRelativeURL))
        {
            var prefix = hasConfigExtraPrefix ? DataHandlerUtils.ExtraPrefix : string.Empty;
            // Resources paths drop the extension. For example, cost.json becomes Config/cost, or
            // Config/ plus ExtraPrefix plus cost when the prefix flag is on.
            textAsset = Resources.Load<TextAsset>("Config/" + prefix + Path.ChangeExtension(_configRelativeURL, null));
        }
        OnLoadConfig(textAsset);
        configLoaded = true;
    }

    protected virtual void OnLoadConfig(TextAsset textAsset)
    {
        // A handler with no URL, no asset, or the protobuf flag gets an empty dictionary rather
        // than null.
        _config = isProtobuf || textAsset == null
            ? new Dictionary<string, object>()
            : JsonParse.DeserializeObject<Dictionary<string, object>>(textAsset.text);
    }

    public virtual void ChangeLanguage()
    {
    }

    public virtual void RemoveDelegate()
    {
    }
}
