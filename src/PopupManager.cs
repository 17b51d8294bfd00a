/*
 * Queues pending popups as bit flags and, when the home scene is idle, shows the most urgent one.
 * It also wraps FairyGUI window handling and server error alerts. Other code sets flags and their
 * data fields, such as chef, event and gourmet ids, through AddPopupOption and the Add and Set
 * methods. TriggerPopupOption later consumes them in a fixed priority order, showing at most one
 * window per call. Animation requests live in a separate flag set read by TriggerAniOption. The
 * window helpers walk GRoot's children, where a higher index is drawn above a lower one, to find,
 * hide, stack or cull windows.
 */
using EducationUI;
using FairyGUI;
using GameLib.NotificationCenter;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Each member is a distinct power of two, so several pending popups can be combined in one value;
/// None is zero and never matches in HadPopupOption.
/// </summary>
enum PopupNodeOption
{
    None = 0,
    OfflineRewardNode = 1,
    EventShowReward = 2,
    NotificationLink = 4,
    EventResourceGet = 8,
    EventUnlockNode = 0x10,
    VIPResourceGet = 0x20,
    BoostShow = 0x40,
    ShowChefNode = 0x80,
    BackEventNode = 0x100,
    RateShow = 0x200,
    URLScheme = 0x400,
    InterstitialProp = 0x800,
    BuyChefShowNode = 0x1000,
    InterstitialTurntable = 0x2000,
    Interstitial = 0x4000
}


sealed class PopupManager : SingletonData<PopupManager>
{
    private int _notificationId;
    /// <summary>
    /// Pending popup flags; TriggerPopupOption clears each set bit as it checks it.
    /// </summary>
    private PopupNodeOption _popOption;
    private AnimationOption _aniOption;
    private URLSchemeDecoder _urlSchemeDecoder;
    /// <summary>
    /// Id fields read by TriggerPopupOption for their matching flags and reset to 0 once read; 0
    /// means there is nothing to show.
    /// </summary>
    public int NewGetGourmetId;
    public bool HasGetGourmetByAds;
    public int NewGetChefId;
    public int BuyChefId;
    public int UnlcokEventId;
    public int BackEventId;
    /// <summary>
    /// Used only when the InterstitialTurntable flag is set. It is checked for null and emptiness
    /// there and is not cleared by this class.
    /// </summary>
    public List<ObjectKeyCount> InsertKeyCountList = new List<ObjectKeyCount>();

    protected override void OnInit()
    {
        _popOption = PopupNodeOption.None;
        _aniOption = AnimationOption.None;

        _notificationId = 0;
        _urlSchemeDecoder = new URLSchemeDecoder();
    }

    /// <summary>
    /// Resets both flag sets but leaves the id fields and the URL scheme data untouched.
    /// </summary>
    public void clearOption()
    {
        _popOption = PopupNodeOption.None;
        _aniOption = AnimationOption.None;
    }

    /// <summary>
    /// Passing false skips the guide-check notification entirely.
    /// </summary>
    private void BackHomeNotification(bool closePopupTriggerGuide = true)
    {
        if (closePopupTriggerGuide)
        {
            NotificationCenter.Default.Post("BackHomeGuideCheckNotification", null, null);
        }
    }

    public void CheckPopupOption(bool initGame = true)
    {
    }

    /// <summary>
    /// Zero or negative ids are ignored, leaving any earlier id and flag as they were.
    /// </summary>
    public void AddNotificationId(int notificationId)
    {
        if (notificationId <= 0)
        {
            return;
        }
        _notificationId = notificationId;
        AddPopupOption(PopupNodeOption.NotificationLink);
    }

    /// <summary>
    /// Clears the flag and returns false, so TriggerPopupOption goes on to the next option in the
    /// same call.
    /// </summary>
    private bool GotoNotificationLink()
    {
        RemovePopupOption(PopupNodeOption.NotificationLink);
        return false;
    }

    public void AddURLScheme(string param)
    {
        if (string.IsNullOrEmpty(param))
        {
            return;
        }

        // The parameter must be a JSON object; if parsing yields null, no flag is set.
        Dictionary<string, object> dic = JsonParse.DeserializeObject<Dictionary<string, object>>(param);

        if (dic == null)
        {
            return;
        }
        _urlSchemeDecoder.reload(dic);
        AddPopupOption(PopupNodeOption.URLScheme);
    }

