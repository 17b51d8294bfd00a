using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Resolves files shipped under Resources: a full path for loaders, or the asset itself.
/// </summary>
public sealed class FileUtils : SingletonData<FileUtils>
{
    public string GetFullPath(string relativeUrl)
    {
        return Path.Combine(AppContext.BaseDirectory, "Resources", relativeUrl);
    }

    public T LoadFromFile<T>(string path) where T : UnityEngine.Object
    {
        return Resources.Load<T>(Path.ChangeExtension(path, null));
    }
}
