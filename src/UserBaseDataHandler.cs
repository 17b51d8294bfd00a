/*
 * Holds the base user record and drives login. The record is loaded from the "userBase" table into
 * _userData and mirrored in a GameBaseUserData object. LoginStart reloads the record, registers a
 * new user when it has no userId, or otherwise goes straight to LoginEnd; Register also ends in
 * LoginEnd. SocialLogin writes the platform id, key and name into the record. After every write
 * the object is reloaded from _userData and saved, and both LoginEnd and SocialLogin start an
 * avatar refresh through UserAvatarDataHander.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GamePurchasing;
using FairyGUI;
using GameSDK;

public sealed class UserBaseDataHandler : DataHandler<UserBaseDataHandler>
{
    /// <summary>
    /// Typed view of _userData; rebuilt with ReloadData after each change to the dictionary and
    /// turned back into the dictionary by SaveCacheData.
    /// </summary>
    private GameBaseUserData _gameBaseUserData;
    public event OnLoginEnd LoginEndEvent;

    public event Action SocialLoginFailEvent; 
    public event Action SocialLoginEndEvent;

    /// <summary>
    /// Set by SocialLogin and read by Register, so a social login before registration gives the new
    /// account its platform fields and name.
    /// </summary>
    public string LoginPlatformId;
    public string LoginPlatformKey;
    public string LoginPlatformUserName;
    public  static string FacebookIdKey = "facebookId";
    public static string WeixinIdKey = "weixinId";

    public GameBaseUserData GameBaseUserData
    {
        get { return _gameBaseUserData; }
    }
    /// <summary>
    /// True until a loaded record has a userId; LoginEnd also sets it to false.
    /// </summary>
    private bool _isNullData = true;
    public bool IsNullData
    {
        get { return _isNullData; }
    }

    private bool _finishLogin = false;
    public bool FinishLogin
    {
        get { return _finishLogin; }
    }

    protected override void OnInit()
    {
        _tableName = "userBase";
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        _gameBaseUserData = new GameBaseUserData();
        _gameBaseUserData.ReloadData(_userData);
        if (string.IsNullOrEmpty(_gameBaseUserData.userId))
        {
            _isNullData = true;
        }
        else
        {
            _isNullData = false;
        }
    }

    /// <summary>
    /// Binding is judged from the raw dictionary: any non-empty platformId counts, whatever the
    /// key.
    /// </summary>
    public bool CheckBindSocial()
    {
        return !string.IsNullOrEmpty(DictionaryConvert.stringValue(_userData, "platformId"));
    }

    public bool CheckFacebookBindSocial()
    {
        return CheckBindSocial() && DictionaryConvert.stringValue(_userData, "platformIdKey") == FacebookIdKey;
    }
    public bool CheckWeixinBindSocial()
    {
        return CheckBindSocial() && DictionaryConvert.stringValue(_userData, "platformIdKey") == WeixinIdKey;
    }

    /// <summary>
    /// A bound platform takes priority over the configured social type.
    /// </summary>
    public string SocialType
    {
        get
        {
            if (CheckFacebookBindSocial())
            {
                return "facebook";
            }
            if (CheckWeixinBindSocial())
            {
                return "weixin";
            }
            return CommonConfig.SocialType;
        }
    }
    public bool CanConnectSocial
    {
        get
        {
            // False only when the account is unbound, the language is Chinese and WeChat is not
            // installed.
            return CheckBindSocial() || !Common.IsChineseLanguage() || DataHandler<WeixinManager>.Instance.WXAppInstalled;
        }
    }

    public override void CleanCacheData()
    {

    }

    public override void RemoveDelegate()
    {
        LoginEndEvent = null;
        SocialLoginFailEvent = null;
        SocialLoginEndEvent = null;
    }

    public GameBaseUserData GetCacheData()
    {
        return _gameBaseUserData;
    }

    /// <summary>
    /// The dictionary is rebuilt from the object first, so changes made on GameBaseUserData are
    /// what gets saved.
    /// </summary>
    public override void SaveCacheData()
    {
        _userData = _gameBaseUserData.toDictionary();
        base.SaveCacheData();
    }

    public void SocialLogin(bool shareLogin, Dictionary<string, object> userData = null)
    {
        // Without user data only the fail event fires, and no login field changes.
        if(userData==null) {
            if (SocialLoginFailEvent != null)
            {
                SocialLoginFailEvent();
            }
            return;
        }

        string platformId = DictionaryConvert.stringValue(userData, "id");
        LoginPlatformId = platformId;
        // Any social type other than "weixin" is recorded under the Facebook key.
        if (CommonConfig.SocialType == "weixin")
        {
            LoginPlatformKey = WeixinIdKey;
        }
        else
        {
            LoginPlatformKey = FacebookIdKey;
        }
        LoginPlatformUserName = DictionaryConvert.stringValue(userData, "name");

        if (!CommonConfig.IsProduction())
        {
            Common.Log("Social Login userInfo " + JsonParse.SerializeObject(userData));
        }


        // A binding is tracked only when the account is not yet bound to that platform; this check
        // reads the record before the new platform fields are written below.
        if(CommonConfig.SocialType == "weixin" && !CheckWeixinBindSocial()){
            ChannelManager.Instance.TrackingBinding(this.GameBaseUserData.userId, "weixin");

        }else if (CommonConfig.SocialType == "facebook" && !CheckFacebookBindSocial()){
            ChannelManager.Instance.TrackingBinding(this.GameBaseUserData.userId, "facebook");

           
        }
        _userData["platformIdKey"] = LoginPlatformKey;
        _userData["platformId"] = LoginPlatformId;
        _userData["userName"] = LoginPlatformUserName;
       

        // The object is reloaded before saving so that the avatar refresh started next sees the
        // new platform fields.
        _gameBaseUserData.ReloadData(_userData);
        SaveUserData();
       
        LoadLocalAvatar();  
        DataHandler<FacebookAdditionDataHandler>.Instance.UpdateAddition();
        if (SocialLoginEndEvent != null)
        {
            SocialLoginEndEvent();
        }

    }



    public void LoginStart()
    {
        ReloadUserData();
        if (_isNullData)
        {
            // 注册
            Register();
        }else
        {
            // 登录
            LoginEnd();
        }
    }

    

    public void Register(string userName=null)
    {
        // Drops the database and reloads game data before the new record is written.
        ModuleManager mm= ConfigHandler<ModuleManager>.Instance;
        mm.DropDB();
        mm.ReloadGameData();
        // The name falls back from the argument to the platform user name, then to a localized
        // default.
        if(string.IsNullOrEmpty(userName))
        {
            userName = LoginPlatformUserName;
        }
        if (string.IsNullOrEmpty(userName))
        {
            userName = Common.LocalizedStringForKey("Gourmet");
        }
        List<object> countrys = JsonParse.DeserializeObject<List<object>>(CommonConfig.MobileRegionJson);
        // The country is the first entry of the region list, or "none" when there is no such
        // entry.
        string country = ListConvert.stringValue(countrys, 0);
        if (country == null)
        {
            country = "none";
        }
         // A platform login selects PlatformAvatarId "0"; otherwise the avatar starts as "1".
         string avatar = "1";
        if(LoginPlatformId!=null)
        {
            avatar = "0";
        }
         
        var registerData = new Dictionary<string, object>()
        {
            {"userId" , GenerateUserId()},
            {"userName", userName},
            {"country", country},
            {"avatar", avatar},
            {"level", 1},
            { "env", ClientEnv.Production.ToString()}
        };
        if(LoginPlatformKey!=null)
        {
            registerData.Add("platformIdKey", LoginPlatformKey);
            registerData.Add("platformId", LoginPlatformId);
        }
        
        if (!CommonConfig.IsProduction())
        {
            Common.Log("Register registerData " + JsonParse.SerializeObject(registerData));
        }

        // The new fields are merged into the existing dictionary rather than replacing it.
        DictionaryConvert.addEntriesFromDictionary(_userData, registerData);
        _gameBaseUserData.ReloadData(_userData);
        SaveUserData();
        LoginEnd();
    }

    public void LoginEnd()
    {

        // Marks the data as loaded, which also matters on the register path, where _isNullData was
        // still true.
        _isNullData = false;
        _finishLogin = true;
        IAPManager.Instance.SetApplicationUserName(this.GameBaseUserData.userId);
        LoadLocalAvatar();
        // A Weixin-bound account always logs in to the platform again; a Facebook-bound one does
        // so only when FacebookManager.IsLoggedIn is true.
        if (CheckWeixinBindSocial())
        {
            // 用社交号登陆
            DataHandler<WeixinManager>.Instance.Login();
        }
        else if (CheckFacebookBindSocial() && FacebookManager.IsLoggedIn)
        {
            // 用社交号登陆
            DataHandler<FacebookManager>.Instance.Login(false);
        }

        CheckSocialType();

        ChannelManager.Instance.TrackingRetentionEvent(this.GameBaseUserData.userId);

        if (LoginEndEvent != null)
        {
             LoginEndEvent();
        }
    }

    public void CheckSocialType()
    {
        if (CheckWeixinBindSocial())
        {
            CommonConfig.SocialType = "weixin";
        }
        else if (CheckFacebookBindSocial())
        {
            CommonConfig.SocialType = "facebook";
        }
        else
        {
            // With no binding, the language decides: Chinese selects weixin, and any other
            // language selects facebook.
            CommonConfig.SocialType = Common.IsChineseLanguage() ?"weixin":"facebook";
        }
    }

    /// <summary>
    /// Each call hashes a newly generated identifier with the MD5 helper.
    /// </summary>
    private string GenerateUserId()
    {
        string data = ModuleManager.GenerateGlobalUniqueIdentifier();
        return StringConvert.MD5(data);
    }

    public void UpdateAvatar(int avatarId)
    {
        _userData["avatar"] = avatarId;
        _gameBaseUserData.ReloadData(_userData);
        SaveUserData();
    }

    public void UpdateRestaurantName(string restaurantName)
    {
        _userData["restaurantName"] = restaurantName;
        _gameBaseUserData.ReloadData(_userData);
        SaveUserData();
    }

    /// <summary>
    /// If a refresh is already running, the setter's equality check makes this call a no-op.
    /// </summary>
    public void LoadLocalAvatar()
    {
        ConfigHandler<UserAvatarDataHander>.Instance.UpdateUserAvatar = true;
    }
}
