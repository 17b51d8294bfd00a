/*
 * Holds the player's profile read from a dictionary: ReloadData copies the whole dictionary and
 * exposes selected keys as read-only properties, and toDictionary returns a fresh copy, so outside
 * code cannot change the stored data.
 */
using System.Collections.Generic;

/// <summary>
/// The account and profile of the player (table userBase).
/// </summary>
public class GameBaseUserData
{
    public string userId { get; private set; }
    public string userName { get; private set; }
    public string restaurantName { get; private set; }
    public string avatar { get; private set; }
    public string platformIdKey { get; private set; }
    public string platformId { get; private set; }

    private Dictionary<string, object> _data = new Dictionary<string, object>();

    public bool LoginedBindPlatform
    {
        // An account counts as bound when it has a non-empty platformId.
        get { return !string.IsNullOrEmpty(platformId); }
    }

    public void ReloadData(Dictionary<string, object> data)
    {
        // The copy keeps later changes to the caller's dictionary out of here; a null dictionary
        // throws.
        _data = new Dictionary<string, object>(data);
        // A missing key leaves its property null.
        userId = DictionaryConvert.stringValue(data, "userId");
        userName = DictionaryConvert.stringValue(data, "userName");
        restaurantName = DictionaryConvert.stringValue(data, "restaurantName");
        avatar = DictionaryConvert.stringValue(data, "avatar");
        platformIdKey = DictionaryConvert.stringValue(data, "platformIdKey");
        platformId = DictionaryConvert.stringValue(data, "platformId");
    }

    public Dictionary<string, object> toDictionary()
    {
        return new Dictionary<string, object>(_data);
    }
}
