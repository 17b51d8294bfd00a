/*
 * Handler for the userDefaults table: OnInit names the table and loads its data, and DropDB saves
 * an empty dictionary in its place.
 */
using System.Collections.Generic;
using UnityEngine;

sealed class UserDefaultsDataHandler : DataHandler<UserDefaultsDataHandler>
{
    public UserDefaultsDataHandler()
    {

    }

    public override void DropDB()
    {
        _userData = new Dictionary<string, object>();
        SaveUserData();
    }

    protected override void OnInit()
    {
        _configRelativeURL = null;
        _tableName = "userDefaults";
        ReloadUserData();
    }
}