    /// <summary>
    /// Keeps the chef with the higher gem value. Example: the stored chef has gem 50; a new chef
    /// with 80 replaces it, while one with 30 is ignored.
    /// </summary>
    public void SetBuyChefData(ChefUIData chefUIData)
    {
        if(BuyChefId == 0)
        {
            BuyChefId = chefUIData.data.id;
        }
        else
        {
            ChefUIData old = EducationUI.EducationNode.Instance.mainData.getChefUIDataById(BuyChefId);
            // If the stored id no longer resolves to a chef, the stored id is kept and the new
            // chef is ignored.
            if(old!=null && chefUIData.gem >old.gem)
            {
                BuyChefId = chefUIData.data.id;
            }
        }
    }

    private bool GotoURLScheme()
    {
        RemovePopupOption(PopupNodeOption.URLScheme);
        return false;
    }

    /// <summary>
    /// 是否要隐藏引导
    /// </summary>
    public void TriggerPopupOption(bool closePopupTriggerGuide = true)
    {
        // Popups are shown only in the Education scene and only when no window is open. Otherwise
        // every flag stays set for a later call.
        if (SceneManager.GetActiveScene().buildIndex != (int)SceneName.Education)
            return;

        var _topWind = GRoot.inst.GetTopWindow();
        if (_topWind != null)
        {
            return;
        }

        // Each block below removes its flag before acting. When the flag's data is missing, the
        // block falls through to the next check instead of returning. Example: with URLScheme and
        // BoostShow set, URLScheme is cleared without a window, then BoostShow opens its window
        // and the method returns.
        if (HadPopupOption(PopupNodeOption.URLScheme))
        {
            bool retValue = GotoURLScheme();
            if (retValue)
            {
                return;
            }
        }

		if (HadPopupOption(PopupNodeOption.NotificationLink))
		{
            bool retValue = GotoNotificationLink();
            if (retValue)
            {
                return;
            }
		}

        if (HadPopupOption(PopupNodeOption.BackEventNode))
        {
            RemovePopupOption(PopupNodeOption.BackEventNode);
            if (BackEventId != 0)
            {
                // The id is reset before the null check, so an id that no longer resolves is
                // dropped rather than retried.
                EventUIData eData = EducationUI.EducationNode.Instance.mainData.getEventUIData(BackEventId);
                BackEventId = 0;
                if (eData != null)
                {
                    EventWindow lockEvent = new EventWindow(eData.eventData);
                    SingletonData<PopupManager>.Instance.ShowWindow(lockEvent);
                    return;
                }
            }
        }

        if (HadPopupOption(PopupNodeOption.EventUnlockNode))
        {
            RemovePopupOption(PopupNodeOption.EventUnlockNode);
            if (UnlcokEventId != 0)
            {
                EventUIData eData = EducationUI.EducationNode.Instance.mainData.getEventUIData(UnlcokEventId);
                UnlcokEventId = 0;
                if(eData != null)
                {
                    EventUnlockWindow lockEvent = new EventUnlockWindow(eData.eventData, EducationNode.Instance.worldMapBtn);
                    SingletonData<PopupManager>.Instance.ShowWindow(lockEvent);
                    return;
                }
     
            }
        }
        
        if (HadPopupOption(PopupNodeOption.ShowChefNode))
        {
            RemovePopupOption(PopupNodeOption.ShowChefNode);
            if (NewGetChefId != 0)
            {
                // If the chef's small node is not found, the window is anchored to the shop button
                // instead.
                GastronomeSmallNode parnet = EducationUI.EducationNode.Instance.GetGastronomeSmallNode(NewGetChefId);
                ChefUIData sd = EducationUI.EducationNode.Instance.mainData.getChefUIDataById(NewGetChefId);
                NewGetChefId = 0;
                if (sd != null)
                {
                    if (parnet == null)
                    {
                        ShopBtn topBtn = EducationUI.EducationNode.Instance.tableNode.shopBtn;
                        GastronomeWindow gWindow = new GastronomeWindow(sd.data, topBtn);
                        SingletonData<PopupManager>.Instance.ShowWindow(gWindow);
                    }
                    else
                    {
                        GastronomeWindow gWindow = new GastronomeWindow(sd.data, parnet.iconNode);
                        SingletonData<PopupManager>.Instance.ShowWindow(gWindow);
                    }
                    return;
                }
            }
        }

        // Runs the same flow as the ShowChefNode block but reads BuyChefId, the id chosen by
        // SetBuyChefData.
        if (HadPopupOption(PopupNodeOption.BuyChefShowNode))
        {
            RemovePopupOption(PopupNodeOption.BuyChefShowNode);
            if (BuyChefId != 0)
            {
                GastronomeSmallNode parnet = EducationUI.EducationNode.Instance.GetGastronomeSmallNode(BuyChefId);
                ChefUIData sd = EducationUI.EducationNode.Instance.mainData.getChefUIDataById(BuyChefId);
                BuyChefId = 0;
                if (sd != null)
                {
                    if (parnet == null)
                    {
                        ShopBtn topBtn = EducationUI.EducationNode.Instance.tableNode.shopBtn;
                        GastronomeWindow gWindow = new GastronomeWindow(sd.data, topBtn);
                        SingletonData<PopupManager>.Instance.ShowWindow(gWindow);
                    }
                    else
                    {
                        GastronomeWindow gWindow = new GastronomeWindow(sd.data, parnet.iconNode);
                        SingletonData<PopupManager>.Instance.ShowWindow(gWindow);
                    }
                    return;
                }
            }
            

        }

        // This flag uses NewGetGourmetId and HasGetGourmetByAds; both are reset before the window
        // opens.
        if (HadPopupOption(PopupNodeOption.Interstitial))
        {
            RemovePopupOption(PopupNodeOption.Interstitial);
            if (NewGetGourmetId != 0)
            {
                GourmetConfig gData = EducationUI.EducationNode.Instance.mainData.GetGourmetConfig(NewGetGourmetId);
                // The ad flag is copied before it is reset, so the window still receives its
                // value.
                bool isVideo = HasGetGourmetByAds;
                HasGetGourmetByAds = false;
                NewGetGourmetId = 0;
                if (gData != null)
                {
                    InterstitialWindow iWindow = new InterstitialWindow(gData, isVideo);
                    SingletonData<PopupManager>.Instance.ShowWindow(iWindow);
                    return;
                }
            }
        }

        if (HadPopupOption(PopupNodeOption.InterstitialProp))
        {
            RemovePopupOption(PopupNodeOption.InterstitialProp);
            InterstitialWindow iWindow = new InterstitialWindow(InterstitialType.Prop);
            SingletonData<PopupManager>.Instance.ShowWindow(iWindow);
            return;
        }

        if (HadPopupOption(PopupNodeOption.EventShowReward))
        {
            RemovePopupOption(PopupNodeOption.EventShowReward);
            GButton eventbtn =EducationUI.EducationNode.Instance.userLevelNode.eventBtn;
            EventAlertWindow eWindow = new EventAlertWindow(EducationUI.EducationNode.Instance.mainData.currentEventData, "eventShow", true, eventbtn);
            SingletonData<PopupManager>.Instance.ShowWindow(eWindow);
            return;
        }

        // A window opens only when both the added gold and the gold key are positive; otherwise
        // the flag is still cleared.
        if (HadPopupOption(PopupNodeOption.OfflineRewardNode))
        {
            RemovePopupOption(PopupNodeOption.OfflineRewardNode);
            if (DataHandler<OfflineDataHandler>.Instance.offlineAddGold > 0 &&
                DataHandler<OfflineDataHandler>.Instance.resourceGoldKey > 0)
            {
                OfflineRewardWindow oWindow = new OfflineRewardWindow(DataHandler<OfflineDataHandler>.Instance.originOfflineAddGold,DataHandler<OfflineDataHandler>.Instance.offlineAddGold,
                    DataHandler<OfflineDataHandler>.Instance.resourceGoldKey);
                SingletonData<PopupManager>.Instance.ShowWindow(oWindow);
                return;
            }
        }
        if (HadPopupOption(PopupNodeOption.VIPResourceGet))
        {
            RemovePopupOption(PopupNodeOption.VIPResourceGet);
            var resourceGetWindow = new ResourceGetWindow();
            SingletonData<PopupManager>.Instance.ShowWindow(resourceGetWindow);
            return;
        }

        // This window also opens when time-prop rewards exist even though the flag is not set; the
        // flag is removed in either case.
        var timePropRewards = EducationUI.EducationNode.Instance.mainData.getTimePropObjectKeyCounts();
        if (HadPopupOption(PopupNodeOption.EventResourceGet) || timePropRewards != null)
        {
            RemovePopupOption(PopupNodeOption.EventResourceGet);
            var resourceGetWindow = new ResourceGetWindow(timePropRewards, false, true);
            SingletonData<PopupManager>.Instance.ShowWindow(resourceGetWindow);
            return;
        }

        if (HadPopupOption(PopupNodeOption.BoostShow))
        {
            RemovePopupOption(PopupNodeOption.BoostShow);
            BoostWindow boostWindow = new BoostWindow();
            SingletonData<PopupManager>.Instance.ShowWindow(boostWindow);
            return;
        }

        if (HadPopupOption(PopupNodeOption.InterstitialTurntable))
        {
            RemovePopupOption(PopupNodeOption.InterstitialTurntable);
            if (InsertKeyCountList != null && InsertKeyCountList.Count > 0)
            {
                InterstitialWindow iWindow = new InterstitialWindow(InsertKeyCountList);
                SingletonData<PopupManager>.Instance.ShowWindow(iWindow);
                return;
            }
        }


        // Unlike the blocks above, this one does not return, so the guide notification below is
        // still posted after the rate window opens.
        if (HadPopupOption(PopupNodeOption.RateShow))
        {
            RemovePopupOption(PopupNodeOption.RateShow);
            RateWindow rWindow = new RateWindow();
            SingletonData<PopupManager>.Instance.ShowWindow(rWindow);
        }

		// This is reached only when no earlier block returned, that is, when no window opened or
		// only the rate window did.
		BackHomeNotification(closePopupTriggerGuide);
    }

