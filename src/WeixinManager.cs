/*
 * Links WeChat login with avatar storage. OnInit sets DB storage under the "weixin" table, loads
 * saved data, starts the WeChat SDK and subscribes to its user-info and auth-failure events; both
 * end in SocialLogin, with null on failure. PlayerImgUrl holds the current avatar URL, forced to
 * https. localPlayerImgUrl is the persisted copy of the last saved URL, and comparing the two
 * tells whether a picture upload is needed. GetUserPicture picks a download URL and loads the
 * texture. On success for the current account, it saves the URL and writes the image as PNG to the
 * user's avatar path.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using CommonUI;

public class WeixinManager : DataHandler<WeixinManager>
{
    private static string WxAppId = "YOUR_WX_APP_ID";
    private static string WxAppSecret = "YOUR_WX_APP_SECRET";
    private string _playerImgUrl;
    public string localPlayerImgUrl;

    public string PlayerImgUrl
    {
        get
        {
            return _playerImgUrl;
        }
        set
        {
            string platformImgUrl = value.Replace("http://", "https://");
            _playerImgUrl = platformImgUrl;
        }
    }

    protected override void OnInit()
    {
        _dataSaveType = DataSaveType.DB;
        _tableName = "weixin";
        ReloadUserData();
        
        
        WXSDKManager.InitManager(WxAppId,WxAppSecret);
        WXSDKManager.OnGetUserInfoEvent += OnGetUserInfoEvent;
        WXSDKManager.OnAuthFailedEvent += OnAuthFailedEvent;
    }

    protected override void OnLoadUserData()
    {
        // Restores the persisted URL after ReloadUserData has loaded userData.
        localPlayerImgUrl = DictionaryConvert.stringValue(userData, "localPlayerImgUrl");
    }

    public bool WXAppInstalled
    {
        get { return WXSDKManager.Instance.WXAppInstalled(); }
    }


    public bool Login()
    {
        Debug.Log("WeixinManager Login");
        // Logs in only when WeChat is installed and supports the API. Otherwise it returns false
        // without contacting the SDK.
        if (WXAppInstalled && WXSDKManager.Instance.WXAppSupportApi())
        {
            WXSDKManager.Instance.Login();
            return true;
        }

        return false;

    }

    public void TestLogin()
    {
        // Skips the SDK: a fixed profile is sent to SocialLogin, and its avatar URL is set and
        // saved first.
        string tid = "1000000000000001";
        string tName = "Test Player";
        string tImgUrl = "https://avatars.example/test_player.jpg";

        Dictionary<string,object> tResults = new Dictionary<string,object>
        {
            {"name", tName},
            {"id", tid},
            {"playerImgUrl", tImgUrl},
        };
        
        PlayerImgUrl = tImgUrl;
        SaveUploadUserPictureUrl();
        DataHandler<UserBaseDataHandler>.Instance.SocialLogin(false, tResults);
    }

    void OnGetUserInfoEvent(int errorCode, bool networkFailure,WXSDKCacheData cacheData)
    {

        // Any nonzero code reports failure with a null profile. The avatar URL goes into
        // PlayerImgUrl, not into the login dictionary.
        if(errorCode == 0)
        {
            PlayerImgUrl = cacheData.headimgurl;
            Debug.Log("cacheData.headimgurl: " + cacheData.headimgurl);
            DataHandler<UserBaseDataHandler>.Instance.SocialLogin(false, new Dictionary<string,object>()
            {
                {"id", cacheData.openid},
                {"name", cacheData.nickname},
            });
        }
        else
        {
            DataHandler<UserBaseDataHandler>.Instance.SocialLogin(false, null);
        }

    }


    void OnAuthFailedEvent()
    {
        DataHandler<UserBaseDataHandler>.Instance.SocialLogin(false, null);
        
        // Confirming the alert calls Login again, so the user can retry authorization.
        SimpleAlertWindow w = new SimpleAlertWindow(Common.LocalizedStringForKey("微信授权"),
            Common.LocalizedStringForKey("授权失败，请重新授权"), () =>
            {
                this.Login();
            });
        SingletonData<PopupManager>.Instance.ShowWindow(w);
    }
    
    public bool IsNeedUploadUserPicture()
    {
        // No current URL means nothing to upload. No stored URL means upload. Otherwise upload
        // only when the two URLs differ.
        if (PlayerImgUrl == null)
        {
            return false;
        }
        if (localPlayerImgUrl == null)
        {
            return true;
        }
        return localPlayerImgUrl != PlayerImgUrl;
    }
    
    
    public void SaveUploadUserPictureUrl()
    {
        // Nothing is stored while PlayerImgUrl is null. Otherwise the URL is copied and persisted
        // through SetUserData.
        if (PlayerImgUrl == null)
        {
            return;
        }
        localPlayerImgUrl = PlayerImgUrl;
        SetUserData("localPlayerImgUrl", localPlayerImgUrl);
    }
    public void GetUserPicture(string platformKey, string platformId)
    {
        bool existsAvatar = Global.Instance.CheckPlatformAvatarExists(platformKey, platformId);
        string platformImgUrl = Global.Instance.GetPlatformAvatarPath(platformKey, platformId);
        // With no local avatar file, the current URL is used, or the stored one when the current
        // URL is empty. With a file, the local avatar path itself is used.
        if (!existsAvatar)
        {
            Debug.Log("本地没有社交头像");
            if(string.IsNullOrEmpty(PlayerImgUrl))
            {
                platformImgUrl = localPlayerImgUrl;
            }
            else
            {
                platformImgUrl = PlayerImgUrl;
            }
        }

        Debug.Log("weixin头像下载URL: " + platformImgUrl);
        
        // No usable URL: the avatar handler is told the fetch failed, and nothing is loaded.
        if (string.IsNullOrEmpty(platformImgUrl))
        {
            ConfigHandler<UserAvatarDataHander>.Instance.PlatformGetUserPicture(false);
            return;
        }

        UserAvatarData userAvatar =
            ConfigHandler<UserAvatarDataHander>.Instance.LoadPlatformAvatarTexture(platformKey, platformId,
                platformImgUrl);
        userAvatar.AutoDelete = true;
        userAvatar.DoLoadAvatarTexture(results =>
        {
            Texture2D texture = DictionaryConvert.objectValue(results, "texture") as Texture2D;
            // Success is reported whenever a texture arrived, even if it belongs to a different
            // platformId.
            ConfigHandler<UserAvatarDataHander>.Instance.PlatformGetUserPicture(texture != null);
            // Saves only when the loaded avatar matches the current user's platformId, so a load
            // for another account does not overwrite this user's image.
            if (texture != null && DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.platformId == platformId)
            {
                SaveUploadUserPictureUrl();
                string gameUserId = ObjectConvert.toString(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId);
                string userAvatarPath = Global.Instance.GetUserAvatarPath(gameUserId);
                byte[] vBytes = texture.EncodeToPNG();
                Global.Instance.SaveAvatarImagePath(vBytes, userAvatarPath);
            }
        });
    }
}
