/*
 * Refreshes the current user's avatar through a step machine and keeps every avatar texture
 * request it creates. Setting UpdateUserAvatar to true starts a one-second timer whose tick,
 * UpdateUserAvatarStatus, resolves at most one Check step per call. Assigning a Do or Load step
 * through the Step setter starts that step's work. Completion callbacks (PlatformGetUserPicture,
 * WebUploadAvatarComplete, WebUpdateAvatarComplete, the texture load callback) then advance the
 * machine, mostly through CheckComplete. A run ends in HanderCompleteStep, which stops the timer
 * and posts a notification, or earlier when a guard clears UpdateUserAvatar; the Load and Add
 * methods separately keep their UserAvatarData entries in a shared list.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using GameSDK;
using GameLib.NotificationCenter;
using System.IO;

public class UserAvatarDataHander : ConfigHandler<UserAvatarDataHander>
{
    /// <summary>
    /// Backing value of UpdateUserAvatar; true only while a refresh run is in progress, and read by
    /// CheckComplete and every tick so that calls outside a run are ignored.
    /// </summary>
    private bool _updateUserAvatar=false;
    /// <summary>
    /// Current step of the run; assign it only through Step so that entering a step starts that
    /// step's work.
    /// </summary>
    private UpdateUserAvatarStep _step=UpdateUserAvatarStep.None;
    /// <summary>
    /// Load attempts made in the current run; reset to 0 when a run starts and increased on each
    /// entry to LoadUserPictureStep or RetryLoadUserPictureStep.
    /// </summary>
    private int _currentCount = 0;
    /// <summary>
    /// Upper limit on load attempts per run, compared with _currentCount after a failed texture
    /// load.
    /// </summary>
    private int _retryCount = 3;
    /// <summary>
    /// Avatar value that selects the platform picture; CheckCanUpdateAvatarStep compares the stored
    /// avatar with it as a string, and DoUpdateAvatarStep parses it to an int for UpdateAvatar.
    /// </summary>
    public const string PlatformAvatarId = "0";
    /// <summary>
    /// Every UserAvatarData created by AddUserAvatarTexture or AddPlatformAvatarTexture; entries
    /// leave only through RemoveAvatarTextureCallBack or CleanCacheData, and the list exists only
    /// after OnInit.
    /// </summary>
    private List<UserAvatarData> _userAvatarDatas;

    public UserAvatarDataHander()
    {

    }
    /// <summary>
    /// Starts or stops a refresh run; assigning the current value does nothing, so a run already in
    /// progress is not restarted.
    /// </summary>
    public bool UpdateUserAvatar
    {
        get
        { 
            return _updateUserAvatar; 
        }
        set
        {
            if (_updateUserAvatar == value)
            {
                return;
            }
            _updateUserAvatar = value;
            if (_updateUserAvatar)
            {
                _currentCount = 0;
                // Registers the tick at a 1.0 second interval so that later calls can resolve the
                // Check steps that follow; RemoveTimer unregisters it by the same method
                // reference.
                SingletonData<TimerManager>.Instance.Add(1.0f, -1, UpdateUserAvatarStatus);
                Step = UpdateUserAvatarStep.CheckPlatformUserPictureStep;
                // The step is set first so this immediate call finds CheckPlatformUserPictureStep,
                // and the first check runs without waiting a second for the timer.
                UpdateUserAvatarStatus();
            }
            else
            {
                // Stopping resets the step to None, so any completion callback that arrives later
                // fails its step check and is ignored.
                RemoveTimer();
                Step = UpdateUserAvatarStep.None;
            }
        }
    }

    /// <summary>
    /// Assigning a new step runs that step's work synchronously, and assigning the current step is
    /// ignored; this is why a failed load switches between the Load and RetryLoad steps.
    /// Transitions can nest: entering DoUpdateAvatarStep reaches LoadUserPictureStep before the
    /// outer assignment returns.
    /// </summary>
    private UpdateUserAvatarStep Step
    {
        get { return _step; }
        set
        {
            if(_step== value)
            {
                return;
            }
            _step = value;
            // Read after _step is updated; only the download step uses it, to choose the platform
            // manager by platformIdKey.
            var userBaseData = DataHandler<UserBaseDataHandler>.Instance.GetCacheData();
            if (_step == UpdateUserAvatarStep.DoPlatformDownUserPictureStep)
            {
                // 下载平台图片
                if (userBaseData.platformIdKey == UserBaseDataHandler.FacebookIdKey)
                {
                    DataHandler<FacebookManager>.Instance.GetUserPicture(userBaseData.platformIdKey, userBaseData.platformId);
                }
                else if (userBaseData.platformIdKey == UserBaseDataHandler.WeixinIdKey)
                {
                    DataHandler<WeixinManager>.Instance.GetUserPicture(userBaseData.platformIdKey, userBaseData.platformId);
                }
                else
                {
                    // A platform key other than Facebook or Weixin ends the run, which also resets
                    // the step to None.
                    UpdateUserAvatar = false;
                }

            }
            else if (_step == UpdateUserAvatarStep.DoUserPictureUploadStep)
            {
                
                //  上传头像
                WebUploadAvatarComplete(true);
            }
            else if (_step == UpdateUserAvatarStep.DoUpdateAvatarStep)
            {
                //  修改头像数据
                DataHandler<UserBaseDataHandler>.Instance.UpdateAvatar(int.Parse(PlatformAvatarId));
                // Success is reported at once, so CheckComplete moves on to LoadUserPictureStep
                // inside this same setter call, after the avatar has been stored as 0.
                WebUpdateAvatarComplete(true);
            }else if(_step == UpdateUserAvatarStep.LoadUserPictureStep || _step== UpdateUserAvatarStep.RetryLoadUserPictureStep)
            {
                // This counter is reset when a refresh starts, so the retry limit counts within
                // one refresh.
                _currentCount++;
                // 加载头像
                Common.Log("UpdateUserAvatarStatus 重新加载头像");

                // Loads the current user's avatar: from the local avatar file when it exists, or
                // else from the remote head image URL.
                string userId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
                string avatar = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.avatar;
                UserAvatarData userAvatarData = LoadUserAvatarTexture(userId, avatar);
                userAvatarData.AutoDelete = true;
                // The callback can arrive after the step has changed. A Texture2D under the key
                // "texture" finishes the run; otherwise the load is retried until the limit is
                // reached.
                userAvatarData.DoLoadAvatarTexture(results =>
                {
                    Texture2D texture = DictionaryConvert.objectValue(results, "texture", null) as Texture2D;
                    if (texture != null)
                    {
                        Step = UpdateUserAvatarStep.HanderCompleteStep;
                    }
                    else
                    {
                        // Example with _retryCount 3: Load makes the count 1, RetryLoad makes it
                        // 2, and Load makes it 3; a third failure finds 3 < 3 false and completes
                        // the run, so at most three attempts are made.
                        if (_currentCount < _retryCount)
                        {
                            Step = _step == UpdateUserAvatarStep.LoadUserPictureStep ? UpdateUserAvatarStep.RetryLoadUserPictureStep : UpdateUserAvatarStep.LoadUserPictureStep;
                        }
                        else
                        {
                            // Running out of attempts still completes the run and posts the
                            // notification.
                            Step = UpdateUserAvatarStep.HanderCompleteStep;
                        }

                    }

                });

            }else if(_step == UpdateUserAvatarStep.HanderCompleteStep)
            {
                // 头像处理完成
                UpdateUserAvatar = false;  
                // Clearing UpdateUserAvatar has already reset the step to None and removed the
                // timer, so listeners see an idle handler when the notification is posted.
                NotificationCenter.Default.Post(UserAvatarNotification.UpdateAvatarCompleteNotification);
        
            }
        }

    }

    ~UserAvatarDataHander()
    {
        RemoveTimer();
    }

    /// <summary>
    /// Starts idle with no timer and an empty avatar list; on a fresh instance the guards in both
    /// setters make the first two assignments no-ops.
    /// </summary>
    override protected void OnInit() 
    {
        UpdateUserAvatar = false;
        Step = UpdateUserAvatarStep.None;
        _userAvatarDatas = new List<UserAvatarData>();
    }

    override protected void OnLoadConfig(TextAsset textAsset)
    {
        
        base.OnLoadConfig(textAsset);
    }

    /// <summary>
    /// Completion callback for the platform picture download, ignored outside
    /// DoPlatformDownUserPictureStep. Success moves on to the upload check, and failure ends the
    /// run.
    /// </summary>
    public void PlatformGetUserPicture(bool isComplete)
    {
        if (_step == UpdateUserAvatarStep.DoPlatformDownUserPictureStep)
        {
            if (isComplete)
            {
                CheckComplete();
            }
            else
            {
                UpdateUserAvatar = false;
            }
        }
    }

    /// <summary>
    /// Same pattern for the upload step: success leads to CheckCanUpdateAvatarStep, and failure
    /// ends the run.
    /// </summary>
    public void WebUploadAvatarComplete(bool isComplete)
    {
        if (_step == UpdateUserAvatarStep.DoUserPictureUploadStep)
        {

            if (isComplete)
            {
                CheckComplete();
            }
            else
            {
                UpdateUserAvatar = false;

            }

        }
    }

    /// <summary>
    /// Same pattern for storing the avatar: success leads to loading the picture, and failure
    /// passes false into UpdateUserAvatar and ends the run.
    /// </summary>
    public void WebUpdateAvatarComplete(bool isComplete)
    {
        if (_step == UpdateUserAvatarStep.DoUpdateAvatarStep)
        {

            if (isComplete)
            {
                CheckComplete();
            }
            else
            {
                UpdateUserAvatar = isComplete;

            }

        }
    }

    /// <summary>
    /// Moves from the current Do step to the step after it. It does nothing when no run is active
    /// or the current step is not a Do step.
    /// </summary>
    public void CheckComplete()
    {
        if (!UpdateUserAvatar)
        {
            return;
        }
        if (_step == UpdateUserAvatarStep.DoPlatformDownUserPictureStep)
        {
            Step = UpdateUserAvatarStep.CheckUserPictureUploadStep;
        }
        else if (_step == UpdateUserAvatarStep.DoUserPictureUploadStep)
        {
            Step = UpdateUserAvatarStep.CheckCanUpdateAvatarStep;
        }
        else if (_step == UpdateUserAvatarStep.DoUpdateAvatarStep)
        {
            Step = UpdateUserAvatarStep.LoadUserPictureStep;
        }
    }

    /// <summary>
    /// Releases each tracked texture before the list is emptied, so no entry is dropped without
    /// RemoveAvatarTexture.
    /// </summary>
    public void CleanCacheData()
    {
        foreach(var t in _userAvatarDatas)
        {
            t.RemoveAvatarTexture();
        }
        _userAvatarDatas.Clear();
    }
    private void RemoveTimer()
    {
        SingletonData<TimerManager>.Instance.Remove(UpdateUserAvatarStatus);
    }

     
    /// <summary>
    /// Timer tick. It checks the cached user on every call, then resolves at most one Check step
    /// and leaves the Do and Load steps to their callbacks.
    /// </summary>
    private void UpdateUserAvatarStatus(object param=null)
    {
      
        if (!UpdateUserAvatar)
        {
            return;
        }
    
        // A user without an id, or one not logged in through a bound platform, ends the run on the
        // first tick.
        GameBaseUserData userBaseData = DataHandler<UserBaseDataHandler>.Instance.GetCacheData();
        // 校验userId
        if (string.IsNullOrEmpty(userBaseData.userId))
        {
            Common.Log("UpdateUserAvatarStatus 没有用户id");
            UpdateUserAvatar = false;
            return;
        }
        if (!userBaseData.LoginedBindPlatform)
        {
            Common.Log("UpdateUserAvatarStatus 没有绑定");
            UpdateUserAvatar = false;
            return;
        }
        Common.Log("UpdateUserAvatarStatus this.Step "+ Step);
        // 加载本地缓存
        if (Step == UpdateUserAvatarStep.CheckPlatformUserPictureStep)
        {
            // The platform picture is looked up in the avatar texture cache by its platform path;
            // a missing texture means it must be downloaded first.
            string facebookAvatarPath = Global.Instance.GetPlatformAvatarPath(userBaseData.platformIdKey, userBaseData.platformId);
            Common.Log("UpdateUserAvatarStatus 社交头像路径 " + facebookAvatarPath);
            GameCache.AvatarTextureCacheObject avatarTextureCacheObject = CacheManager.AddAvatarTexture(facebookAvatarPath);

            if (avatarTextureCacheObject.Texture == null)
            {
                Common.Log("UpdateUserAvatarStatus 第三方没加载缓存， 正在加载第三方缓存");
                Step = UpdateUserAvatarStep.DoPlatformDownUserPictureStep;

            }
            else
            {
                Step = UpdateUserAvatarStep.CheckUserPictureUploadStep;
            }
        }
        else if (Step == UpdateUserAvatarStep.CheckUserPictureUploadStep)
        {
            // 检测用户头像是否上传
            bool isNeedUploadUserPicture = false;
            // Only the Facebook and Weixin keys can request an upload; for other keys the decision
            // depends on the local file check below.
            if (userBaseData.platformIdKey == UserBaseDataHandler.FacebookIdKey)
            {
                isNeedUploadUserPicture = DataHandler<FacebookManager>.Instance.IsNeedUploadUserPicture();
            }
            else if (userBaseData.platformIdKey == UserBaseDataHandler.WeixinIdKey)
            {
                isNeedUploadUserPicture = DataHandler<WeixinManager>.Instance.IsNeedUploadUserPicture();
            }

            if (!isNeedUploadUserPicture)
            {
                // Even when the platform does not ask for one, a missing local avatar file for
                // this user forces an upload.
                bool exists = Global.Instance.CheckUserAvatarExists(ObjectConvert.toString(userBaseData.userId));
                if (!exists)
                {
                    isNeedUploadUserPicture = true;
                    Common.Log("UpdateUserAvatarStatus 本地头像不存在");
                }
            }

            if (isNeedUploadUserPicture)
            {
                Common.Log("UpdateUserAvatarStatus 上传头像");
                Step = UpdateUserAvatarStep.DoUserPictureUploadStep;
            }
            else
            {
                Step = UpdateUserAvatarStep.CheckCanUpdateAvatarStep;
            }
        }
        else if (Step == UpdateUserAvatarStep.CheckCanUpdateAvatarStep)
        {
            string avatar = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.avatar;
            Common.Log("UpdateUserAvatarStatus 当前头像是 " + avatar);
            // Any stored avatar other than PlatformAvatarId is first switched to the platform
            // avatar; one already equal to it goes straight to loading.
            if(avatar != PlatformAvatarId)
            {
                Common.Log("UpdateUserAvatarStatus 头像修改为第三方头像");
                Step = UpdateUserAvatarStep.DoUpdateAvatarStep;
            }else
            {
                Step = UpdateUserAvatarStep.LoadUserPictureStep;
            }
        }

    }

    /// <summary>
    /// Only PlatformAvatarId is served here; for any other avatar id the caller gets null, and
    /// nothing is loaded or tracked.
    /// </summary>
    public UserAvatarData LoadUserAvatarTexture(GLoader icon, string userId, string avatarId)
    {
        
        if(avatarId == PlatformAvatarId)
        {
            return LoadUserAvatarTexture(userId, avatarId);
        }
        else
        {
            return null;
        }

    }


    /// <summary>
    /// Both branches cache the texture, and only the remote fetch also asks for a saved file,
    /// because a local read already comes from that file. Each call creates and tracks a new entry,
    /// even for a user who is already loaded.
    /// </summary>
    public UserAvatarData LoadUserAvatarTexture(string userId, string avatarId = PlatformAvatarId)
    {
        string userAvatarPath = Global.Instance.GetUserAvatarPath(userId);
        string url = string.Empty;
        // 判断是否有本地图片
        if (!File.Exists(userAvatarPath))
        {
            // 网上拉取头像
            url = ChannelManager.Instance.GetHeadImageUrl();
            Common.Log("本地没有图片 网上拉取 url " + url);
            return AddUserAvatarTexture(userId, avatarId, url, true, true);
        }
        else
        {
            Common.Log("本地有图片 读取本地图片");
            url = string.Format("file://{0}", userAvatarPath);
            return AddUserAvatarTexture(userId, avatarId, url, true, false);
        }

    }

    public UserAvatarData LoadPlatformAvatarTexture(string platformKey, string platformId, string url)
    {
        return AddPlatformAvatarTexture(platformKey, platformId, url, true, true);
    }

    /// <summary>
    /// Uses the platform avatar path as the URL, the same path that CheckPlatformUserPictureStep
    /// looks up in the cache.
    /// </summary>
    public UserAvatarData LoadPlatformAvatarTexture(string platformKey, string platformId)
    {
        string url = Global.Instance.GetPlatformAvatarPath(platformKey, platformId);
        return LoadPlatformAvatarTexture(platformKey, platformId, url);
    }

    /// <summary>
    /// The returned entry is also added to _userAvatarDatas and stays tracked until it is removed
    /// by token or by CleanCacheData.
    /// </summary>
    public UserAvatarData AddUserAvatarTexture(string userId, string avatarId, string url, bool saveCache = false, bool saveFile = false)
    {
        UserAvatarData data = new UserAvatarData();
        data.AddUserAvatarTexture(userId, avatarId, url, saveCache, saveFile);
        _userAvatarDatas.Add(data);
        return data;
    }

    public UserAvatarData AddPlatformAvatarTexture(string platformKey, string platformId, string url, bool saveCache=false, bool saveFile= false)
    {
        UserAvatarData data = new UserAvatarData();
        data.AddPlatformAvatarTexture(platformKey, platformId, url, saveCache, saveFile);
        _userAvatarDatas.Add(data);
        return data;
    }

    /// <summary>
    /// The token is userId followed by avatarId with no separator, e.g. "42" and "0" give "420",
    /// and every tracked entry with an equal Token is released.
    /// </summary>
    public void RemoveUserAvatarTexture(string userId, string avatarId)
    {
        string token = string.Format("{0}{1}", userId, avatarId);
        // FindAll returns a separate list, so entries can be removed from _userAvatarDatas while
        // this list is iterated.
        var list = _userAvatarDatas.FindAll(x =>
        {
            return x.Token == token;
        });
        if(list!=null)
        {
            foreach(var t in list)
            {
                RemoveAvatarTextureCallBack(t);
            }
        }
    }

    public void RemovePlatformAvatarTexture(string platformKey, string platformId)
    {
        string token = string.Format("{0}{1}", platformKey, platformId);
        var list = _userAvatarDatas.FindAll(x =>
        {
            return x.Token == token;
        });
        if (list != null)
        {
            foreach (var t in list)
            {
                RemoveAvatarTextureCallBack(t);
            }
        }
    }
    /// <summary>
    /// Releases the entry's texture and stops tracking it; both token-based removals call this for
    /// each match.
    /// </summary>
    public void RemoveAvatarTextureCallBack(UserAvatarData data)
    {
        data.RemoveAvatarTexture();
        _userAvatarDatas.Remove(data);
    }
}
