/*
 * Sets the app up once per run and manages scene-scoped game data. Awake configures tweening and
 * logging by build type and registers the UI binders, and Start then creates the global object,
 * sound and web socket error handling; each is guarded by a flag, so repeated calls do nothing.
 * ReloadSceneData switches the data prefix and reloads modules when the scene changes, counting
 * every call so firstLogin can spot the first load, and CleanCacheData resets that count. The
 * common UI packages are added and removed as a set under their own flag.
 */
using UnityEngine;
using GameLib;
using GameSDK;
using FairyGUI;
using CommonUI;
using GameHTTP;

public sealed class SettingManager : SingletonData<SettingManager>
{
	private bool hasAwoke;
	private bool hasStarted;
	private bool hasCommonPackageLoaded;

	private string _sceneName;
	private int _reloadSceneCount;
	public string currentSceneName;

	/// <summary>
	/// True only after exactly one ReloadSceneData call since start or since the last
	/// CleanCacheData.
	/// </summary>
	public bool firstLogin { get { return _reloadSceneCount == 1; } }

	protected override void OnInit()
	{
		Common.PropertyTestLog ("OnInit ");
		CommonConfig.InitServerUrl ();
	}

	public void Awake()
	{
		if (hasAwoke) {
			return;
		}

		Common.PropertyTestLog(string.Format("Application.version {0}",Application.version));

		// Production builds use DOTween safe mode, show only warnings and above, silence HTTP logs
		// and catch tween callback exceptions; other builds log everything and let those
		// exceptions surface.
		if (CommonConfig.IsProduction()) {
			DG.Tweening.DOTween.Init(/*recycling*/  true,  /*safeMode*/true , DG.Tweening.LogBehaviour.ErrorsOnly).SetCapacity(6000, 400);
			Debug.unityLogger.logEnabled = true;
			Debug.unityLogger.filterLogType = LogType.Warning;
			BestHTTP.HTTPManager.Logger.Level = BestHTTP.Logger.Loglevels.None;
            FairyGUI.GTween.catchCallbackExceptions = true;
		} else {
			DG.Tweening.DOTween.Init(/*recycling*/  true,  /*safeMode*/false , DG.Tweening.LogBehaviour.Verbose).SetCapacity(6000, 400);
			Debug.unityLogger.logEnabled = true;
			BestHTTP.HTTPManager.Logger.Level = BestHTTP.Logger.Loglevels.All;
            FairyGUI.GTween.catchCallbackExceptions = false;
        }
      
        Common.PropertyTestLog ("Profile DOTween inited ");

        //init FairyGUI Binder
        CommonUIBinder.BindAll();
        ButtonUI.ButtonUIBinder.BindAll();
        LoadingUI.LoadingUIBinder.BindAll();
		EducationUI.EducationUIBinder.BindAll();
		TransitionUI.TransitionUIBinder.BindAll();
		NetworkLoadingUI.NetworkLoadingUIBinder.BindAll();
		ShopUI.ShopUIBinder.BindAll();
		GuideUI.GuideUIBinder.BindAll();
		TestUI.TestUIBinder.BindAll();
        MergeFoodUI.MergeFoodUIBinder.BindAll();
        LevelUpUI.LevelUpUIBinder.BindAll();
        OfflineRewardUI.OfflineRewardUIBinder.BindAll();
        CollectUI.CollectUIBinder.BindAll();
        CollectEffectUI.CollectEffectUIBinder.BindAll();
        PropUI.PropUIBinder.BindAll();
        FacebookUI.FacebookUIBinder.BindAll();
        BoostUI.BoostUIBinder.BindAll();
        GastronomeInfoUI.GastronomeInfoUIBinder.BindAll();
        SettingUI.SettingUIBinder.BindAll();
        InterstitialUI.InterstitialUIBinder.BindAll();
        AdUpgradeFoodUI.AdUpgradeFoodUIBinder.BindAll();
        EventUI.EventUIBinder.BindAll();
        RemoveAdsUI.RemoveAdsUIBinder.BindAll();
        ShopProductUI.ShopProductUIBinder.BindAll();
        NewspaperUI.NewspaperUIBinder.BindAll();
        RankUI.RankUIBinder.BindAll();
        TimePropUI.TimePropUIBinder.BindAll();
        LoadingCommonUI.LoadingCommonUIBinder.BindAll();
        TurntableUI.TurntableUIBinder.BindAll();
        GoldPigUI.GoldPigUIBinder.BindAll();
        RateUI.RateUIBinder.BindAll();
        hasAwoke = true;
		Common.PropertyTestLog ("Profile FairyGUI Binder ");
        _reloadSceneCount = 0;
        currentSceneName = "main";
    }

