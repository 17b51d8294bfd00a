/*
 * Describes one avatar load, for a user or a platform account, and runs it as a coroutine. The
 * texture comes from the avatar cache entry for the file path, or else is downloaded with WWW, and
 * is then handed to the callback along with the id. RemoveAvatarTexture marks the request so a
 * load still running ends without calling back. AutoDelete makes a finished load unregister itself
 * from UserAvatarDataHander.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One avatar texture request. The texture is read from the url (a file path or an address),
/// kept in the avatar cache when saveCache is set and written to the avatar file when saveFile is.
/// </summary>
public class UserAvatarData
{
    public string Token { get; private set; }
    public bool AutoDelete;

    private string _id;
    private string _url;
    private string _filePath;
    private bool _saveCache;
    private bool _saveFile;
    private bool _removed;

    public void AddUserAvatarTexture(string userId, string avatarId, string url, bool saveCache, bool saveFile)
    {
        // The token joins the ids with no separator, so user "u1" with avatar "a2" gives "u1a2".
        Reload(userId, userId + avatarId, url, Global.Instance.GetUserAvatarPath(userId), saveCache, saveFile);
    }

    public void AddPlatformAvatarTexture(string platformKey, string platformId, string url, bool saveCache, bool saveFile)
    {
        // For a platform avatar, the id given back to the callback is platformId.
        Reload(platformId, platformKey + platformId, url, Global.Instance.GetPlatformAvatarPath(platformKey, platformId), saveCache, saveFile);
    }

    private void Reload(string id, string token, string url, string filePath, bool saveCache, bool saveFile)
    {
        _id = id;
        Token = token;
        _url = url;
        _filePath = filePath;
        _saveCache = saveCache;
        _saveFile = saveFile;
    }

    public void DoLoadAvatarTexture(GetAvatarTextureResult callback)
    {
        CoroutineUtils.Instance.StartCoroutine(LoadAvatarTexture(callback));
    }

    private IEnumerator LoadAvatarTexture(GetAvatarTextureResult callback)
    {
        // The cache entry is keyed by the avatar file path. If it already holds a texture, nothing
        // is downloaded and neither saveFile nor saveCache has any effect.
        var cacheObject = CacheManager.AddAvatarTexture(_filePath);
        var texture = cacheObject.Texture;
        if (texture == null && !string.IsNullOrEmpty(_url))
        {
            var www = new WWW(_url.Contains("://") ? _url : "file://" + _url);
            yield return www;
            // On a download error the texture stays null, and the callback still runs with a null
            // texture. It does the same when the url is empty.
            if (string.IsNullOrEmpty(www.error))
            {
                texture = www.texture;
                if (_saveFile)
                {
                    Global.Instance.SaveAvatarImagePath(www.bytes, _filePath);
                }
                if (_saveCache)
                {
                    // The texture is cached only when saveCache is set; otherwise the next load
                    // downloads it again.
                    cacheObject.Texture = texture;
                }
            }
            // Disposed only after the texture and bytes have been read.
            www.Dispose();
        }
        // This check comes after the download, so a request removed mid-download still saves the
        // file and cache but never calls back.
        if (_removed)
        {
            yield break;
        }
        callback(new Dictionary<string, object> { { "userId", _id }, { "texture", texture } });
        if (AutoDelete)
        {
            // Unregistering happens only after the callback, so a removed request never takes
            // itself off here.
            ConfigHandler<UserAvatarDataHander>.Instance.RemoveAvatarTextureCallBack(this);
        }
    }

    public void RemoveAvatarTexture()
    {
        _removed = true;
    }
}
