/*
 * Contracts shared across the game: config and data handlers, countable resources, popup windows,
 * reloadable data and per-unit extra config lookups. IDataHandler extends IConfigHandler, so every
 * data handler also carries the config loading and language members. IObjectCount extends IObject,
 * so countable resources also expose their ObjectConfig.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// It has no access modifier, so it is internal and visible only inside this assembly.
/// </summary>
interface IBoard
{
    void SetText(string str);
    string GetText();
}

public interface IConfigHandler
{
    bool loadAsync { get; set; }
    bool configLoaded { get; set; }
    void LoadConfig();
    void ChangeLanguage();
    void RemoveDelegate();
}

public interface IDataHandler : IConfigHandler
{
    void LoadUserData();
    void ReloadUserData();
    void CleanCacheData();
    void SaveCacheData();
    void DropDB();
    void ReloadUserDataByPrefix();
    void ReloadConfigByPrefix();
    void ClearGameDataByPrefix();
}

public interface IObject
{
    ObjectConfig GetObjectData { get; }
}

public interface IObjectCount : IObject
{
    /// <summary>
    /// Counts and costs are doubles, so amounts beyond the range of int can still be compared.
    /// </summary>
    double count { get; }
    bool CheckEnough(double cost);
    double GetLackCount(double cost);
}

public interface IPopupWindow
{
    GComponent MainNode { get; }
    bool HasBackgroundAlphaChannel { get; set; }
    string PackageName { get; set; }
    string ResourceName { get; set; }
    float BackgroundAlpha { get; set; }
    bool CanAppQuit { get; set; }
    bool ProhibitAppQuit { get; set; }
    bool OnShowWindow { get; set; }
    bool CanQuit();
    /// <summary>
    /// The callback is optional and uses the OnRemovedFromStageEvent delegate declared alongside
    /// the enums.
    /// </summary>
    void CloseWindowDoEvent(OnRemovedFromStageEvent removedFromStageEvent = null);
    void addRemovedFromStageEvent(OnRemovedFromStageEvent removedFromStageEvent = null);
}

public interface IReloadData
{
    Dictionary<string, object> Data { get; }
    void ReloadData(Dictionary<string, object> data);
}

/// <summary>
/// Each typed getter takes a fallback, which the caller receives when a key cannot supply a value;
/// optional defaults are fixed into the call site at compile time.
/// </summary>
public interface IUnitConfigData
{
    object getOtherConfig(string key, object defaultValue = null);
    int getIntFromOtherConfig(string key, int defaultValue = 0);
    float getFloatFromOtherConfig(string key, float defaultValue = 0f);
    bool getBoolFromOtherConfig(string key, bool defaultValue = false);
    string getStringFromOtherConfig(string key, string defaultValue = null);
}