	public void Start()
	{
		if (hasStarted) {
			return;
		}

		//create Global object via Instance
		Global global = Global.Instance;
		Debug.LogFormat ("Global instance {0}", global);

		Common.PropertyTestLog ("Profile GlobalController inited ");

		//init sound
		GameSoundManager.startConfigAll ();
		Common.PropertyTestLog ("Profile GameSoundManager inited ");


		//init UI sound callback
		UIConfig.buttonSound = new NAudioClip (GameSoundManager.loadButtonSFX ());
		Common.PropertyTestLog ("Profile UIConfig inited ");


		//init web socket
		var wsm = SingletonData<WebSocketManager>.Instance;
		// The socket manager gets the user id through this callback when it needs it, rather than
		// holding its own copy.
		wsm.GetUserIdEvent += () => { return DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId; };
		wsm.ResponseErrorEvent += (title, errorCode, popupType, useFloatConfirm, action) => {
			WebSocketResponseError (title, errorCode, popupType, useFloatConfirm, action);
		};
		wsm.ConnectFailEvent += () => { WebSocketHandleError (Common.LocalizedStringForKey ("Plase try later and reload")); };

		hasStarted = true;
	}



	private void WebSocketResponseError(string title, ServerErrorCode errorCode, ErrorPopupType popupType, bool useFloatConfirm, OnRestart action)
	{
		// The message text comes from a key built from the numeric code; code 3, for example,
		// looks up ServerErrorKey3.
		string content = Common.LocalizedStringForKey(string.Format("ServerErrorKey{0}", (int)errorCode));
		AlertWindowOkEvent okEvent = null;
		bool checkPopup = true;
		switch (popupType)
		{
			case ErrorPopupType.Confirm:
				{
					okEvent = () =>
					{
					};
					break;
				}
			// Restart runs the caller's action with the error code when the alert is confirmed,
			// and turns off the popup check.
			case ErrorPopupType.Restart:
				{
					okEvent = () =>
					{
						action(errorCode);
					};
					checkPopup = false;
					break;
				}
			// Reload replaces the code's message with a generic retry text.
			case ErrorPopupType.Reload:
				{
					okEvent = () =>
					{
					};
					checkPopup = false;
					content = Common.LocalizedStringForKey("Plase try later and reload");
					break;
				}
        }
		// Popup types outside these three leave okEvent null, so nothing is shown.
		if (okEvent != null)
		{
			if ((int)errorCode > 0)
			{
				if(useFloatConfirm)
				{
				}
				else
				{
					// Positive codes get an alert without an ok callback, so the Restart action
					// only runs for codes of zero or below.
					SimpleAlertWindow alert = new SimpleAlertWindow(title, content, null);
					SingletonData<PopupManager>.Instance.ShowWindow(alert);
				}
			}
			else
			{
				SimpleAlertWindow alert = new SimpleAlertWindow(title, content, okEvent);
				alert.CheckPopup = checkPopup;
				SingletonData<PopupManager>.Instance.ShowWindow(alert);
			}
		}
	}

