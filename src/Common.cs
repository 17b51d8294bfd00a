/*
 * Gathers small helpers: localized text lookup, the current language and other settings stored in
 * UserDefaultsDataHandler.userData, logging, and a check on screen shape.
 */
using FairyGUI;
using UnityEngine;

public static class Common
{
    private const string CurrentLanguageKey = "CurrentLanguage";
    private const string DefaultLanguage = "en";

    public static string LocalizedStringForKey(this string key, bool format = false)
    {
        // The format flag is accepted but not used; the key goes straight to the localization
        // table.
        return ConfigHandler<LocalizableDataHandler>.Instance.GetString(key);
    }

    public static string localized(this string key, bool format = false)
    {
        return LocalizedStringForKey(key, format);
    }

    public static string GetCurrentLanguage()
    {
        string lang = StringFromUserDefaults(CurrentLanguageKey);
        // Falls back to en when nothing is stored or the stored value is empty.
        return string.IsNullOrEmpty(lang) ? DefaultLanguage : lang;
    }

    public static void SetCurrentLanguage(string fileName)
    {
        SetStringToUserDefaults(fileName, CurrentLanguageKey);
    }

    public static bool IsChineseLanguage()
    {
        // Any code starting with zh counts, for example zh-Hans or zh-TW.
        return GetCurrentLanguage().StartsWith("zh");
    }

    public static string StringFromUserDefaults(string key)
    {
        return DictionaryConvert.stringValue(UserDefaultsDataHandler.Instance.userData, key, string.Empty);
    }

    /// <summary>
    /// The argument order is value first, key second.
    /// </summary>
    public static void SetStringToUserDefaults(string value, string key)
    {
        SetUserDefault(key, value);
    }

    public static bool BoolFromUserDefaults(string key)
    {
        return DictionaryConvert.boolValue(UserDefaultsDataHandler.Instance.userData, key, false);
    }

    public static void SetBoolToUserDefaults(bool value, string key)
    {
        SetUserDefault(key, value);
    }

    private static void SetUserDefault(string key, object value)
    {
        // Every setter writes and saves at once, so each call persists the whole user-defaults
        // data.
        UserDefaultsDataHandler.Instance.userData[key] = value;
        UserDefaultsDataHandler.Instance.SaveCacheData();
    }

    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void PropertyTestLog(string message)
    {
        Debug.Log(string.Format("{0} {1:F3}", message, Time.realtimeSinceStartup));
    }

    public static bool CheckIsIPhone10()
    {
        // Checks for a tall iPhone screen. For example, 2436 by 1125 gives about 2.17, which is
        // above 2.1, while a 16:9 screen gives about 1.78.
        return Application.platform == RuntimePlatform.IPhonePlayer && (float)Screen.height / Screen.width > 2.1f;
    }

    public static void ChangeGraphicsLayer(this DisplayObject displayObject, string layer)
    {
        displayObject.sortingLayer = layer;
    }
}
