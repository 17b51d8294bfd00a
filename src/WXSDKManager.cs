using System;
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;

/// <summary>
/// WeChat sign-in manager: it keeps one persistent instance, caches the tokens through
/// WXSDKCacheData, and reports the outcome of each web request through static events.
/// </summary>
public class WXSDKManager : MonoBehaviour
{
    /// <summary>
    /// The singleton instance of <see cref="WXSDKManager"/>. This instance is
    /// created when InitManager is called. It will be persisted through all
    /// level loads, and is safe to store user data on as the user navigates
    /// through different levels of your game.
    /// </summary>
    public static WXSDKManager Instance { get; private set; }

    /// <summary>
    /// \ingroup getAccessTokenEvent
    /// \brief Event for result to request to get access token
    ///
    /// result.ErrorCode - error code of request (0: No Error, -1: Unknown, -2: Decode Failed)
    /// 
    /// result.NetworkFailure - is Network Failure
    /// 
    /// </summary>
    public static event Action<int, bool> OnGetAccessTokenEvent;


    /// <summary>
    /// \ingroup getUserInfoEvent
    /// \brief Event for result to request to get user information
    ///
    /// result.ErrorCode - error code of request (0: No Error, -1: Unknown, -2: Decode Failed)
    ///
    /// result.NetworkFailure - is Network Failure
    /// </summary>
    public static event Action<int, bool, WXSDKCacheData> OnGetUserInfoEvent;

    /// <summary>
    /// \ingroup refreshTokenEvent
    /// \brief Event for result to request to refresh access token
    ///
    /// args.ErrorCode - error code of request (0: No Error, -1: Unknown, -2: Decode Failed)
    ///
    /// args.NetworkFailure - is Network Failure
    /// </summary>
    public static event Action<int, bool> OnRefreshTokenEvent;

    /// <summary>
    /// \ingroup checkAccessTokenEvent
    /// \brief Event for result to request to check access token
    ///
    /// args.ErrorCode - error code of request (0: No Error, -1: Unknown, -2: Decode Failed)
    ///
    /// args.NetworkFailure - is Network Failure
    /// </summary>
    public static event Action<int, bool> OnCheckAccessTokenEvent;

    /// <summary>
    /// \ingroup closeRequestEvent
    /// \brief Event by login failure
    /// </summary>
    public static event Action OnAuthFailedEvent;

    /// <summary>
    /// 微信appId
    /// </summary>
    public string appId { get; private set; }

    /// <summary>
    /// 微信appSecret
    /// </summary>
    public string appSecret { get; private set; }

    /// <summary>
    /// 必须在登陆前初始化一次
    /// </summary>
    /// <param name="appId">微信appId</param>
    /// <param name="appSecret">微信appSecret</param>
    public static void InitManager(string appId, string appSecret)
    {
        // Adding the component runs Awake, which sets Instance; the steps below depend on that
        // having happened.
        Type type = typeof(WXSDKManager);
        GameObject wxObj = new GameObject("UnityWeixinSDKPlugin", type);
        WXSDKManager sdkManager = wxObj.GetComponent<WXSDKManager>();

        // If an instance already existed, the new component destroys itself in Awake, and appId
        // and appSecret are then written to that older instance.
        if (Instance != sdkManager)
        {
            Debug.LogWarning("It looks like you have the " + type.Name + " on a GameObject in your scene. Please remove the script from your scene.");
        }

        Instance.appId = appId;
        Instance.appSecret = appSecret;
    }