	private void WebSocketHandleError(string content)
	{
		SingletonData<WebSocketManager>.Instance.Clean();
		SimpleAlertWindow alert = new SimpleAlertWindow(string.Empty, content, () => { });
		alert.CheckPopup = false;
		SingletonData<PopupManager>.Instance.ShowWindow(alert);
		alert.ConfirmButton.title = Common.LocalizedStringForKey("OkTitle");
	}

	public void AddCommonPackage()
	{
		if (hasCommonPackageLoaded) {
			return;
		}

		// These six packages mirror the six removed below, and the flag keeps them from being
		// added or removed twice.
		CacheManager.AddPackage("CommonUI");
		CacheManager.AddPackage("ButtonUI");
		CacheManager.AddPackage("NoFiliterUI");
		CacheManager.AddPackage("GuideUI");
		CacheManager.AddPackage("NetworkLoadingUI");
        CacheManager.AddPackage("LoadingCommonUI");
        hasCommonPackageLoaded = true;
	}

	public void RemoveCommonPackage()
	{
		if (!hasCommonPackageLoaded) {
			return;
		}

		CacheManager.RemovePackage("CommonUI");
		CacheManager.RemovePackage("ButtonUI");
		CacheManager.RemovePackage("NoFiliterUI");
		CacheManager.RemovePackage("GuideUI");
		CacheManager.RemovePackage("NetworkLoadingUI");
        CacheManager.RemovePackage("LoadingCommonUI");
        hasCommonPackageLoaded = false;
	}

	public void SetDefaultFont(string lang = null)
	{
		if (lang == null) {
			lang = Common.GetCurrentLanguage ();
		}
		//Using En now
		if (lang == null || lang == "en") {
			UIConfig.defaultFont = "res/Fonts/LinotypeDINNextLTProBoldCondensed";
		} else {
			UIConfig.defaultFont = "res/Fonts/SourceHanSansCN-Bold";
		}
		UIConfig.defaultFont = "res/Fonts/LinotypeDINNextLTProBoldCondensed";
	}

	public void ReloadCurrentSceneData()
	{
		ReloadSceneData (currentSceneName);

	}

	public void ReloadSceneData(string sceneName)
	{
		// Asking for the scene that is already loaded skips all reloading but still increments the
		// count.
		if (_sceneName != sceneName) {
			_sceneName = sceneName;
			// The main scene or a null name uses an empty prefix, and any other scene uses its own
			// name, so scene "event1" gives the prefix "event1".
			DataHandlerUtils.ExtraPrefix = _sceneName == null || _sceneName == "main" ? string.Empty : _sceneName;

			//when the event is ended, we need to clear the data
			EventData eventData = DataHandler<EventDataHandler>.Instance.getEventData (sceneName);
            // Clearing runs only for an event scene flagged for it, and the flag is reset right
            // away so the clear happens once.
            if (eventData != null &&  eventData.isEvent && eventData.needClearData)
			{
                ConfigHandler<ModuleManager>.Instance.ClearGameDataByPrefix ();
				DataHandler<ResourceDataHandler>.Instance.resetResource(eventData.goldKey);
                //reset the flag immediately
                DataHandler<EventDataHandler>.Instance.updateEventClearData(eventData, false);
            }
		

            // The first load since start or since CleanCacheData reloads all game data; later
            // loads reload only the prefixed config and data.
            if (_reloadSceneCount == 0) {
				ConfigHandler<ModuleManager>.Instance.ReloadGameData();
			} else {
				ConfigHandler<ModuleManager>.Instance.ReloadGameConfigByPrefix ();
				ConfigHandler<ModuleManager>.Instance.ReloadGameDataByPrefix ();
			}
		}
		_reloadSceneCount++;

    }

	public void CleanCacheData()
	{
		// Resetting _sceneName to null makes the next ReloadSceneData reload even for the same
		// scene, and that load counts as the first again.
		_reloadSceneCount = 0;
		_sceneName = null;
        currentSceneName = "main";
    }
}
