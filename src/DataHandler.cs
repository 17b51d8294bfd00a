/*
 * Loads, holds and saves one dictionary of user data, picking DatabaseManager or PlayerPrefsUtils
 * by _dataSaveType for every load, save and delete. Subclasses set _tableName and _dataSaveType
 * before the first load. LoadUserData fills _userData and then calls OnLoadUserData so subclasses
 * can read their fields from it. SetUserData writes into the dictionary and by default saves all
 * of it at once; with saveNow false the change stays in memory until SaveCacheData or a later
 * save. The ByPrefix methods act only on handlers whose table or config carries
 * DataHandlerUtils.ExtraPrefix.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps one user-data document per table ([ExtraPrefix]table with hasTableExtraPrefix) in the
/// store chosen by _dataSaveType.
/// </summary>
public class DataHandler<T> : ConfigHandler<T>, IDataHandler where T : DataHandler<T>, new()
{
    protected Dictionary<string, object> _userData = new Dictionary<string, object>();
    protected string _tableName;
    /// <summary>
    /// Subclasses switch this before loading, as FacebookManager does in OnInit; a switch after
    /// loading points later saves at the other store.
    /// </summary>
    protected DataSaveType _dataSaveType = DataSaveType.PlayerPref;
    protected bool hasTableExtraPrefix;

    public Dictionary<string, object> userData
    {
        get { return _userData; }
    }

    private string TableName
    {
        // The prefix is read on every access, so changing DataHandlerUtils.ExtraPrefix moves later
        // loads, saves and deletes to another table: prefix "X" with table "shop" gives "Xshop".
        get { return hasTableExtraPrefix ? DataHandlerUtils.ExtraPrefix + _tableName : _tableName; }
    }

    public virtual void LoadUserData()
    {
        var data = _dataSaveType == DataSaveType.DB ? DatabaseManager.Instance.Load(TableName) : PlayerPrefsUtils.Load(TableName);
        // A store with no table yields an empty dictionary, so _userData is never null after a
        // load.
        _userData = data ?? new Dictionary<string, object>();
        OnLoadUserData();
    }

    protected virtual void OnLoadUserData()
    {
    }

    public void ReloadUserData()
    {
        // CleanCacheData runs first so subclasses drop cached state before LoadUserData refills
        // it.
        CleanCacheData();
        LoadUserData();
    }

    public virtual void CleanCacheData()
    {
    }

    public virtual void SaveCacheData()
    {
        SaveUserData();
    }

    /// <summary>
    /// The whole dictionary is written each time, not just the changed keys.
    /// </summary>
    protected void SaveUserData()
    {
        if (_dataSaveType == DataSaveType.DB)
        {
            DatabaseManager.Instance.Save(TableName, _userData);
        }
        else
        {
            PlayerPrefsUtils.Save(TableName, _userData);
        }
    }

    protected void SetUserData(string key, object value, bool saveNow = true)
    {
        _userData[key] = value;
        if (saveNow)
        {
            SaveUserData();
        }
    }

    public virtual void DropDB()
    {
        // DropDB does not call OnLoadUserData, so fields a subclass read from the old data keep
        // their values until the next load.
        _userData = new Dictionary<string, object>();
        DeleteTable();
    }

    private void DeleteTable()
    {
        if (_dataSaveType == DataSaveType.DB)
        {
            DatabaseManager.Instance.Delete(TableName);
        }
        else
        {
            PlayerPrefsUtils.Delete(TableName);
        }
    }

    public void ReloadUserDataByPrefix()
    {
        if (hasTableExtraPrefix)
        {
            ReloadUserData();
        }
    }

    public void ReloadConfigByPrefix()
    {
        if (hasConfigExtraPrefix)
        {
            LoadConfig();
        }
    }

    public void ClearGameDataByPrefix()
    {
        if (hasTableExtraPrefix)
        {
            // Same as DropDB but only for prefixed tables, so main-city tables are left untouched.
            _userData = new Dictionary<string, object>();
            DeleteTable();
        }
    }
}
