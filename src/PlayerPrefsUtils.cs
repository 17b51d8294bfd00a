/*
 * Keeps each table's latest save as JSON in a pending map, and Load reads that map before the
 * disk. This way a read right after Save sees the new data before it is written. Delete drops both
 * the pending copy and the file. Pending saves reach disk only when Update or ForceSave runs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The store behind DataSaveType.PlayerPref: one JSON document per table under
/// persistentDataPath/prefs. Saves are kept in memory and written by Update once a frame, or by
/// ForceSave.
/// </summary>
public static class PlayerPrefsUtils
{
    /// <summary>
    /// Maps a table name to its latest unwritten JSON; a later Save to the same table replaces the
    /// earlier one, so only the last reaches disk.
    /// </summary>
    private static readonly Dictionary<string, string> _pending = new Dictionary<string, string>();

    private static string PathOf(string table)
    {
        return Path.Combine(Application.persistentDataPath, "prefs", table + ".json");
    }

    public static Dictionary<string, object> Load(string table)
    {
        string json;
        if (!_pending.TryGetValue(table, out json))
        {
            var path = PathOf(table);
            json = File.Exists(path) ? File.ReadAllText(path) : null;
        }
        // A missing file gives null, and so does a file whose root is not a JSON object, through
        // JsonParse.
        return json == null ? null : JsonParse.DeserializeObject<Dictionary<string, object>>(json);
    }

    public static void Save(string table, Dictionary<string, object> data)
    {
        _pending[table] = JsonParse.SerializeObject(data);
    }

    public static void Delete(string table)
    {
        _pending.Remove(table);
        if (File.Exists(PathOf(table)))
        {
            File.Delete(PathOf(table));
        }
    }

    public static void Update()
    {
        if (_pending.Count > 0)
        {
            ForceSave();
        }
    }

    public static void ForceSave()
    {
        foreach (var pair in _pending)
        {
            var path = PathOf(pair.Key);
            // Creates the prefs folder on first write; an existing folder is left as it is.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, pair.Value);
        }
        // If a write throws, this is not reached, so every entry stays pending and the next Update
        // tries again.
        _pending.Clear();
    }
}
