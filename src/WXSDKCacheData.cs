/*
 * Keeps WeChat login data (tokens, openid, code, expiry, avatar url and nickname) in a dictionary
 * stored as one JSON string in PlayerPrefs under CacheDataKey. The constructor loads the
 * dictionary and copies known keys into read-only properties. Each setter updates both the
 * property and the dictionary, but nothing reaches PlayerPrefs until WriteData is called. Expiry
 * is stored as an absolute Unix time in seconds, computed from a relative lifetime.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class WXSDKCacheData
{
    /// <summary>
    /// The PlayerPrefs key under which the whole cache is stored; it is static and assignable, so
    /// changing it before construction points reads and writes at a different entry.
    /// </summary>
    public static string CacheDataKey = "WXSDKCacheData";

    public WXSDKCacheData()
    {
        ReadData();
    }

    /// <summary>
    /// The source of truth for persistence; the properties below mirror its entries.
    /// </summary>
    public Dictionary<string, object> cache { get; private set; }
    public string access_token { get; private set; }
    public string refresh_token { get; private set; }
    public string openid { get; private set; }
    public string code { get; private set; }
    public long expires_time { get; private set; }
    public string headimgurl { get; private set; }
    public string nickname { get; private set; }

    /// <summary>
    /// 获取当前Unix时间戳
    /// </summary>
    public long Timestamp
    {
        get
        {
            //Current time seconds
            return (long)Math.Floor(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
        }
    }

    /// <summary>
    /// access_token是否过期
    /// </summary>
    public bool IsExpired
    {
        get
        {
            // The comparison uses <=, so expiry is reached at the stored second itself;
            // expires_time is 0 when it was never stored, so a fresh cache reports expired.
            return expires_time <= Timestamp;
        }
    }

    private void ReadData()
    {
        string text = PlayerPrefs.GetString(CacheDataKey);
        // A missing key reads as an empty string, which gives an empty cache whose properties stay
        // null or 0.
        if (string.IsNullOrEmpty(text))
        {
            cache = new Dictionary<string, object>();
        }
        else
        {
            cache = JsonParse.DeserializeObject<Dictionary<string, object>>(text);
        }
        object value;
        if (cache.TryGetValue("access_token", out value))
        {
            access_token = value.ToString();
        }
        if (cache.TryGetValue("refresh_token", out value))
        {
            refresh_token = value.ToString();
        }
        if (cache.TryGetValue("openid", out value))
        {
            openid = value.ToString();
        }
        if (cache.TryGetValue("code", out value))
        {
            code = value.ToString();
        }
        if (cache.TryGetValue("expires_time", out value))
        {
            // The value is parsed from its string form, whatever object type the deserializer
            // produced, and long.Parse throws if that text is not an integer.
            expires_time = long.Parse(value.ToString());
        }
        if (cache.TryGetValue("headimgurl", out value))
        {
            headimgurl = value.ToString();
        }
        if (cache.TryGetValue("nickname", out value))
        {
            nickname = value.ToString();
        }
    }

    /// <summary>
    /// 设置access_token
    /// </summary>
    /// <param name="access_token"></param>
    public void SetAccessToken(string access_token)
    {
        this.access_token = access_token;
        // This changes memory only; call WriteData to persist.
        cache["access_token"] = access_token;
    }

    /// <summary>
    /// 设置refresh_token
    /// </summary>
    /// <param name="refresh_token"></param>
    public void SetRefreshToken(string refresh_token)
    {
        this.refresh_token = refresh_token;
        cache["refresh_token"] = refresh_token;
    }

    /// <summary>
    /// 设置openid
    /// </summary>
    /// <param name="openid"></param>
    public void SetOpenId(string openid)
    {
        this.openid = openid;
        cache["openid"] = openid;
    }

    /// <summary>
    /// 设置 code
    /// </summary>
    /// <param name="code"></param>
    public void SetCode(string code)
    {
        this.code = code;
        cache["code"] = code;
    }

    /// <summary>
    /// 设置expires_time
    /// </summary>
    /// <param name="expires_in">有效期</param>
    public void SetExpiresIn(int expires_in)
    {
        // Turns a relative lifetime into an absolute time: with Timestamp 1000 and expires_in
        // 7200, expires_time becomes 8200; passing 0 makes IsExpired true at once.
        expires_time = Timestamp + expires_in;
        cache["expires_time"] = expires_time;
    }

    /// <summary>
    /// 设置HeadImgUrl
    /// </summary>
    /// <param name="headimgurl"></param>
    public void SetHeadImgUrl(string headimgurl)
    {
        this.headimgurl = headimgurl;
        cache["headimgurl"] = headimgurl;
    }

    /// <summary>
    /// 设置NickName
    /// </summary>
    /// <param name="nickname"></param>
    public void SetNickName(string nickname)
    {
        this.nickname = nickname;
        cache["nickname"] = nickname;
    }

    /// <summary>
    /// 写入数据
    /// </summary>
    public void WriteData()
    {
        // The whole dictionary is written back as one string, then PlayerPrefs.Save flushes it to
        // storage.
        PlayerPrefs.SetString(CacheDataKey, JsonParse.SerializeObject(cache));
        PlayerPrefs.Save();
    }
}
