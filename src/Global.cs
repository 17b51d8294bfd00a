/*
 * Global is a lazily created singleton that owns a hidden, persistent GameObject carrying a
 * GlobalController, and receives the Unity lifecycle calls (Awake, Start, Update, pause and focus)
 * to drive app-wide services. Update runs in a fixed order: it saves prefs, advances guide status,
 * handles the Android back key, and feeds frame time into accumulators. Those accumulators refresh
 * events, ranks and the turntable every second, and upload pending rank writes every five seconds.
 * Pause and focus handlers store timestamps so they can decide whether to reload after a long
 * absence and can report session length. The class also owns the top-level FairyGUI layers (guide,
 * locus animation, network loading, piggy bank, iPhone X masks), all sized from GRootWH with the
 * iPhone X insets, and builds avatar cache paths by hashing ids. The rank members iterate a
 * controller dictionary that only startRank, called from Start, creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameLib.NotificationCenter;
using FairyGUI;
using Firebase.Database;


// Global类名，可在整个项目的任何地方访问（Global.Instance）
public class Global
{
    /// <summary>
    /// Consecutive sorting orders stack these layers above the rest of the UI: locus animation sits
    /// below network loading, which sits below maintenance, so the loading lock covers flying
    /// icons.
    /// </summary>
    public const int locusAnimationOrder = 100000;
    public const int networkLoadingOrder = 100001;
    public const int maintenanceOrder = 100002;

    /// <summary>
    /// OnPause subscribers run before this class records the pause time and pauses ads. OnFocus
    /// subscribers run after the education offline-time bookkeeping.
    /// </summary>
    public event OnApplicationPauseDelegate OnPause;
    public event OnApplicationFocusDelegate OnFocus;

    /// <summary>
    /// Design aspect ratio (width over height). It is compared with the device ratio in the
    /// constructor to set isIpad.
    /// </summary>
    public float DesignScale = ScreenParams.Width / ScreenParams.Height;


    /// <summary>
    /// Cache folder for avatars and share images, set by CreateAvatarDirectory in Awake. It ends
    /// with a slash, so file names are appended directly.
    /// </summary>
    private string _avatarImagePath;
    public GlobalSceneType sceneType;


    // 上一次打开app时间戳
    private float lastOpenTime;

    /// <summary>
    /// ScreenWH is captured once in the constructor from the device pixels. GRootWH is captured in
    /// Awake from the FairyGUI root and is what every layer here is sized from.
    /// </summary>
    public Vector2 ScreenWH;
    public Vector2 GRootWH; //GRoot的宽高
    public float CurrentScale;
    /// <summary>
    /// Only written by SetFullScreenSaScale. It stays 0 until that method runs.
    /// </summary>
    public float FullScreenSaScale;
    public bool isIPhoneX = false;
    public bool isIpad = false;

    /// <summary>
    /// Absence threshold compared against the difference of two NTPManger.Instance.time readings. A
    /// resume at or beyond it reloads the loading scene instead of just re-triggering popups.
    /// </summary>
    private int _reloadTime = 3600;

    //全局控制脚本
    private static Global _instance;

    //Global类型挂接的 GameObject对象
    public GameObject gameObject;
    //全局管理类
    private GlobalController _controller;

    /// <summary>
    /// _onPauseTime holds the NTP time of the last pause. pauseStatus holds the previous pause
    /// state, so a resume is only measured when it really follows a pause.
    /// </summary>
    private int _onPauseTime;//程序离开时系统时间戳
    private bool pauseStatus = false;
    /// <summary>
    /// Assigns _instance before anything else, so the reads through _instance below already see
    /// this object. The GameObject is hidden from the hierarchy and kept across scene loads, and
    /// the GlobalController attached to it is what LoadNewScene and UnloadUnusedAssets delegate to.
    /// </summary>
    public Global()
    {
        _instance = this;
        gameObject = new GameObject("Global");
        gameObject.hideFlags = HideFlags.HideInHierarchy;
        gameObject.SetActive(true);
        UnityEngine.Object.DontDestroyOnLoad(gameObject);//保证不被释放
        if (CommonConfig.canShowFPS)
        {
            //FPS界面
            gameObject.AddComponent<FPSDisplay>();
        }
        _controller = gameObject.AddComponent<GlobalController>();

        ScreenWH = new Vector2(Screen.width, Screen.height);
        // Device aspect ratio. For example, 1536x2048 gives 0.75, and isIpad becomes true whenever
        // this exceeds DesignScale, i.e. the screen is relatively wider than the design.
        CurrentScale = _instance.ScreenWH.x / _instance.ScreenWH.y;//Screen.width设备的实际宽度  Screen.height 设备的实际高度
        isIpad = _instance.CurrentScale > _instance.DesignScale;

        isIPhoneX = Common.CheckIsIPhone10();
        Common.Log("_instance.isIpad " + _instance.isIpad);
        Common.Log("_instance.isIPhoneX " + _instance.isIPhoneX);
    }

    public const string AvatarJointKey= "0755TradeAndFight";

    //双重锁，保证极在多线程情况下的线程安全,这里应该保证锁定对象的引用类型
    private static object syncRoot = new object();

    //队全局唯一实例的访问
    public static Global Instance
    {
        get
        {
            // The lock is taken on every read, not only on creation, so two threads racing the
            // first access cannot each build a Global and its GameObject.
            lock (syncRoot)
            {
                if (_instance == null)
                {
                    _instance = new Global();
                }
            }
            return Global._instance;
        }
    }

    /// <summary>
    /// Ads are paused on pause and resumed on resume. On resume the account SDK is always
    /// re-initialized, and the stored pauseStatus is updated last so the next call compares against
    /// this one.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        //应用程序暂停
        if (OnPause != null)
            OnPause(pauseStatus);

        Debug.Log(string.Format("OnApplicationPause:this.pauseStatus.{0},pauseStatus.{1}", this.pauseStatus, pauseStatus));
        if (pauseStatus == true)
        {
            Common.Log("游戏暂停");
            _onPauseTime = NTPManger.Instance.time;
            SingletonData<RewardAdsManager>.Instance.onPause();
            SingletonData<IntersAdsManager>.Instance.onPause();
        }
        else
        {
            Common.Log("游戏回复");

            SingletonData<RewardAdsManager>.Instance.onResume();
            SingletonData<IntersAdsManager>.Instance.onResume();

            // Only measures the absence when the previous call was a pause, so a resume without a
            // matching pause does not subtract a stale _onPauseTime.
            if(this.pauseStatus == true)
            {
                int onResumeTime = NTPManger.Instance.time;
                // Example: pause at 1000 and resume at 4700 gives 3700, which is at least 3600, so
                // ReloadGame(true) reloads. A resume at 2000 gives 1000, so ReloadGame(false) only
                // re-triggers popups.
                int offTime = onResumeTime - _onPauseTime;
                bool reloadflag = false;
                if (offTime >= _reloadTime)
                {
                    reloadflag = true;
                }
                ReloadGame(reloadflag);
            }

            GameSDK.ChannelManager.Instance.InitOrActiviteAccountSDK();
        }
        this.pauseStatus = pauseStatus;
    }

    /// <summary>
    /// Runs the education offline-duration bookkeeping when the education node exists, then
    /// notifies subscribers. Losing focus forces a prefs save and reports stay time, while
    /// regaining focus restarts the stay timer. Finally, every rank controller is told, which
    /// requires startRank to have built _rankControllers.
    /// </summary>
    public void OnApplicationFocus(bool focusStatus)
    {
        Debug.Log(string.Format("OnApplicationFocus:focusStatus.{0}", focusStatus));

        if(EducationUI.EducationNode.Instance != null)
        {
            if (focusStatus)
            {
                // 离线结束
                DataHandler<EventDataHandler>.Instance.updateOfflineDuration(EducationUI.EducationNode.Instance.mainData.currentEventData);
            }
            else
            {
                // 离线开始
                DataHandler<EventDataHandler>.Instance.updateLastOfflineTime(EducationUI.EducationNode.Instance.mainData.currentEventData);
            }
        }

        if (OnFocus != null)
            OnFocus(focusStatus);

        if (!focusStatus)//离开画面
        {
            PlayerPrefsUtils.ForceSave();
            // Stay time since the last focus gain or Awake. For example, lastOpenTime 12.5 and a
            // current time of 72.5 report 60 seconds, but only when positive and when user data is
            // loaded.
            float onceStayTime = Time.realtimeSinceStartup - lastOpenTime;
            if (onceStayTime > 0 && DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData != null)
            {
                GameSDK.ChannelManager.Instance.TrackingAliveTime(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, onceStayTime);
            }
        }
        else//返回画面
        {
            lastOpenTime = Time.realtimeSinceStartup;

            AdsUtils.PlayAds = false;
        }

        rankOnFocus(focusStatus);
    }

    //重启游戏（清理或者打开Loading界面）
    public void ReloadGame(bool reload)
    {
        if(reload) {
            SingletonData<PopupManager>.Instance.ReloadLoadingScene();
        }
        else
        {
            //关闭广告
            SingletonData<PopupManager>.Instance.TriggerPopupOption(true);
        }
    }

    //管理类唤醒后执行
    public void Awake()
    {
        // Must run after GRoot exists, because GRootWH is read here and later used by every layer
        // and by SetFullScreenSaScale.
        Common.PropertyTestLog("Profile Global Awake ");
        GRootWH = GRoot.inst.size;

        //最开始游戏的时间
        lastOpenTime = Time.realtimeSinceStartup;

        Screen.orientation = ScreenOrientation.Portrait;
        CreateAvatarDirectory();
        CommonConfig.Device = "ANDROID";

        // Reads the default Java Locale through JNI. Only the ISO3 country is kept, as a
        // one-element JSON list. An empty country leaves MobileRegionJson unchanged, and the rest
        // is logging.
        using (AndroidJavaClass jcLocale = new AndroidJavaClass("java.util.Locale"))
        {
            using (AndroidJavaObject joLocale = jcLocale.CallStatic<AndroidJavaObject>("getDefault"))
            {
                string country3 = joLocale.Call<string>("getISO3Country");
                if(!string.IsNullOrEmpty(country3))
                {
                    CommonConfig.MobileRegionJson = JsonParse.SerializeObject(new List<string> { country3 });
                }

                Debug.Log("默认语言代码: " + joLocale.Call<string>("getLanguage"));
                Debug.Log("默认地区代码: " + joLocale.Call<string>("getCountry"));
                Debug.Log("---------------------------------------");
                Debug.Log("默认语言描述: " + joLocale.Call<string>("getDisplayLanguage"));
                Debug.Log("默认地区描述: " + joLocale.Call<string>("getDisplayCountry"));
                Debug.Log("默认语言,地区描述: " + joLocale.Call<string>("getDisplayName"));
                Debug.Log("---------------------------------------");
                Debug.Log("语言环境三字母缩写: " + joLocale.Call<string>("getISO3Language"));
                Debug.Log("国家环境三字母缩写: " + joLocale.Call<string>("getISO3Country"));
                Debug.Log("---------------------------------------");
            }
        }

        //泰国时间：时区优先
        using (AndroidJavaClass jc = new AndroidJavaClass("java.util.TimeZone"))
        {
            using (AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getDefault"))
            {
                // getRawOffset is in milliseconds and excludes daylight saving. Integer division
                // keeps whole hours only: 25200000 gives 7, 19800000 (+5:30) gives 5, and
                // -12600000 truncates toward zero to -3.
                int timeOffset = jo.Call<int>("getRawOffset"); // ms
                Debug.Log("current timeOffset = " + timeOffset);
                CommonConfig.TimeZone = timeOffset / (1000 * 3600);
                string displayName = jo.Call<string>("getDisplayName");
                Debug.Log("current getDisplayName " + displayName);
            }
        }
        Common.PropertyTestLog("Profile Global CommonConfig ");
        // Localization is reloaded after Device, region and time zone are set in CommonConfig.
        ConfigHandler<LocalizableDataHandler>.Instance.ReloadFairyLocalizable();
        Common.PropertyTestLog("Profile Global ReloadFairyLocalizable ");

        Debug.LogFormat("time zone:{0}", CommonConfig.TimeZone);
        Common.Log("mobileRegionJson:" + CommonConfig.MobileRegionJson);


        Common.PropertyTestLog("Profile Global FacebookManager InitOrActivate ");

        Common.PropertyTestLog("Profile Global InitializeNativeManifest ");
        // Routes "NetworkLoading" notifications to the loading-node counter. OnDestroy removes
        // this registration for the same owner.
        NotificationCenter.Default.Register("NetworkLoading", this, (NotificationMessage msg) => {
            NetworkLoadingHandler(msg);
        });
    }

    public void OnDestroy()
    {
        NotificationCenter.Default.RemoveRegister("NetworkLoading", this, null);
    }

    //脚本start之前执行
    public void Start()
    {
        Common.PropertyTestLog("Profile Global Start ");
        GameSDK.ChannelManager.Instance.InitAppsflyer();
        // The account SDK is initialized here and again on every resume in OnApplicationPause.
        GameSDK.ChannelManager.Instance.InitOrActiviteAccountSDK();//指定初始化相关的sdk
        Common.PropertyTestLog("Profile Global InitOrActiviteAccountSDK ");

        InitBuglySDK();
        Common.PropertyTestLog("Profile Global InitBuglySDK ");
        Common.PropertyTestLog("Profile Global CheckStatisticWithKey ");
        //初始化广告sdk,请求广告
        RewardAdsManager adsManager1 = SingletonData<RewardAdsManager>.Instance;
        // Reading both ad manager singletons creates them here, so ads start loading at startup
        // rather than on first use.
        IntersAdsManager adsManager2 = SingletonData<IntersAdsManager>.Instance;
        Debug.Log("adsManager init" + ObjectConvert.toString(adsManager1) + ObjectConvert.toString(adsManager2));

        //初始化本地消息推送
        SingletonData<NotificationManager>.Instance.Awake();
        Common.PropertyTestLog("Profile Global NotificationManager ");

        // Builds _rankControllers. Rank accessors, focus changes and the one-second refresh all
        // depend on this having run.
        startRank();
    }

    //当前界面大小比例发生变化时，调用刷新铺满全屏的界面大小
    public void SetFullScreenSaScale()
    {
        Common.Log("GRoot.inst.width " + GRoot.inst.width);
        Common.Log("GRoot.inst.height " + GRoot.inst.height);
        // Each axis scale is at least 1 and only grows when the root exceeds the design size. For
        // example, a 750x1624 root against a 750x1334 design gives 1 and about 1.217, and the
        // larger value wins.
        float scalew = 1;
        if (GRootWH.x > ScreenParams.Width)
        {
            scalew = GRootWH.x / ScreenParams.Width;
        }

        float scaleh = 1;
        if (GRootWH.y > ScreenParams.Height)
        {
            scaleh = GRootWH.y / ScreenParams.Height;
        }

        FullScreenSaScale = Mathf.Max(scalew, scaleh);
        Common.Log("this.FullScreenSaScale " + FullScreenSaScale);
    }

    private void InitBuglySDK()
    {
        // Bugly debug output is on everywhere except production.
        if (CommonConfig.IsProduction())
        {
            //去除调试信息
            BuglyAgent.ConfigDebugMode(false);
        }
        else
        {
            BuglyAgent.ConfigDebugMode(true);
        }
        // Crash reports are tagged with the channel and the app version.
        BuglyAgent.ConfigDefault(CommonConfig.GetChannel(), Application.version, null, 0);
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
        BuglyAgent.EnableExceptionHandler();
        BuglyAgent.PrintLog(LogSeverity.LogInfo, "Init the bugly sdk");
    }
    //每一帧执行脚本
    public void Update()
    {
        // Order matters: prefs persist first, guide state is updated before the back key is
        // handled, and the timed updates run last.
        PlayerPrefsUtils.Update();
        UpdateGuideStatus();
        CheckQuit();//检测安卓返回按钮
        UpdateBySecond();
    }

    public bool IsEduScene()
    {
        // Checks the active scene's build index. IsInEduScene instead checks the sceneType field,
        // which this class never assigns, so the two can differ.
        return SceneManager.GetActiveScene().buildIndex == (int)SceneName.Education;
    }

    public bool IsInEduScene()
    {
        return sceneType == GlobalSceneType.SceneTypeEdu;
    }


    public void GetIpInfo()
    {
        // Asynchronous fetch. The callback converts the response to a string and hands it to
        // GetIpInfoHandler, which ignores null or empty text.
        GameHTTP.WWWGetJsonTextHelper.LoadJsonText(
            CommonConfig.GetIPInfoURL,
            (object obj) =>
            {
                string jsonString = ObjectConvert.toString(obj);
                GetIpInfoHandler(jsonString);
            }
        );
    }

    private void GetIpInfoHandler(string jsonString)
    {
        Common.Log("jsonString " + jsonString);
        if (jsonString != null && jsonString != string.Empty)
        {
            Dictionary<string, object> ipInfo = JsonParse.DeserializeObject<Dictionary<string, object>>(jsonString);
            if (ipInfo != null)
            {
            }
        }
    }

    //切换场景
    public void LoadNewScene(SceneName sceneIndex)
    {
        // Does nothing when the GameObject or controller is missing, so a scene request can be
        // silently dropped.
        if(gameObject != null && _controller != null)
            _controller.LoadNewScene(sceneIndex);
    }

    //强制清理无用的内存
    public void UnloadUnusedAssets(Action callback)
    {
        if (gameObject != null && _controller != null)
            _controller.UnloadUnusedAssets(callback);
    }
    
    private void quitApplication()
    {
        // Focus-loss runs first so PlayerPrefs are force-saved and stay time is reported, then the
        // pause path records the time and pauses ads, before the process exits.
        OnApplicationFocus(false);//保存玩家数据
        OnApplicationPause(true);

        Application.Quit();
    }

    protected void CreateAvatarDirectory()
    {
        // A failed directory creation is only logged, and _avatarImagePath is still set, so later
        // writes into it fail and are logged in turn.
        _avatarImagePath = Application.persistentDataPath + "/ImageCache/";
        if (!Directory.Exists(_avatarImagePath))
        {
            try
            {
                Directory.CreateDirectory(_avatarImagePath);
            }
            catch (Exception e)
            {
                Common.Log("创建头像文件夹失败  error " + ObjectConvert.toString(e));
            }
        }
    }

    //保存分享图片
    public string SaveSharePrice(byte[] data, string name)
    {
        // Returns the intended path even when the write throws, so callers cannot tell from the
        // result whether the file exists.
        string savePath = _avatarImagePath + name;
        try
        {
            File.WriteAllBytes(savePath, data);
        }
        catch (Exception e)
        {
            Common.Log("保存分享图片失败 error " + ObjectConvert.toString(e));
        }
        return savePath;
    }

    //这两个方法肯定不是每个地方都要调用，但是放在Global类更加方便
    public string GetUserAvatarPath(string userId)
    {
        // The local file name is the SHA1 of userId followed by AvatarJointKey, plus ".png". The
        // server path below uses the same hash, so a downloaded avatar lands under the name this
        // lookup expects.
        string toString = string.Format("{0}{1}", userId, AvatarJointKey); //头像与拿到本地的文件名就不要随便改了，除非新客户端不支持
        string imageName = string.Format("{0}{1}.png", _avatarImagePath, StringConvert.SHA1(toString));
        return imageName;
    }
    //获取服务器上的头像路径
    public string GetUserAvatarServerPath(string userId)
    {
        string toString = string.Format("{0}{1}", userId, AvatarJointKey); //服务器上的文件名不能换
        string serverAddress = string.Format("{0}{1}.png", CommonConfig.AvatarUrl, StringConvert.SHA1(toString));
        return serverAddress;
    }

    //获取社交平台上的头像本地路径
    public string GetPlatformAvatarPath(string platformKey, string platformId)
    {
        // Platform avatars hash platformKey, platformId and the literal "avatar". The result never
        // shares the user-avatar name scheme, and UpdateAvatarImagePath renames between the two.
        string toString = string.Format("{0}{1}avatar", platformKey, platformId);
        string imageName = string.Format("{0}{1}.png", _avatarImagePath, StringConvert.SHA1(toString));
        return imageName;
    }

    public void UpdateAvatarImagePath(string userId, string platformKey, string platformId)
    {
        // Moves a cached social-platform avatar to the user-avatar name once the user id is known.
        // A missing source returns early. File.Move throws when the target already exists, and
        // that or any other IO error is only logged, leaving the source in place.
        string originImagePath = GetPlatformAvatarPath(platformKey, platformId);
        string newImagePath = GetUserAvatarPath(userId);

        if (!File.Exists(originImagePath))
        {
            Common.Log("本地没有第3方头像 path " + originImagePath);
            return;
        }

        try
        {
            File.Move(originImagePath, newImagePath);
        }
        catch (Exception e)
        {
            Common.Log("修改头像路径失败 error " + ObjectConvert.toString(e));
        }
    }

    //保存头像
    public void SaveAvatarImagePath(Byte[] data, string savePath)
    {
        // Writes to whatever path the caller gives, typically from GetUserAvatarPath. Failures are
        // only logged.
        try
        {
            File.WriteAllBytes(savePath, data);
        }
        catch (Exception e)
        {
            Common.Log("保存头像文件失败 error " + ObjectConvert.toString(e));
        }

    }

    //检测本地是否存在头像
    public bool CheckUserAvatarExists(string userId)
    {
        string localPath = GetUserAvatarPath(userId);
        Common.Log("检查本地是否存在头像 path" + localPath);
        return File.Exists(localPath);//检测文件在不在本地
    }

    //检测本地是否存在社交平台头像
    public bool CheckPlatformAvatarExists(string platformKey, string platformId)
    {
        string localPath = GetPlatformAvatarPath(platformKey, platformId);
        Common.Log("检查本地是否存在社交平台头像 path" + localPath);
        return File.Exists(localPath);//检测文件在不在本地
    }

    public void updateEvent()
    {
        // Updates every event against one NTP time reading and saves the cache at most once per
        // call.
        EventData[] dataList = DataHandler<EventDataHandler>.Instance.eventDataList;
        if (dataList == null)
        {
            return;
        }
        int time = NTPManger.Instance.time;
        bool change = false;
        foreach (var ev in dataList)
        {
            // The call sits before || so it runs for every event. With change first,
            // short-circuiting would skip the remaining events once one had changed.
            change = ev.updateByNtpTime(time) || change;
        }

        if (change)
        {
            DataHandler<EventDataHandler>.Instance.SaveCacheData();
        }
    }

    /// <summary>
    /// Adds two masks covering the top and bottom insets: the top one at y 0 and the bottom one at
    /// GRootWH.y minus the bottom inset height, both at the iPhone X sorting order. Each call adds
    /// a new pair.
    /// </summary>
    public void adapterIPhoneX() {
        if (isIPhoneX)
        {
            _topMaskNode = CommonUI.MaskComponentNode.CreateInstance();
            GRoot.inst.AddChild(_topMaskNode);

            _bottomMaskNode = CommonUI.MaskComponentNode.CreateInstance();
            GRoot.inst.AddChild(_bottomMaskNode);

            _topMaskNode.SetSize(GRootWH.x, ScreenParams.IphoneXTopHeight);
            _bottomMaskNode.SetSize(GRootWH.x, ScreenParams.IphoneXBottomHeight);

            _topMaskNode.xy = new Vector2(0, 0);
            _bottomMaskNode.xy = new Vector2(0, GRootWH.y - ScreenParams.IphoneXBottomHeight);

            _topMaskNode.sortingOrder = ScreenParams.AdapterIPhoneXSortingOrder;
            _bottomMaskNode.sortingOrder = ScreenParams.AdapterIPhoneXSortingOrder;
        }
    }

    /// <summary>
    /// The modified format is assigned back through textFormat so the label applies the new size.
    /// </summary>
    public void ModifiedLabelFontSize(GTextField label, int size) {
        var format = label.textFormat;
        format.size = size;
        label.textFormat = format;
    }

    /// <summary>
    /// Escape is the Android back key. It is ignored while a window close is in flight or the
    /// loading lock is visible. If the top window allows it, that window is closed and further
    /// presses are blocked until its removed-from-stage callback clears _quitflag. If the window
    /// refuses, nothing happens. With no window open, a confirmation alert offers quitApplication.
    /// </summary>
    private void CheckQuit() {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (_quitflag)
            {
                return;
            }

            Common.Log("退出按钮");

            if (_loadingNode != null && _loadingNode.visible)
            {
                return;
            }

            IPopupWindow topWindow = SingletonData<PopupManager>.Instance.GetTopWindow();
            if(topWindow != null) {
                if (topWindow.CanQuit())
                {
                    _quitflag = true;
                    topWindow.CloseWindowDoEvent(new OnRemovedFromStageEvent(delegate()
                    {
                        _quitflag = false;
                    }));
                }
            } else {
                var window = new CommonUI.SimpleAlertWindow(
                    String.Empty,
                    Common.LocalizedStringForKey("Do you really want to exit the game?", true),
                    quitApplication,
                    null
                );
                SingletonData<PopupManager>.Instance.ShowWindow(window);
            }
        }
    }

    private bool _quitflag;

    private CommonUI.MaskComponentNode _topMaskNode;
    private CommonUI.MaskComponentNode _bottomMaskNode;

    #region 引导相关逻辑（引导层、控制引用等）
    public GuideUI.GuideNodeLayer GuideLayer
    {
        get
        {
            return _guideLayer;
        }
    }
    private GuideUI.GuideNodeLayer _guideLayer;
    /// <summary>
    /// Who is driving input. Guides only trigger under User control, and animations only under User
    /// or Guide control.
    /// </summary>
    public GlobalControlType controlType;
    public bool DontTriggerGuide
    {
        get
        {
            return controlType != GlobalControlType.User;
        }
    }

    public bool DontTriggerAnimation
    {
        get
        {
            return (controlType != GlobalControlType.User) && (controlType != GlobalControlType.Guide);
        }
    }

    /// <summary>
    /// Creates the guide layer once, at the guide sorting order. With iPhone X it is shrunk between
    /// the insets and shifted down by the top inset; for example, a 1624-high root with insets of
    /// 88 and 68 gives a 1468-high layer at y 88. The layer is reset on every call, even when it
    /// already existed.
    /// </summary>
    public void CreateGuideLayerNode()
    {
        if (HadGuideLayer() == false)
        {
            _guideLayer = GuideUI.GuideNodeLayer.CreateInstance();
            GRoot.inst.AddChild(_guideLayer);
            _guideLayer.sortingOrder = ScreenParams.GuideLayerSortingOrder;
            Vector2 wh = Instance.GRootWH;
            if(Instance.isIPhoneX) {
                _guideLayer.SetSize(wh.x, wh.y - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
                _guideLayer.xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
            } else {
                _guideLayer.size = wh;
            }

            Common.ChangeGraphicsLayer(_guideLayer.displayObject, "21");
        }

        ResetGuideLayer();
    }

    #region 引导手势相关逻辑
    public void HiddenGuideLayerNode()
    {
        if (HadGuideLayer())
        {
            _guideLayer.visible = false;
        }
    }

    public void RemoveGuideLayerNode()
    {
        if (HadGuideLayer())
        {
            // The layer is removed from GRoot with disposal, and the field is cleared so
            // HadGuideLayer reports false and the next CreateGuideLayerNode builds a fresh one.
            GRoot.inst.RemoveChild(_guideLayer, true);
            _guideLayer = null;
        }
    }

    public bool HadGuideLayer()
    {
        return _guideLayer != null;
    }

    public void HideGesture()
    {
        // Requires the guide layer to exist, since _guideLayer is dereferenced without a check.
        _guideLayer.guideGesture.HadEffect = false;
        _guideLayer.guideGesture.HadGestures = false;
    }

    public void SetTouchStatus(GuideNodeLayerTouchStatus status)
    {
        // Unlike HideGesture, this is a silent no-op when no guide layer exists.
        if (_guideLayer == null)
        {
            return;
        }
        _guideLayer.TouchStatus = status;
    }


    /// <summary>
    /// 重置该层
    /// </summary>
    /// <param name="hadBg">是否包含背景</param>
    /// <param name="setSize">是否随窗口尺寸发生变化</param>
    public void ResetGuideLayer(bool hadBg = false, bool setSize = false)
    {
        // Requires _guideLayer to be set. CreateGuideLayerNode guarantees that before it calls
        // this.
        _guideLayer.ResetGuideLayer(hadBg, setSize);
    }
    #endregion

    public void UpdateGuideStatus() {
        DataHandler<GuideDataHandler>.Instance.UpdateGuideStepStatus();
    }

    #region 引导部分，商店界面的顔色UI坐标缓存
    /// <summary>
    /// 引导部分，商店界面的顔色UI坐标缓存
    /// </summary>
    public Dictionary<string, float> ShopWindowFoodPosYDic = new Dictionary<string, float>();
    public void UpdateShopPosY(string eventName, float posy)
    {
        // The last Y reported for an event name overwrites any earlier one.
        ShopWindowFoodPosYDic[eventName] = posy;
    }
    #endregion
    #endregion
    #region 动画逻辑（动画节点、创建、销毁、清空）
    private CommonUI.LocusAnimationNode _locusNode;
    public void CreateLocusAnimationNode()
    {
        // Created once. Unlike the guide and loading layers, the iPhone X size is taken from
        // GRoot's current size rather than the cached GRootWH.
        if (_locusNode == null)
        {
            //增加动画层
            _locusNode = UIPackage.CreateObject(
                "CommonUI",
                "LocusAnimationNode"
            ) as CommonUI.LocusAnimationNode;
            GRoot.inst.AddChild(_locusNode);
            _locusNode.sortingOrder = locusAnimationOrder;
            if(Global.Instance.isIPhoneX) {
                _locusNode.SetSize(GRoot.inst.width, GRoot.inst.height - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
                _locusNode.xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
            } else {
                _locusNode.MakeFullScreen();
            }
            _locusNode.visible = true;
        }
    }


    //公用方法：让一个图标到指定位置
    public CommonUI.ObjectLocusNode SetLocusAnimation(Vector2 startPos, Vector2 endPos, ObjectConfig objectData, bool pivotAsAnchor,
        bool random, float scale = 1, string locusName = null) {
        // Requires CreateLocusAnimationNode to have run. An object node is created at startPos and
        // then wrapped in a locus node that moves it to endPos, and the caller receives that locus
        // node.
        CommonUI.ObjectNode obj = _locusNode.CreateObjectNode(
            startPos,
            objectData,
            pivotAsAnchor,
            scale
        );
        CommonUI.ObjectLocusNode node = _locusNode.CreateObjectLocusNode(
            obj,
            startPos,
            endPos,
            random,
            locusName
        );

        return node;
    }

    //采集物品动画
    public void CollectObjectAnimation(ObjectKeyCount product, Vector2 startPos, Vector2 size, bool isAdd = true, float scale = 1, bool changePivot = true)
    {
        // Silently skipped until the locus layer exists. A single product uses index 0 and id 0,
        // and the pivot handling of the effect follows changePivot.
        if (_locusNode == null)
        {
            return;
        }

        _locusNode.status.selectedPage = "stay";
        _locusNode.CreateIncomeCountNode(product, 0, startPos, isAdd, scale, 0);
        _locusNode.CreateEffectPoolNode(startPos, size, scale, changePivot);
    }

    //采集多个物品动画
    public void CollectObjectsAnimation(List<ObjectKeyCount> products, Vector2 startPos, Vector2 size, bool isAdd = true, float scale = 1, int mantoId = 0)
    {
        if (_locusNode == null)
        {
            return;
        }

        // The page switches to "stay" before the empty check, so an empty list still changes the
        // layer state without spawning nodes.
        _locusNode.status.selectedPage = "stay";
        int count = products.Count;
        if (count == 0)
        {
            return;
        }
        int index = 0;
        foreach (ObjectKeyCount product in products)
        {
            // Each product gets its list position as index, so several income nodes from one start
            // point can be told apart.
            _locusNode.CreateIncomeCountNode(product, index, startPos, isAdd, scale, mantoId);
            index++;
        }
        _locusNode.CreateEffectPoolNode(startPos, size, scale, true);
    }

    public void RemoveGetItemAni()
    {
        if (_locusNode == null)
        {
            return;
        }
        // Switching the controller page to "remove" is how pending collect animations are cleared.
        _locusNode.status.selectedPage = "remove";
    }
    #endregion
    #region loading动画逻辑
    /// <summary>
    /// Net count of show-minus-hide notifications. The node is shown while it is above zero. For
    /// example, two shows and one hide leave 1, which keeps the lock visible.
    /// </summary>
    int _showLoadingCount;
    NetworkLoadingUI.NetworkLoadingNode _loadingNode;

    //创建loading界面，该界面主要用于读取和网络加载情况，层级高（用于锁屏）
    public void CreateNetworkLoadingNode()
    {
        // Created hidden at networkLoadingOrder. Only NetworkLoadingHandler changes its visibility
        // afterwards.
        if(_loadingNode == null) {
            _loadingNode = UIPackage.CreateObject("NetworkLoadingUI", "NetworkLoadingNode") as NetworkLoadingUI.NetworkLoadingNode;
            GRoot.inst.AddChild(_loadingNode);
            _loadingNode.sortingOrder = networkLoadingOrder;

            UpdateLoadingNodeView();

            _loadingNode.visible = false;
        }
    }

    /// <summary>
    /// Re-applies the root size and the iPhone X insets to an existing loading node. It does
    /// nothing before creation.
    /// </summary>
    public void UpdateLoadingNodeView()
    {
        if (_loadingNode != null)
        {
            Vector2 wh = Instance.GRootWH;
            if (Instance.isIPhoneX)
            {
                _loadingNode.SetSize(wh.x, wh.y - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
                _loadingNode.xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
            }
            else
            {
                _loadingNode.size = wh;
            }
        }
    }

    private void NetworkLoadingHandler(NotificationMessage msg)
    {
        // The notification payload is read as a bool: true adds a show request and false removes
        // one.
        bool isShow = ObjectConvert.toBool(msg.UserInfo);
        if (isShow)
        {
            _showLoadingCount++;
        }
        else
        {
            _showLoadingCount--;
        }

        // The counter is updated even before the node exists, but only an existing node is shown
        // or hidden.
        if (_loadingNode == null)
        {
            return;
        }
        _loadingNode.show = _showLoadingCount > 0;
    }
    #endregion

    #region 金猪按钮逻辑
    CommonUI.CollectGoldPigButton _piggyBankBtn;

    public CommonUI.CollectGoldPigButton PiggyBankBtn
    {
        get { return _piggyBankBtn; }
    }

    public void ShowPiggyBankBtn(Vector2 xy)
    {
        // Requires EducationUI.EducationNode.Instance. The button is created only when the piggy
        // bank status equals 2. An existing button instead has its visibility follow that status,
        // and it is repositioned and made non-touchable either way.
        bool hadPiggyBank = EducationUI.EducationNode.Instance.mainData.piggyBankData.status == 2;

        if (_piggyBankBtn == null)
        {
            if (hadPiggyBank)
            {
                _piggyBankBtn = CommonUI.CollectGoldPigButton.CreateInstance();
                GRoot.inst.AddChild(_piggyBankBtn);
                _piggyBankBtn.sortingOrder = ScreenParams.PiggyBankSortingOrder;
            }
        }
        else
        {
            _piggyBankBtn.visible = hadPiggyBank;
        }

        if (_piggyBankBtn != null)
        {
            _piggyBankBtn.xy = xy;
            _piggyBankBtn.touchable = false;
        }
    }

    public void RemovePiggyBankBtn()
    {
        if (_piggyBankBtn == null)
        {
            return;
        }
        // Removes and disposes the button. Clearing the field lets ShowPiggyBankBtn create a new
        // one.
        GRoot.inst.RemoveChild(_piggyBankBtn, true);
        _piggyBankBtn = null;
    }

    #endregion

    #region 排行榜

    /// <summary>
    /// Lazily bound to Firebase's ".info/connected" path, whose value tells whether the client is
    /// connected.
    /// </summary>
    public Firebase.Database.DatabaseReference rankConnectRef { get; private set; }
    private int _checkRankConnectCount;
    private RankType _rankType;
    public RankType rankType {
        get
        {
            return _rankType;
        }
        // Setting the same value is ignored. A new value is pushed to every controller, and
        // switching to Bmob also restarts each controller's Bmob ranking.
        set {

            if(_rankType == value) 
            {
                return;
            }
            _rankType = value;
            foreach(var kv in _rankControllers) 
            {
                kv.Value.rankType = _rankType;
                if (_rankType == RankType.Bmob)
                {
                    kv.Value.startBmobRank();
                }
            }
        }
    }

    private Dictionary<RankControllerType, RankController> _rankControllers;

    public void startRank() {
        // The backing field is set directly, so the setter's restart loop does not run. Only the
        // Week controller is registered, which is the only key the rank getters below can use.
        _rankType = RankType.Bmob;
        _rankControllers = new Dictionary<RankControllerType, RankController>();
        _rankControllers[RankControllerType.Week] = new WeekRankController();

        foreach (var kv in _rankControllers)
        {
            kv.Value.startRank();
        }

        // Registers readRank with FairyGUI Timers at a 900-second interval.
        Timers.inst.Add(900f, -1, readRank);
    }

    /// <summary>
    /// Frame-time accumulators for the one-second and five-second work, compared against the
    /// thresholds _delay1 and _delay5.
    /// </summary>
    private float _currentDelay1;
    private float _currentDelay5;
    private float _delay1 = 1;
    private float _delay5 = 5;
    /// <summary>
    /// Checks Firebase connectivity. Each false reading increments a counter that is never reset,
    /// and on the third false the rank type is switched to Bmob and this timer callback is removed.
    /// A true reading removes the callback at once.
    /// </summary>
    private void changeRank(object param = null) {
        if(rankType == RankType.FireBase)
        {
            if (GameSDK.ChannelManager.RootDatabaseReference == null) {
                return;
            }
            if (rankConnectRef == null)
            {
                rankConnectRef = GameSDK.ChannelManager.RootDatabaseReference.Child(".info/connected");
            }
            rankConnectRef.GetValueAsync().ContinueWith(task => {
                if (task.IsFaulted)
                {
                    // Handle the error...
                    Debug.Log("FirebaseDatabase connect query, fault");
                }
                else if (task.IsCompleted)
                {
                    Debug.Log("FirebaseDatabase connect query success: " + ObjectConvert.toBool(task.Result.Value));
                    DataSnapshot snapshot = task.Result;
                    bool remove = false;
                    if (ObjectConvert.toBool(task.Result.Value) == false)
                    {
                        _checkRankConnectCount++;

                        if (_checkRankConnectCount >= 3)
                        {
                            rankType = RankType.Bmob;
                            remove = true;
                        }
                    }
                    else
                    {
                        remove = true;
                    }

                    if (remove == true)
                    {
                        // Removal stops further checks once a decision is reached, whether
                        // connected or falling back to Bmob.
                        Timers.inst.Remove(changeRank);
                    }
                }
            });
        }
    }
    
    private void readRank(object param = null) {
        foreach(var kv in _rankControllers) {
            kv.Value.readRank();
        }
    }
    //是否需要写入排行榜
    private bool _needWriteRank;
    //需要写入排行榜时
    public void writeRank() {
        // Only sets a flag. The actual upload happens in the next five-second tick, so three calls
        // within one window cause a single updateRank per controller.
        _needWriteRank = true;
    }
    //定时检查，如果需要上传则执行上传操作
    private void updateRank() {
        if (_needWriteRank == false)
        {
            return;
        }
        // The flag is cleared before uploading, so a writeRank made during the upload schedules
        // another one for the next tick.
        _needWriteRank = false;
        foreach (var kv in _rankControllers)
        {
            kv.Value.updateRank();
        }
    }
    //刷新排行榜
    public void updateRefreshRank() {
        foreach (var kv in _rankControllers)
        {
            kv.Value.updateRefreshRank();
        }
    }

    private void rankOnFocus(bool focusStatus) {
        foreach (var kv in _rankControllers)
        {
            kv.Value.rankOnFocus(focusStatus);
        }
    }

    //获取排名列表
    public Dictionary<string, object> getRankList(RankControllerType type)
    {
        // Uses the dictionary indexer, so a type that startRank did not register throws
        // KeyNotFoundException. The same holds for the other per-type accessors below.
        return _rankControllers[type].rankList;
    }
    //获取个人排名
    public int getSelfRank(RankControllerType type) {
        return _rankControllers[type].selfRank;
    }
    //获取剩余时间字符串
    public string getRemainTimeString(RankControllerType type) {
        // The controller's remaining time is formatted with the ClockHour formatter.
        return DateTimeFormatter.ClockHour.GetFormatString(_rankControllers[type].rankRemainTime);
    }

    //如果排行榜数据更新后收到通知
    public void registerWeekRankUpdate(OnRankUpdate onRankUpdate, RankControllerType type)
    {
        _rankControllers[type].registerRankUpdate(onRankUpdate);
    }
    public void removeRegisterWeekRankUpdate(OnRankUpdate onRankUpdate, RankControllerType type)
    {
        _rankControllers[type].removeRegisterRankUpdate(onRankUpdate);
    }
    //如果排行榜数据排名更新后收到通知
    public void registerWeekRankChange(OnRankChange onRankChange, RankControllerType type)
    {
        _rankControllers[type].registerRankChange(onRankChange);
    }
    public void removeRegisterWeekRankChange(OnRankChange onRankChange, RankControllerType type)
    {
        _rankControllers[type].removeRegisterRankChange(onRankChange);
    }

    public void testWriteRank()
    {
        foreach (var kv in _rankControllers)
        {
            kv.Value.testWriteRank();
        }
    }
    #endregion

    #region 转盘

    public void updateTurntable()
    {
        TurntableData data = DataHandler<TurntableDataHandler>.Instance.turntableData;
        if (data == null)
        {
            return;
        }
        int time = NTPManger.Instance.time;
        // Advances the turntable to the current NTP time and writes the cache only when something
        // changed.
        bool change = data.updateByNtpTime(time);

        if (change)
        {
            DataHandler<TurntableDataHandler>.Instance.SaveCacheData();
        }
    }
    #endregion

    #region 各秒数处理功能

    /// <summary>
    /// Called every frame from Update. Both accumulators receive the same frame delta.
    /// </summary>
    public void UpdateBySecond() {
        float dt = Time.deltaTime;
        updateBy1s(dt);
        updateBy5s(dt);
    }

    public void updateBy1s(float dt) {
        _currentDelay1 += dt;
        if (_currentDelay1 < _delay1)
        {
            return;
        }
        // The accumulator resets to zero instead of subtracting the threshold, so overshoot is
        // dropped. With 0.4-second frames it fires at 1.2, then again 1.2 seconds later, not after
        // 1.0.
        _currentDelay1 = 0;
        // Events, the rank display refresh and the turntable each update once per tick, in that
        // order.
        updateEvent();
        updateRefreshRank();
        updateTurntable();
    }

    public void updateBy5s(float dt) {
        _currentDelay5 += dt;
        if (_currentDelay5 < _delay5)
        {
            return;
        }
        _currentDelay5 = 0;
        // Every five seconds, uploads ranks only if writeRank flagged a change since the last
        // tick.
        updateRank();
    }

    #endregion
}
