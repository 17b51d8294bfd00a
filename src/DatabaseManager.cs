/*
 * Maps each table name to a JSON file in a db folder under the persistent data path. Load parses
 * the file or returns null when it is absent, Save creates the folder if needed and overwrites the
 * file, Delete removes one file, and Drop removes the whole folder.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The local database behind DataSaveType.DB: one JSON document per table under
/// persistentDataPath/db, written at once.
/// </summary>
public sealed class DatabaseManager : SingletonData<DatabaseManager>
{
    private static string Folder
    {
        get { return Path.Combine(Application.persistentDataPath, "db"); }
    }

    public Dictionary<string, object> Load(string table)
    {
        var path = Path.Combine(Folder, table + ".json");
        return File.Exists(path) ? JsonParse.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : null;
    }

    public void Save(string table, Dictionary<string, object> data)
    {
        // CreateDirectory does nothing when the folder exists, so every save can call it.
        Directory.CreateDirectory(Folder);
        File.WriteAllText(Path.Combine(Folder, table + ".json"), JsonParse.SerializeObject(data));
    }

    public void Delete(string table)
    {
        var path = Path.Combine(Folder, table + ".json");
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    public void Drop()
    {
        if (Directory.Exists(Folder))
        {
            Directory.Delete(Folder, true);
        }
    }
}