    public void CloseLoadingWindow()
    {
        SingletonData<PopupManager>.Instance.CheckPopupOption();
    }

    public void AddPopupOption(PopupNodeOption popOption)
    {
        // Combines with existing flags, so adding a flag twice has no extra effect.
        _popOption |= popOption;
    }

    public void RemovePopupOption(PopupNodeOption popOption)
    {
        // Clears only the given bits; removing a flag that is not set changes nothing.
        _popOption &= ~popOption;
    }

    private bool HadPopupOption(PopupNodeOption popOption)
    {
        // True if any bit of the argument is set, so a combined argument matches when any one of
        // its flags is pending.
        return (_popOption & popOption) != 0;
    }

    /// <summary>
    /// Handles only ChefUnlock. It clears the flag and refreshes the chef UI, and only in the
    /// Education scene.
    /// </summary>
    public void TriggerAniOption()
    {
        if (SceneManager.GetActiveScene().buildIndex != (int)SceneName.Education)
        {
            return;
        }

        if (HasAniOption(AnimationOption.ChefUnlock))
        {
            RemoveAnimation(AnimationOption.ChefUnlock);
            EducationUI.EducationNode.Instance.updateChefUI();
            return;
        }
    }

    public bool HasAniOption(AnimationOption option)
    {
        return (_aniOption & option) != 0;
    }

