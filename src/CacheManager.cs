using System;
using System.Collections.Generic;
using System.IO;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Counts the users of each UI package: the first AddPackage adds it to FairyGUI, the last
/// RemovePackage removes it. Also caches avatar textures by file path.
/// </summary>
public sealed class CacheManager : SingletonData<CacheManager>
{
    private static readonly Dictionary<string, int> _packageCounts = new Dictionary<string, int>();
    private static readonly Dictionary<string, GameCache.AvatarTextureCacheObject> _avatarTextures = new Dictionary<string, GameCache.AvatarTextureCacheObject>();

    public static void AddPackage(string packageName, Action<UnityEngine.Object> callback = null)
    {
        int count;
        _packageCounts.TryGetValue(packageName, out count);
        if (count == 0)
        {
            UIPackage.AddPackage(packageName);
        }
        _packageCounts[packageName] = count + 1;
        if (callback != null)
        {
            callback(null);
        }
    }

    public static void RemovePackage(string packageName)
    {
        int count;
        if (!_packageCounts.TryGetValue(packageName, out count))
        {
            return;
        }
        if (count > 1)
        {
            _packageCounts[packageName] = count - 1;
            return;
        }
        _packageCounts.Remove(packageName);
        UIPackage.RemovePackage(packageName);
    }

    /// <summary>
    /// The cache entry for an avatar file; its texture is null until the file exists or a download
    /// stores one.
    /// </summary>
    public static GameCache.AvatarTextureCacheObject AddAvatarTexture(string path)
    {
        GameCache.AvatarTextureCacheObject cacheObject;
        if (!_avatarTextures.TryGetValue(path, out cacheObject))
        {
            cacheObject = new GameCache.AvatarTextureCacheObject();
            _avatarTextures[path] = cacheObject;
        }
        if (cacheObject.Texture == null && File.Exists(path))
        {
            cacheObject.Texture = new Texture2D(2, 2);
            cacheObject.Texture.LoadImage(File.ReadAllBytes(path));
        }
        return cacheObject;
    }

    public void CleanLanguageCaches()
    {
        Resources.UnloadUnusedAssets();
    }
}
