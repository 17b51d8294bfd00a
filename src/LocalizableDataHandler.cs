using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Languages and strings from localizable.json: {"languages": [{"fileName", "title"}],
/// "strings": {language: {key: text}}}. A language without its own text falls back to "en".
/// </summary>
public sealed class LocalizableDataHandler : ConfigHandler<LocalizableDataHandler>
{
    private List<LocalizableConfig> _languages = new List<LocalizableConfig>();
    private Dictionary<string, object> _strings;
    private Dictionary<string, object> _defaultStrings;

    public string TimeUnitS
    {
        get { return GetString("TimeUnitS"); }
    }

    public string TimeUnitH
    {
        get { return GetString("TimeUnitH"); }
    }

    protected override void OnInit()
    {
        _configRelativeURL = "localizable.json";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        _languages.Clear();
        foreach (var item in DictionaryConvert.listValue(_config, "languages", new List<object>()))
        {
            var language = ObjectConvert.toDictionary(item);
            _languages.Add(new LocalizableConfig
            {
                FileName = DictionaryConvert.stringValue(language, "fileName"),
                Title = DictionaryConvert.stringValue(language, "title")
            });
        }
        ReloadCurrentLocalizable();
    }

    public List<LocalizableConfig> GetLanguageList()
    {
        return _languages;
    }

    public bool IsSelectLanguageStatus(string fileName)
    {
        return fileName == Common.GetCurrentLanguage();
    }

    public void ReloadCurrentLocalizable()
    {
        var strings = DictionaryConvert.dictionaryValue(_config, "strings");
        _defaultStrings = DictionaryConvert.dictionaryValue(strings, "en");
        _strings = DictionaryConvert.dictionaryValue(strings, Common.GetCurrentLanguage()) ?? _defaultStrings;
    }

    /// <summary>
    /// Reads the strings file again and takes the current language's strings.
    /// </summary>
    public void ReloadFairyLocalizable()
    {
        LoadConfig();
    }

    /// <summary>
    /// The text of key in the current language, else in English, else the key itself.
    /// </summary>
    public string GetString(string key)
    {
        if (!configLoaded)
        {
            LoadConfig();
        }
        return DictionaryConvert.stringValue(_strings, key) ?? DictionaryConvert.stringValue(_defaultStrings, key) ?? key;
    }
}