    public void AddAnimation(AnimationOption aniOption)
    {
        _aniOption |= aniOption;
    }

    public void RemoveAnimation(AnimationOption aniOption)
    {
        _aniOption &= ~aniOption;
    }

    /// <summary>
    /// Windows are hidden and all flags cleared before the Loading scene starts, so no stale popup
    /// fires there.
    /// </summary>
    public void ReloadLoadingScene()
    {
        HideAllWindow();
        clearOption();
        Global.Instance.LoadNewScene(SceneName.Loading);
    }

    /// <summary>
    /// The scene name is stored before the transition window opens, which then loads the Education
    /// scene.
    /// </summary>
    public void ReloadEducationScene(string scene)
    {
        SingletonData<SettingManager>.Instance.currentSceneName = scene;
        ReloadTransitionScene(SceneName.Education);
    }

    public void ReloadTransitionScene(SceneName sceneName, int type = 0)
    {
        TransitionWindow _transition = new TransitionWindow(sceneName, type);
        SingletonData<PopupManager>.Instance.ShowWindow(_transition);
    }

    public void ShowWindow(Window window)
    {
        window.Show();
    }

    /// <summary>
    /// Inserting at the cover's index pushes the cover one place up, so the window sits directly
    /// beneath it.
    /// </summary>
    public void ShowWindowAfter(Window window, Window cover)
    {
        GRoot root = GRoot.inst;
        int pos = root.GetChildIndex(cover);
        root.AddChildAt(window, pos);
    }

    /// <summary>
    /// Creates, shows and returns a new window of the requested type.
    /// </summary>
    public T ShowWindow<T>() where T : Window, new()
    {
        T _t = new T();
        _t.Show();
        return _t;
    }

    /// <summary>
    /// Hides every Window child of GRoot at once except the excluded one; other objects are left
    /// alone.
    /// </summary>
    public void HideAllWindow(GObject exclude = null)
    {
        GObject[] objs = GRoot.inst.GetChildren();
        foreach (GObject go in objs)
        {
            FairyGUI.Window win = go as FairyGUI.Window;
            if (win == null || win == exclude)
            {
                continue;
            }
            GRoot.inst.HideWindowImmediately(win, true);
        }
    }