    private WXSDKCacheData cacheData;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            gameObject.hideFlags = HideFlags.HideInHierarchy;
        }
        else
        {
            // Only the component is destroyed; its empty GameObject remains.
            Destroy(this);
        }
        // This runs for both the surviving instance and a duplicate, and the constructor reads the
        // saved cache from PlayerPrefs.
        cacheData = new WXSDKCacheData();
    }


    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// 登录
    /// </summary>
    public void Login()
    {
        // Order matters: with no token or openid, start full authorization; with an expired token
        // and a refresh token, refresh; otherwise ask the server whether the token is still valid.
        if (string.IsNullOrEmpty(cacheData.access_token) || string.IsNullOrEmpty(cacheData.openid))
        {
            Debug.Log("没有accessToken, 请求授权");
            WeixinSendAuth();
        }
        else if (!string.IsNullOrEmpty(cacheData.refresh_token) && cacheData.IsExpired)
        {
            Debug.Log("accessToken已过期, 请求刷新");
            WebRefreshToken(cacheData.refresh_token);
        }
        else
        {
            Debug.Log("检查accessToken是否过期");
            WebCheckAccessToken(cacheData.access_token, cacheData.openid);
        }
    }


    /// <summary>
    /// checks whether or not the Wechat app is installed before trying to call a method that uses it.
    /// </summary>
    /// <returns></returns>
    public bool WXAppInstalled()
    {
        bool result = false;

        return result;
    }

    /// <summary>
    /// checks whether or not the Wechat app supports requested api before trying to call a method that uses it.
    /// </summary>
    public bool WXAppSupportApi()
    {
        bool result = false;

        return result;
    }

    public void WeixinSendAuth()
    {
    }

    private bool GetUserInfo()
    {
        Debug.Log("GetUserInfo: has access_token: " + !string.IsNullOrEmpty(cacheData.access_token));
        Debug.Log("GetUserInfo: openid: " + cacheData.openid);
        Debug.Log("GetUserInfo: expires_time: " + cacheData.expires_time);
        Debug.Log("GetUserInfo: timestamp: " + cacheData.Timestamp);
        Debug.Log("GetUserInfo: IsExpired: " + cacheData.IsExpired);

        // Fetches the profile only while a token and openid are present and not expired; returns
        // false without sending a request otherwise.
        if (string.IsNullOrEmpty(cacheData.access_token) || string.IsNullOrEmpty(cacheData.openid) || cacheData.IsExpired)
        {
            return false;
        }
        WebGetUserInfo(cacheData.access_token, cacheData.openid);
        return true;
    }

    private void PrintLog(HTTPRequest request)
    {
        if (request.Exception != null && request.Exception.Message != null)
        {
            Debug.LogWarning("wx request error:" + request.Exception.Message);
        }
    }

    private Dictionary<string, object> DecodeResponse(HTTPRequest request, HTTPResponse response, out int errorCode, out bool networkFailure)
    {
        // Starts from the worst case: Unknown plus a network failure. It stays that way unless the
        // request finishes with HTTP 200.
        errorCode = WXSDKErrorCode.Unknown;
        networkFailure = true;
        if (request.State != HTTPRequestStates.Finished)
        {
            PrintLog(request);
            return null;
        }
        if (response.StatusCode != 200)
        {
            PrintLog(request);
            return null;
        }
        Debug.Log($"DecodeResponse: status {response.StatusCode}");
        Dictionary<string, object> json = JsonParse.DeserializeObject<Dictionary<string, object>>(response.DataAsText);
        // A body that does not parse is reported as DecodeMsgFailed but still counted as a network
        // failure, because networkFailure is only cleared after a successful parse.
        if (json == null)
        {
            errorCode = WXSDKErrorCode.DecodeMsgFailed;
            return null;
        }

        // Once the body parses, any failure is reported by the server itself, so it is not a
        // network failure.
        networkFailure = false;
        object value;
        // A body without "errcode" is treated as success; when the field is present, its numeric
        // value becomes the error code.
        if (!json.TryGetValue("errcode", out value))
        {
            errorCode = WXSDKErrorCode.NoError;
            return json;
        }

        // Throws if errcode is not an integer.
        errorCode = int.Parse($"{value}");
        return json;
    }

    private void WebGetAccessToken(string code)
    {
        string url = string.Format("https://api.weixin.qq.com/sns/oauth2/access_token?appid={0}&secret={1}&code={2}&grant_type=authorization_code", appId, appSecret, code);
        HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, WebGetAccessTokenFinished);
        request.Send();
    }

    private void WebGetAccessTokenFinished(HTTPRequest request, HTTPResponse response)
    {
        int errorCode;
        bool networkFailure;
        var json = DecodeResponse(request, response, out errorCode, out networkFailure);
        // The cached auth data is stored before the profile request, because GetUserInfo reads the
        // new token from the cache.
        if (errorCode == WXSDKErrorCode.NoError)
        {
            ReloadAuthData(json);
            GetUserInfo();
        }
        else
        {
            WeixinSendAuth();
        }

        // Listeners are notified after the follow-up request has been started, whether the call
        // succeeded or failed.
        if (OnGetAccessTokenEvent != null) OnGetAccessTokenEvent(errorCode, networkFailure);
    }

    /// <summary>
    /// \ingroup getUserInfo
    /// \brief App requests user information from WeChat.
    /// 
    /// 
    /// This methods will send GetUserInfo request to weixin. 
    /// </summary>
    private void WebGetUserInfo(string accessToken, string openId)
    {
        string url = string.Format("https://api.weixin.qq.com/sns/userinfo?access_token={0}&openid={1}", accessToken, openId);
        HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, WebGetUserInfoFinished);
        request.Send();
    }

    private void WebGetUserInfoFinished(HTTPRequest request, HTTPResponse response)
    {
        int errorCode;
        bool networkFailure;
        var json = DecodeResponse(request, response, out errorCode, out networkFailure);
        if (errorCode == WXSDKErrorCode.NoError)
        {
            object value;
            // Only the fields the response contains are updated; the others keep their cached
            // values. Everything is then saved together in a single write.
            if (json.TryGetValue("openid", out value))
            {
                cacheData.SetOpenId(value.ToString());
            }
            if (json.TryGetValue("headimgurl", out value))
            {
                cacheData.SetHeadImgUrl(value.ToString());
            }
            if (json.TryGetValue("nickname", out value))
            {
                cacheData.SetNickName(value.ToString());
            }
            cacheData.WriteData();
        }
        else
        {
            WeixinSendAuth();
        }

        if (OnGetUserInfoEvent != null) OnGetUserInfoEvent(errorCode, networkFailure, cacheData);
    }

    /// <summary>
    /// \ingroup refreshToken
    /// \brief Refresh access_token
    /// 
    /// 
    /// This methods will send refresh_token request to weixin. 
    /// After refreshToken, App can use this access_token to call to 
    /// other WeChat interface, and each access_token will expire after 2 hours.
    /// </summary>
    private void WebRefreshToken(string refreshToken)
    {
        string url = string.Format("https://api.weixin.qq.com/sns/oauth2/refresh_token?appid={0}&grant_type=refresh_token&refresh_token={1}", appId, refreshToken);
        HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, WebRefreshTokenFinished);
        request.Send();
    }

    private void WebRefreshTokenFinished(HTTPRequest request, HTTPResponse response)
    {
        int errorCode;
        bool networkFailure;
        var json = DecodeResponse(request, response, out errorCode, out networkFailure);
        if (errorCode == WXSDKErrorCode.NoError)
        {
            ReloadAuthData(json);
            GetUserInfo();
        }
        else
        {
            WeixinSendAuth();
        }

        if (OnRefreshTokenEvent != null) OnRefreshTokenEvent(errorCode, networkFailure);
    }

    /// <summary>
    /// \ingroup refreshToken
    /// \brief Check Access Token Valid
    /// 
    /// 
    /// This methods will send auth request to weixin. 
    /// After checkAccessToken, App can see if this access_token is valid.
    /// </summary>
    private void WebCheckAccessToken(string accessToken, string openId)
    {
        string url = string.Format("https://api.weixin.qq.com/sns/auth?access_token={0}&openid={1}", accessToken, openId);
        HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, WebCheckAccessTokenFinished);
        request.Send();
    }

    private void WebCheckAccessTokenFinished(HTTPRequest request, HTTPResponse response)
    {
        int errorCode;
        bool networkFailure;
        var json = DecodeResponse(request, response, out errorCode, out networkFailure);
        if (errorCode != WXSDKErrorCode.NoError)
        {
            // A token the server rejected, with no network failure, is first refreshed; a network
            // failure or a missing refresh token restarts authorization instead.
            if (!networkFailure && !string.IsNullOrEmpty(cacheData.refresh_token))
            {
                WebRefreshToken(cacheData.refresh_token);
                // This test can only succeed if refresh_token has become empty by this point; in
                // that case the cached token is marked as expired right away.
                if (string.IsNullOrEmpty(cacheData.refresh_token))
                {
                    cacheData.SetExpiresIn(0);
                }
            }
            else
            {
                WeixinSendAuth();
            }
        }
        else
        {
            // Valid token: go straight to fetching the profile.
            GetUserInfo();
        }

        if (OnCheckAccessTokenEvent != null) OnCheckAccessTokenEvent(errorCode, networkFailure);
    }


    private void ReloadAuthData(Dictionary<string, object> data)
    {
        object value;
        if (data.TryGetValue("access_token", out value))
        {
            cacheData.SetAccessToken(value.ToString());
        }

        if (data.TryGetValue("refresh_token", out value))
        {
            cacheData.SetRefreshToken(value.ToString());
        }

        if (data.TryGetValue("openid", out value))
        {
            cacheData.SetOpenId(value.ToString());
        }

        if (data.TryGetValue("unionid", out value))
        {
        }

        // expires_in is a lifetime in seconds and is turned into an absolute Unix time. Parsing
        // throws if the value is not an integer.
        if (data.TryGetValue("expires_in", out value))
        {
            cacheData.SetExpiresIn(int.Parse(value.ToString()));
        }

        // The data is saved once, after all fields have been updated, so the stored auth data
        // changes in a single write.
        cacheData.WriteData();
    }

    public void WeixinSendAuthEvent(string argsJson)
    {
        // Any string other than the literal "error" is taken to be the authorization code that is
        // exchanged for a token.
        if (argsJson != "error")
        {
            WebGetAccessToken(argsJson);
        }
        else
        {
            if (OnAuthFailedEvent != null) OnAuthFailedEvent();
        }
    }

    public void WeixinLoginEvent(string argsJson)
    {
    }

    public void WeixinShareEvent(string argsJson)
    {
    }

    public void WeixinGetAccessTokenEvent(string argsJson)
    {
    }
}
/// <summary>
/// Error code for callback errorCode field.
/// </summary>
public class WXSDKErrorCode
{
    /// <summary>
    ///<b>Unknow errors(<c>Value = -1</c>).</b>
    /// </summary>
    public const int Unknown = -1;

    /// <summary>
    /// <b>No errors(<c>Value = 0</c>).</b>
    /// </summary>
    public const int NoError = 0;

    /// <summary>
    /// <b>Decode message failed(<c>Value = -2</c>).</b>
    /// </summary>
    public const int DecodeMsgFailed = -2;
}