    /// <summary>
    /// Walks windows from top to bottom. The topmost live popup window is always made visible. Each
    /// lower window is visible only while every window above it has a background with an alpha
    /// channel. Example: top A has alpha, B is opaque, C is below: A and B are shown and C is
    /// hidden.
    /// </summary>
    public void CheckWindowOcclusionCulling(GObject exclude = null)
    {
        bool _topHasAlpha = true;
        bool _findTaskFirst = false;
        GObject[] _objs = GRoot.inst.GetChildren();
        for (int i = _objs.Length; i > 0; i--)
        {
            // Children that are not popup windows, or that match the excluded object, are skipped
            // and do not affect visibility.
            IPopupWindow _win = _objs[i - 1] as IPopupWindow;
            if (_win == null || _win == exclude)
            {
                continue;
            }
            if (!_findTaskFirst)
            {
                // A window whose main node is missing or disposed does not count as the top one,
                // so the search continues to the next window below.
                if (_win.MainNode != null && _win.MainNode.displayObject != null && !_win.MainNode.displayObject.isDisposed)
                {
                    _win.MainNode.visible = true;
                    _topHasAlpha = _win.HasBackgroundAlphaChannel;
                    _findTaskFirst = true;
                }
            }
            else
            {
                if (_win.MainNode != null && _win.MainNode.displayObject != null && !_win.MainNode.displayObject.isDisposed)
                {
                    _win.MainNode.visible = _topHasAlpha;
                }
                // This window's own background counts only for the windows beneath it. Once an
                // opaque window is seen, _topHasAlpha stays false for the rest of the walk.
                _topHasAlpha = _topHasAlpha ? _win.HasBackgroundAlphaChannel : _topHasAlpha;
            }

            
        }
    }

    public IPopupWindow GetTopWindow()
    {
        return GRoot.inst.GetTopWindow() as IPopupWindow;
    }

    public IPopupWindow GetSecondWindow()
    {
        // Counts only Window children from the top; if the second one is not an IPopupWindow, the
        // cast gives null.
        int _num = GRoot.inst.numChildren;
        int _secondNum = 0;
        // Any exception while reading children ends the search, and the method returns null.
        try
        {
            for (int i = _num - 1; i >= 0; i--)
            {
                GObject _childObj = GRoot.inst.GetChildAt(i);

                if (_childObj is Window)
                {
                    _secondNum++;
                    if (_secondNum == 2)
                    {
                        return _childObj as IPopupWindow;
                    }
                }
            }

        }
        catch
        {

        }


        return null;
    }

    public bool CheckTopWindow(string resourceName)
    {
        IPopupWindow window = GetTopWindow();
        // A null top window or a different resource name gives false.
        if (window != null && window.ResourceName == resourceName)
            return true;

        return false;
    }

    /// <summary>
    /// Returns the first popup window in GRoot child order whose resource name matches, or null if
    /// none does.
    /// </summary>
    public IPopupWindow GetWindow(string resourceName)
    {
        GObject[] objs = GRoot.inst.GetChildren();
        foreach (GObject go in objs)
        {
            IPopupWindow win = go as IPopupWindow;
            if (win == null)
            {
                continue;
            }

            if (win.ResourceName == resourceName)
            {
                return win;
            }
        }
        return null;
    }

    public void PostNotification(string content)
    {
    }

    public static void ProcessErrorCode(ServerErrorCode errorCode, int costId = 0, CommonUI.AlertWindowOkEvent callback = null)
    {
        double lackCount = 0;
		// The missing amount is looked up only when a cost id is given; otherwise 0 is passed on.
		if (costId != 0) 
		{
			lackCount = ConfigHandler<ObjectDataHandler>.Instance.GetFirstLackCount(costId);
		}
        ProcessErrorCodeForLackCount(errorCode, lackCount, callback);
    }

    public static void ProcessErrorCodeForLackCount(ServerErrorCode errorCode, double lackCount = 0, CommonUI.AlertWindowOkEvent callback = null)
    {
        // SUCCESS returns at once without showing anything.
        if (errorCode == ServerErrorCode.SUCCESS)
        {
            return;
        }
    }

    public static void NormalProcessErrorCode(ServerErrorCode errorCode)
    {
        // The localization key is built from the numeric code; a code with value 3 looks up
        // "ServerErrorKey3".
        string _messageStr = Common.LocalizedStringForKey(String.Format("ServerErrorKey{0}", (int)errorCode), true);
        CommonUI.SimpleAlertWindow _window = new CommonUI.SimpleAlertWindow(String.Empty, _messageStr);
        SingletonData<PopupManager>.Instance.ShowWindow(_window);
    }
}
