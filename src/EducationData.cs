/*
 * Acts as the gameplay model for one scene: it wraps the game's data-handler singletons and ties
 * them together. It covers food merging and pricing, chefs and their skills, mystery visitors
 * (gourmets), events, newspapers, the piggy bank, plates, resources with timed multipliers,
 * subscriptions, time props, the turntable and player level. preload must run before anything
 * else, and preloadEvent runs first inside it because most later steps read currentEventData.
 * preloadOver then runs once, update and lateUpdate run every frame, and stop ends the instance.
 * State changes mark a module name as dirty through addCacheData, and lateUpdate saves each dirty
 * module once per frame. Changes reach the UI through the public events, which stop clears.
 */
using UnityEngine;
using System.Collections;
using FairyGUI;
using GameLib.NotificationCenter;
using Google.Protobuf.Collections;
using System;
using System.Collections.Generic;



public class EducationData
{
    /////////////////////////////////////////////////////////////
    // Event
    public event OnChangeResource changeResourceEvent;
    public event OnChangeUserData changeUserDataEvent;
    /// <summary>
    /// Raised by checkUnlockPlateStatus when the number of unlocked plates changes, or when a
    /// refresh is forced.
    /// </summary>
    public event OnCompleteUnlockPlateData completeUnlockPlateDataEvent;
    /// <summary>
    /// Raised by onChangeMaxFoodId with the new max id and whether a popup should show.
    /// </summary>
    public event OnChangeMaxFoodId changeMaxFoodIdEvent;
    /// <summary>
    /// Besides UI listeners, startUser subscribes onChangeLevelEvent here, so a level-up also runs
    /// the unlock-system and plate checks.
    /// </summary>
    public event OnChangeLevel changeLevelEvent;

    /// <summary>
    /// Raised when the visitor state machine enters StayPrepare. The visitor then waits for
    /// setGourmetStayStatus or setGourmetOverStatus.
    /// </summary>
    public event OnPrepareAppearGourmet prepareAppearGourmetEvent;
    public event OnAppearGourmet appearGourmetEvent;
    /// <summary>
    /// Raised only when a visitor that actually reached Stay moves to Over.
    /// </summary>
    public event OnDisappearGourmet disappearGourmetEvent;

    public event OnUnlockChef unlockChefEvent;
    public event OnSelectChef selectChefEvent;

    /// <summary>
    /// reloadEventStatusEvent and unlockEventEvent are raised once for each event that
    /// unlockSystemEvent newly unlocks.
    /// </summary>
    public event OnReloadEventStatus reloadEventStatusEvent;
    public event OnUnlockEvent unlockEventEvent;

    /// <summary>
    /// Relayed from the timed multipliers (speedup, gourmet, chef) through onExpireChange and
    /// onExpireOver.
    /// </summary>
    public event OnExpireChange expireChangeEvent;
    public event OnExpireOver expireOverEvent;
    /// <summary>
    /// Raised for at most one newspaper in Recommend status each time the newspaper delay object
    /// fires.
    /// </summary>
    public event OnAppearNewspaper appearNewspaperEvent;
    /// <summary>
    /// Raised by handleSubscriptionExpire when the subscription becomes active or expires.
    /// </summary>
    public event OnStartSubscription startSubscriptionEvent;
    public event OnStopSubscription stopSubscriptionEvent;

    /////////////////////////////////////////////////////////////
    public EducationUI.EducationNode mainNode;
    /// <summary>
    /// Holds the module names marked dirty since the last flush. Only the keys matter, because the
    /// value is always 1. Each key must exist in ModuleManager.moduleDatas, or the dictionary
    /// lookup in lateUpdateCacheData throws.
    /// </summary>
    private Dictionary<string, int> _saveCacheCounts;

    public void preload()
    {
        // Must exist before preloadEvent, because that step already calls addCacheData("event").
        _saveCacheCounts = new Dictionary<string, int>();

        Global.Instance.OnFocus += OnApplicationFocus;

        // Runs before every start* call, because startChef, startNewspaper and startResource all
        // read currentEventData, which this step sets.
        preloadEvent();

        startUser();
        startFood();
        startGourmet();
        startChef();
        startRightButton();
        startResource();
        startEvent();
        // startSubscription must come before startPlate and startResourceOver. plateCount and
        // updateResource read _subscriptionMultipleData through the subscription perk properties.
        startSubscription();
        startFaceBook();
        startNewspaper();
        startPlate();
        startAds();
        // Computes multipleGold and multipleSpeed once with dt 0, so they hold real values before
        // the first update frame.
        startResourceOver();

        // Source carries the module name. The "event" branch needs UserInfo to be an
        // UnlockSystemData, because the as-cast gives null otherwise and unlockSystemEvent reads
        // its child systems.
        NotificationCenter.Default.Register("UnlockSystem", this, delegate (NotificationMessage msg)
        {
            unlockSystem(ObjectConvert.toString(msg.Source), msg.UserInfo as UnlockSystemData);
        });
    }

    public void preloadOver(bool firstLogin)
    {
        // Forces one pass of subscription handling even when the expire time has not changed. This
        // applies the plate count, subscription chefs and the start or stop event for the loaded
        // state.
        preloadSubscriptionOver();

        // On a first login, re-runs the unlock checks against the loaded level and max food id,
        // since no level-up or merge has triggered them yet.
        if (firstLogin)
        {
            DataHandler<UnlockSystemDataHandler>.Instance.checkUnlockSystemByLevel(userData.userLevel);
            DataHandler<UnlockSystemDataHandler>.Instance.checkUnlockSystemByFoodId(currentMaxId);
        }
    }

    public void update(float dt)
    {
        // Runs first so the gold and speed multipliers used by later steps this frame are already
        // current.
        updateResource(dt);
        updateGourmet(dt);
        updateAds(dt);
        updateSubscription(dt);
        updateNewspaper(dt);
    }

    public void lateUpdate(float dt)
    {
        // Flushing here, not at each change, means many addCacheData calls for one module in a
        // frame produce one SaveCacheData.
        lateUpdateCacheData(dt);
    }

    public void stop()
    {
        // Clearing the events drops every UI subscriber, so the UI objects are no longer held by
        // this instance. Any later direct invocation of these events needs new subscribers.
        changeResourceEvent = null;
        changeUserDataEvent = null;
        completeUnlockPlateDataEvent = null;
        changeMaxFoodIdEvent = null;
        changeLevelEvent = null;

        appearGourmetEvent = null;
        disappearGourmetEvent = null;

        unlockChefEvent = null;
        selectChefEvent = null;

        reloadEventStatusEvent = null;
        unlockEventEvent = null;

        expireChangeEvent = null;
        expireOverEvent = null;

        appearNewspaperEvent = null;

        startSubscriptionEvent = null;
        stopSubscriptionEvent = null;

        mainNode = null;

        stopAds();

        stopFaceBook();

        stopSubscription();

        stopFood();

        stopUser();

        stopChef();

        stopEvent();

        stopNewspaper();

        // Unhooks the focus and notification handlers that preload registered, so a later instance
        // can register them again without duplicates.
        Global.Instance.OnFocus -= OnApplicationFocus;

        NotificationCenter.Default.RemoveRegister("UnlockSystem", this, null);
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        Debug.Log("OnApplicationFocus:" + focusStatus);
        // On regaining focus, each timed multiplier and the subscription get their stored expire
        // time reapplied through setExpireTime.
        refreshResourceExpireTime(focusStatus);
        refreshSubscriptionExpireTime(focusStatus);
        if (focusStatus)
        {
            // Regaining focus re-runs the offline, subscription-gem and boost-window popup checks.
            checkPopup();
        }
        else
        {
            // Losing focus saves dirty modules at once rather than waiting for the next
            // lateUpdate.
            lateUpdateCacheData(0);
        }
    }

    private void lateUpdateCacheData(float dt)
    {
        // Returns early when nothing is dirty.
        if (_saveCacheCounts.Count == 0)
        {
            return;
        }
        foreach (KeyValuePair<string, int> kvp in _saveCacheCounts)
        {
            IDataHandler module = ConfigHandler<ModuleManager>.Instance.moduleDatas[kvp.Key];
            module.SaveCacheData();
        }
        // Cleared after the loop, so a module is saved only once even if it was marked several
        // times.
        _saveCacheCounts.Clear();
    }

    private void addCacheData(string module)
    {
        // Marking is idempotent. For example, addCacheData("ads") called from reloadAdsUpgradeData
        // and from GetUpgradeFoodId in the same frame still gives one save.
        _saveCacheCounts[module] = 1;
    }

    private void saveCacheData()
    {
        // Saves every registered module whether or not it is marked, then clears the dirty set.
        Dictionary<string, IDataHandler> moduleDatas = ConfigHandler<ModuleManager>.Instance.moduleDatas;
        foreach (KeyValuePair<string, IDataHandler> kvp in moduleDatas)
        {
            kvp.Value.SaveCacheData();
        }
        _saveCacheCounts.Clear();
    }

    private void unlockSystem(string module, UnlockSystemData data)
    {
        // Module names other than "chef", "event" and "piggyBank" are ignored.
        if (module == "chef")
        {
            unlockSystemChef();
        }
        else if (module == "event")
        {
            unlockSystemEvent(data);
        }
        else if (module == "piggyBank")
        {
            unlockPiggyBank();
        }
    }

    //
    public void checkPopup()
    {
        // Checks run in a fixed order: offline reward first, then the daily subscription gems,
        // then the subscription boost window.
        checkPopupOffline();
        checkPopupSubscriptionGem();
        checkPopupSubscriptionWindow();
    }
    //
    #region Ads
    public AdsConfigRoot adsConfigRoot
    {
        get
        {
            return DataHandler<AdsDataHandler>.Instance.ConfigRoot;
        }
    }

    /// <summary>
    /// Set by CheckCanUpgradeFood and consumed by GetUpgradeFoodId. CheckCanUpgradeFood must have
    /// returned true first, or GetUpgradeFoodId calls use() on null.
    /// </summary>
    public AdsUpgradeData currentAdsUpgradeData { get; private set; }
    public AdsStageUpgradeData adsStageUpgradeData
    {
        get
        {
            return DataHandler<AdsDataHandler>.Instance.adsStageUpgradeData;
        }
    }

    public bool adsHadFree
    {
        get
        {
            // True only when the ad-buy system is unlocked, the buy countdown flag is set and some
            // food id passes CheckShowAdBuy.
            bool unlock = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("adBuyFood");
            return unlock && DataHandler<AdsDataHandler>.Instance.BuyFoodCountdown && GetCanShowAdFree();
        }
    }

    private void startAds()
    {
        // Both handlers have empty bodies, so these subscriptions do nothing beyond being paired
        // with stopAds.
        DataHandler<AdsDataHandler>.Instance.ChangeAdBuyFoodEvent += changeAdBuyFoodEvent;
        DataHandler<AdsDataHandler>.Instance.ChangeAdUpgradeFoodEvent += changeAdUpgradeFoodEvent;
    }

    private void stopAds()
    {
        DataHandler<AdsDataHandler>.Instance.ChangeAdBuyFoodEvent -= changeAdBuyFoodEvent;
        DataHandler<AdsDataHandler>.Instance.ChangeAdUpgradeFoodEvent -= changeAdUpgradeFoodEvent;
    }

    private void reloadAdsUpgradeData()
    {
        // Picks the stage group by current max food id, clamped into the list. For example,
        // currentMaxId 1 uses index 0, and currentMaxId 30 with 12 groups uses index 11. StageRoot
        // must not be empty.
        RepeatedField<AdsStageRootConfig> list = adsConfigRoot.Config.StageRoot;
        RepeatedField<AdsStageConfig> adsStageConfigs = list[Mathf.Clamp(currentMaxId - 1,0,list.Count - 1)].Stage;
        adsStageUpgradeData.reloadByConfig(adsStageConfigs, adsConfigRoot.Config.Property);
        // Saves the ads module because the reloaded upgrade data belongs to it.
        addCacheData("ads");
    }

    public void updateAds(float dt)
    {
        DataHandler<AdsDataHandler>.Instance.UpdateRemainingTime();
    }
    public bool CheckShowGemBuy(int foodId)
    {
        bool unlock = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("gemBuyFood");
        if (!unlock)
        {
            return false;
        }
        // Offers a gem purchase only for two food ids a fixed distance below the current max. For
        // example, with currentMaxId 10 and limits 2 and 3, foods 8 and 7 qualify.
        int cutLv = currentMaxId - adsConfigRoot.Config.LimitGemBuyLevel1;
        int cutLv2 = currentMaxId - adsConfigRoot.Config.LimitGemBuyLevel2;
        return foodId == cutLv || foodId == cutLv2;
    }

    public bool CheckShowAdBuy(int foodId)
    {
        bool unlock = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("adBuyFood");
        if (!unlock)
        {
            return false;
        }
        var list = adsConfigRoot.Config.StageRoot;
        AdsStageRootConfig config = list[Mathf.Clamp(currentMaxId - 1, 0, list.Count - 1)];
        // Only one food id qualifies: currentMaxId minus the stage's LimitAdBuyLevel. For example,
        // 10 - 4 gives food 6, and only while BuyFoodCountdown is true.
        return foodId == currentMaxId - config.LimitAdBuyLevel && DataHandler<AdsDataHandler>.Instance.BuyFoodCountdown;
    }

    public bool CheckCanUpgradeFood(int id)
    {
        bool unlock = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("adUpgradeFood");
        if (!unlock)
        {
            return false;
        }
        if (!DataHandler<AdsDataHandler>.Instance.canUpgradeAds)
        {
            return false;
        }
        // This check stores its result in currentAdsUpgradeData as a side effect, so calling it
        // again replaces the pending upgrade.
        currentAdsUpgradeData = adsStageUpgradeData.getUpgradeData(id, currentMaxId);
        return currentAdsUpgradeData != null;
    }

    public int GetUpgradeFoodId()
    {
        // Clears the flag first, so the next CheckCanUpgradeFood returns false until the ads
        // handler sets canUpgradeAds again.
        DataHandler<AdsDataHandler>.Instance.canUpgradeAds = false;
        currentAdsUpgradeData.use();
        int upgLv = currentAdsUpgradeData.propertyConfig.UpgradeLevel;
        currentAdsUpgradeData = null;
        addCacheData("ads");
        // Clamped into 1 to currentMaxId. For example, currentMaxId 10 with UpgradeLevel 3 gives
        // 7, and UpgradeLevel 12 gives -2, which is raised to 1.
        return Mathf.Clamp(currentMaxId - upgLv,1,currentMaxId);
    }

    public bool GetCanShowAdFree()
    {
        // CheckShowAdBuy matches a single id, so this is true only when currentMaxId minus
        // LimitAdBuyLevel falls in 1 to maxId and the other checks pass.
        for (int i = 1; i <= maxId; i++)
        {
            if (CheckShowAdBuy(i))
            {
                return true;
            }
        }
        return false;
    }

    private void changeAdBuyFoodEvent()
    {

    }

    private void changeAdUpgradeFoodEvent()
    {
    }
    #endregion


    #region Chef
    /// <summary>
    /// Starts at 1. Each selected chef's offline skill adds its addition, and offline payouts are
    /// multiplied by the result.
    /// </summary>
    public float chefOfflineAddition;
    /// <summary>
    /// Each buy skill adds its rate here and subtracts (int)(rate * 100) from chefBuyRateInt. For
    /// example, rate -0.2 gives chefBuyRate 0.8 and chefBuyRateInt 20. Food gold prices are
    /// multiplied by chefBuyRate.
    /// </summary>
    public float chefBuyRate;
    public int chefBuyRateInt;

    public float chefUnionFBResourceMultiple
    {
        get
        {
            // In an event scene the multiplier is fixed at 1. Otherwise the chef gold multiplier
            // and the Facebook addition are added, so 1.5 and 0.2 give 1.7.
            return currentEventData.isEvent ? 1f : DataHandler<ChefDataHandler>.Instance.mutiplyGold + DataHandler<FacebookAdditionDataHandler>.Instance.Addition;
        }
    }

    /// <summary>
    /// These lists and numbers are kept in step with the selected chefs by
    /// refreshChefSkillBonusByData, which adds to them on select and subtracts on deselect.
    /// </summary>
    public ExtendList<ChefData> chefProduceDatas { get; private set; }
    public ExtendList<ChefData> chefUpgradeDatas { get; private set; }
    public ExtendList<ChefData> chefOfflineDatas { get; private set; }
    /// <summary>
    /// Product of (1 - rate) over the selected reduce skills. For example, rates 0.1 and 0.2 give
    /// 0.72, which scales produceInterval. Removal divides by the same factor, so each rate must
    /// stay below 1.
    /// </summary>
    public float chefProduceReduceDelayRate { get; private set; }
    public float chefOutputRate { get; private set; }
    public ExtendList<ChefData> chefProduceGoldPlateDatas { get; private set; }
    public int chefGourmetGoldenPlateCount { get; private set; }
    public ExtendList<ChefData> chefProduceSilverPlateDatas { get; private set; }

    public ChefData[] chefDataList
    {
        get
        {
            return DataHandler<ChefDataHandler>.Instance.chefDataList;
        }
    }

    public ChefData[] friendChefDataList
    {
        get
        {
            return DataHandler<ChefDataHandler>.Instance.friendChefDataList;
        }
    }

    public int maxChefSelectCount
    {
        get
        {
            // Subscription chefs get extra slots on top of the handler's base count while the
            // subscription is active.
            return DataHandler<ChefDataHandler>.Instance.maxSelectCount + subscriptionChefCount;
        }
    }

    public ExtendList<ChefData> selectChefList { get; private set; }

    public int currentSelectChefCount
    {
        get
        {
            return selectChefList.Count;
        }
    }

    private void startChef()
    {
        // Unlike the other containers, _chefUIDatas is only created here, so getChefUIData must
        // not run before preload.
        _chefUIDatas = new Dictionary<int, ChefUIData>();
        chefProduceDatas = new ExtendList<ChefData>();
        chefOfflineAddition = 1f;
        chefBuyRate = 1f;
        chefUpgradeDatas = new ExtendList<ChefData>();
        chefOfflineDatas = new ExtendList<ChefData>();
        chefProduceReduceDelayRate = 1f;
        chefOutputRate = 1f;
        chefProduceGoldPlateDatas = new ExtendList<ChefData>();
        chefGourmetGoldenPlateCount = 0;
        chefProduceSilverPlateDatas = new ExtendList<ChefData>();
        selectChefList = new ExtendList<ChefData>();

        // Rebuilds the selection from saved flags. Only chefs that are selected and in Change
        // status count.
        foreach (ChefData data in chefDataList)
        {
            if (data.selected && data.status == ChefStatus.Change)
            {
                selectChefList.Add(data);
            }
        }
        // Bonuses are rebuilt from the restored selection, except in event scenes, where
        // refreshChefSkillBonus leaves the defaults set above.
        refreshChefSkillBonus();
    }

    private void stopChef()
    {
        _chefUIDatas.Clear();
        chefProduceDatas.Clear();
        chefUpgradeDatas.Clear();
        chefOfflineDatas.Clear();
        chefProduceGoldPlateDatas.Clear();
        chefProduceSilverPlateDatas.Clear();
        selectChefList.Clear();
    }

    private Dictionary<int, ChefUIData> _chefUIDatas;
    public ChefUIData getChefUIData(ChefData d)
    {
        ChefUIData ret = null;
        // Keeps one UI object per chef id until stop clears the cache, so callers share the same
        // instance.
        if (!_chefUIDatas.TryGetValue(d.id, out ret))
        {
            ret = new ChefUIData(d, this);
            _chefUIDatas[d.id] = ret;
        }
        return ret;
    }

    public ChefUIData getChefUIDataById(int id)
    {
        // Uses the dictionary indexer, so an unknown id throws instead of returning null.
        ChefData data = DataHandler<ChefDataHandler>.Instance.chefDatas[id];
        return getChefUIData(data);
    }

    public List<ChefData> getEventChefDatas(int count = 3)
    {
        List<ChefData> ret = new List<ChefData>();
        foreach (ChefData d in chefDataList)
        {
            // Returns the first `count` Event-type chefs in list order, or fewer if the list has
            // fewer. A count of 0 returns an empty list.
            if (d.Config.type == ChefType.Event)
            {
                ret.Add(d);
            }
            if (ret.Count == count)
            {
                break;
            }
        }
        return ret;
    }

    public int getCurrentEventChefId()
    {
        foreach (ChefData d in chefDataList)
        {
            if (d.Config.type == ChefType.Event && d.Config.eventId == currentEventData.id)
            {
                return d.id;
            }
        }
        // Falls back to chef id 1 when no Event chef matches the current event id.
        return 1;
    }

    public void unlockSystemChef()
    {
        // Once the chef system unlocks, the chef gold multiplier never expires.
        chefMultipleData.isPerpetual = true;
    }

    public void unlockingChef(ChefData data)
    {
        // Deselects first so the chef's skill bonuses are removed before the handler changes its
        // status.
        selectChef(data, false);
        DataHandler<ChefDataHandler>.Instance.unlockingChef(data, true);
        saveChef();
    }

    public void unlockChef(ChefData data)
    {
        // The chef is unlocked even if the selection below fails because the slots are full.
        DataHandler<ChefDataHandler>.Instance.unlockChef(data);
        unlockChefEvent();
        selectChef(data, true);
        saveChef();
    }

    private void unlockingChefByEventId(int eventId)
    {
        foreach (ChefData d in chefDataList)
        {
            // Every chef tied to this event id is passed to the handler with false, and the result
            // is saved once after the loop.
            if (d.Config.eventId == eventId)
            {
                DataHandler<ChefDataHandler>.Instance.unlockingChef(d, false);
            }
        }
        saveChef();
    }

    public bool checkSelectChefCount()
    {
        return currentSelectChefCount < maxChefSelectCount;
    }

    public bool selectChef(ChefData data, bool select)
    {
        // Only selecting needs a free slot. Deselecting is always allowed for a chef in Change
        // status.
        if (select && !checkSelectChefCount())
        {
            return false;
        }
        if (data.status != ChefStatus.Change)
        {
            return false;
        }
        DataHandler<ChefDataHandler>.Instance.selectChef(data, select);
        // Bonuses change only when list membership actually changes, so selecting an
        // already-selected chef does not count its skills twice.
        if (data.selected && !selectChefList.Contains(data))
        {
            selectChefList.Add(data);
            refreshChefSkillBonusByData(data, select);
        }
        else if (!data.selected && selectChefList.Contains(data))
        {
            selectChefList.Remove(data);
            refreshChefSkillBonusByData(data, select);
        }

        // Recomputes the chef gold multiplier after any selection call, even one that changed
        // nothing.
        chefMultipleData.multiple = chefUnionFBResourceMultiple;
        selectChefEvent();
        saveChef();
        return true;
    }

    public void unlockFriendChefData(ChefData data, string socialId)
    {
        // The turntable addition is read before unlocking the friend chef and after applying its
        // skills, so the spin count grows only by the difference. Example: 2 before and 3 after
        // gives updateCountByAddition(1).
        int lastTurntableAddition = DataHandler<ChefDataHandler>.Instance.turntableAddition;
        DataHandler<ChefDataHandler>.Instance.unlockChef(data);
        DataHandler<ChefDataHandler>.Instance.selectChef(data, true);
        data.socialId = socialId;
        refreshChefSkillBonusByData(data, true);
        int turntableAddition = DataHandler<ChefDataHandler>.Instance.turntableAddition;
        int addition = turntableAddition - lastTurntableAddition;

        turntableData.updateCountByAddition(addition);

        // Friend chefs skip selectChef, so there is no slot check, and they are not added to
        // selectChefList. Their bonuses come only from refreshChefSkillBonusByData here and from
        // the friend loop in refreshChefSkillBonus.
        chefMultipleData.multiple = chefUnionFBResourceMultiple;
        selectChefEvent();
        saveChef();
    }

    //重新刷新一下技能加成
    private void refreshChefSkillBonus()
    {
        // In an event scene it returns before resetting, so the totals keep whatever they held.
        if (currentEventData.isEvent)
        {
            return;
        }
        chefProduceDatas.Clear();
        chefOfflineAddition = 1f;
        chefBuyRate = 1f;
        chefBuyRateInt = 0;
        chefUpgradeDatas.Clear();
        chefOfflineDatas.Clear();
        chefProduceReduceDelayRate = 1f;
        chefOutputRate = 1f;
        chefProduceGoldPlateDatas.Clear();
        chefGourmetGoldenPlateCount = 0;
        chefProduceSilverPlateDatas.Clear();
        // After the reset, bonuses are re-added for the selected chefs and for every selected
        // friend chef in Change status.
        foreach (ChefData chefData in selectChefList)
        {
            refreshChefSkillBonusByData(chefData, true);
        }
        foreach (ChefData chefData in friendChefDataList)
        {
            if (chefData.selected && chefData.status == ChefStatus.Change)
            {
                refreshChefSkillBonusByData(chefData, true);
            }
        }
    }

    private void refreshChefSkillBonusByData(ChefData item, bool select)
    {
        // Each select branch has a matching removal in the deselect branch. Adding and then
        // removing one chef returns every total and list to its earlier value.
        if (select)
        {
            if (item.Config.skillConfig.containsProduceSkill())
            {
                chefProduceDatas.Add(item);
            }
            if (item.Config.skillConfig.containsOfflineSkill())
            {
                chefOfflineAddition += item.Config.skillConfig.offlineSkillConfig.addition;
                chefOfflineDatas.Add(item);
            }
            if (item.Config.skillConfig.containsBuySkill())
            {
                chefBuyRate += item.Config.skillConfig.buySkillConfig.rate;
                chefBuyRateInt -= (int)(item.Config.skillConfig.buySkillConfig.rate * 100f);
            }
            if (item.Config.skillConfig.containsUpgradeSkill())
            {
                chefUpgradeDatas.Add(item);
            }
            if (item.Config.skillConfig.containsProduceReduceSkill())
            {
                chefProduceReduceDelayRate *= 1f - item.Config.skillConfig.produceReduceSkillConfig.rate;
            }
            if (item.Config.skillConfig.containsOutputSkill())
            {
                chefOutputRate += item.Config.skillConfig.outputSkillConfig.rate;
            }
            if (item.Config.skillConfig.containsProduceGoldPlateSkill())
            {
                chefProduceGoldPlateDatas.Add(item);
                // Resets the chef's gold-plate production timer when it starts producing.
                item.currentProduceGoldPlateDelay = 0;
            }
            if (item.Config.skillConfig.containsGourmetSkill())
            {
                chefGourmetGoldenPlateCount += item.Config.skillConfig.gourmetSkillConfig.goldenPlateCount;
            }
            if (item.Config.skillConfig.containTurntableSkill())
            {
                // The turntable bonus is recomputed by the handler in both branches rather than
                // added or subtracted here.
                DataHandler<ChefDataHandler>.Instance.updateTurntableAddition();
            }
            if (item.Config.skillConfig.containsProduceSilverPlateSkill())
            {
                chefProduceSilverPlateDatas.Add(item);
                item.currentProduceSilverPlateDelay = 0;
            }
        }
        else
        {
            if (item.Config.skillConfig.containsProduceSkill())
            {
                chefProduceDatas.Remove(item);
            }
            if (item.Config.skillConfig.containsOfflineSkill())
            {
                chefOfflineAddition -= item.Config.skillConfig.offlineSkillConfig.addition;
                chefOfflineDatas.Remove(item);
            }
            if (item.Config.skillConfig.containsBuySkill())
            {
                chefBuyRate -= item.Config.skillConfig.buySkillConfig.rate;
                chefBuyRateInt += (int)(item.Config.skillConfig.buySkillConfig.rate * 100f);
            }
            if (item.Config.skillConfig.containsUpgradeSkill())
            {
                chefUpgradeDatas.Remove(item);
            }
            if (item.Config.skillConfig.containsProduceReduceSkill())
            {
                chefProduceReduceDelayRate /= 1f - item.Config.skillConfig.produceReduceSkillConfig.rate;
            }
            if (item.Config.skillConfig.containsOutputSkill())
            {
                chefOutputRate -= item.Config.skillConfig.outputSkillConfig.rate;
            }
            if (item.Config.skillConfig.containsProduceGoldPlateSkill())
            {
                chefProduceGoldPlateDatas.Remove(item);
            }
            if (item.Config.skillConfig.containsGourmetSkill())
            {
                chefGourmetGoldenPlateCount -= item.Config.skillConfig.gourmetSkillConfig.goldenPlateCount;
            }
            if (item.Config.skillConfig.containTurntableSkill())
            {
                DataHandler<ChefDataHandler>.Instance.updateTurntableAddition();
            }
            if (item.Config.skillConfig.containsProduceSilverPlateSkill())
            {
                chefProduceSilverPlateDatas.Remove(item);
            }
        }
    }

    public void saveChef()
    {
        // Chef changes are saved with the next lateUpdate flush.
        addCacheData("chef");
    }

    public bool checkFriendChefIsUnlock()
    {
        bool isUnlock = false;
        // Slot 0 is excluded here and below. updateFriendChef fills that slot with the player's
        // own platform id.
        int count = DataHandler<FacebookAdditionDataHandler>.Instance.InviteCount - 1;
        int index = 0;
        int total = 0;
        foreach (ChefData chefData in friendChefDataList)
        {
            if (index != 0 && chefData.status == ChefStatus.Change)
            {
                total++;
            }
            ++index;
        }
        // True when the unlocked friend chefs after slot 0 number exactly InviteCount - 1. For
        // example, InviteCount 3 needs 2.
        isUnlock = total == count;
        return isUnlock;
    }

    public bool checkSocialIdHasChef(string socialId)
    {
        foreach (ChefData data in friendChefDataList)
        {
            if (data.socialId == socialId)
            {
                return true;
            }
        }
        return false;
    }

    public void checkSocialChefUnlock(List<FacebookFriendData> myfriends)
    {
        int index = 0;
        foreach (ChefData chefData in friendChefDataList)
        {
            // Each locked friend slot after 0 takes the first friend not yet assigned. With two
            // locked slots and friends A and B, slot 1 gets A, and slot 2 skips A because its
            // socialId is now set, so it gets B.
            if (index != 0 && chefData.status != ChefStatus.Change)
            {
                foreach (var item in myfriends)
                {
                    bool hashChef = checkSocialIdHasChef(item.Id);
                    if (!hashChef)
                    {
                        unlockFriendChefData(chefData, item.Id);
                        DataHandler<FacebookManager>.Instance.GetFriendPicture(item);
                        break;
                    }
                }
            }
            ++index;
        }
    }

    public void updateFriendChef()
    {
        bool isLogin = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.LoginedBindPlatform;
        ChefData chefData = friendChefDataList[0];
        // Slot 0 unlocks only once the player is logged in to the bound platform.
        if (isLogin && chefData.status != ChefStatus.Change)
        {
            unlockFriendChefData(chefData, DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.platformId);
        }
        List<FacebookFriendData> myfriends = DataHandler<FacebookManager>.Instance.MyFriends.getValuesList();
        checkSocialChefUnlock(myfriends);
    }

    //collect
    public bool claimFoodCollectReward(string foodKey, int id)
    {
        // Food id 1 never has a collect reward. For other ids the key is foodKey with the id
        // appended, so "key" and 5 give "key5".
        if (id == 1)
        {
            return false;
        }
        return claimCollectReward(foodKey + id);
    }

    public bool claimCollectReward(string key)
    {
        // The reward is granted only when saveClaimReward returns true. Any gems also go to the
        // piggy bank through savePiggyBank.
        bool ret = DataHandler<CollectDataHandler>.Instance.saveClaimReward(key);
        if (ret)
        {
            List<ObjectKeyCount> list = DataHandler<CollectDataHandler>.Instance.getRewardList(key);
            if (list != null)
            {
                ClaimRewardParameters parameters = new ClaimRewardParameters();
                parameters.savePiggyBank = true;
                claimRewardListByParameters(list, parameters);
            }
            addCacheData("collect");
        }
        return ret;
    }

    public bool hasClaimFoodCollectReward(string foodKey, int id)
    {
        // Food id 1 counts as already claimed, matching claimFoodCollectReward's refusal.
        if (id == 1)
        {
            return true;
        }
        return hasClaimCollectReward(foodKey + id);
    }

    public bool hasClaimCollectReward(string key)
    {
        return DataHandler<CollectDataHandler>.Instance.getClaimReward(key);
    }

    public ObjectKeyCount getFoodCollectReward(string foodKey, int id)
    {
        return getCollectReward(foodKey + id);
    }

    public ObjectKeyCount getCollectReward(string key)
    {
        List<ObjectKeyCount> list = DataHandler<CollectDataHandler>.Instance.getRewardList(key);
        return list == null ? null : list[0];
    }

    public bool hasClaimCollectReward()
    {
        // True when any unlocked food in any event, or any newspaper, still has an unclaimed
        // collect reward.
        return hasClaimFoodCollectReward() || hasClaimNewspaperCollectReward();
    }

    public bool hasClaimFoodCollectReward()
    {
        foreach (EventData data in allEventDataList)
        {
            int maxFoodId = data.config.MaxFoodId;
            for (int i = 1; i <= maxFoodId; i++)
            {
                bool claim = hasClaimFoodCollectReward(data.foodKey, i);
                // Only ids up to the event's historyFoodId count, so foods never reached do not
                // show as claimable.
                bool unlock = i <= data.historyFoodId;
                if (!claim && unlock)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool hasClaimNewspaperCollectReward()
    {
        foreach (NewspaperData data in newspaperLevelDatas)
        {
            // Newspapers whose status equals 1 are skipped. Every other status counts if its
            // collect key is unclaimed.
            if (data.status == 1)
            {
                continue;
            }
            bool claim = hasClaimCollectReward(data.collectKey);
            if (claim)
            {
                continue;
            }
            return true;
        }
        foreach (NewspaperData data in newspaperFoodDatas)
        {
            if (data.status == 1)
            {
                continue;
            }
            bool claim = hasClaimCollectReward(data.collectKey);
            if (claim)
            {
                continue;
            }
            return true;
        }
        return false;
    }

    public EventData getClaimFoodCollectRewardEventData()
    {
        // Uses the same scan as hasClaimFoodCollectReward, but returns the first matching event.
        // null means nothing is claimable.
        foreach (EventData data in allEventDataList)
        {
            int maxFoodId = data.config.MaxFoodId;
            for (int i = 1; i <= maxFoodId; i++)
            {
                bool claim = hasClaimFoodCollectReward(data.foodKey, i);
                bool unlock = i <= data.historyFoodId;
                if (!claim && unlock)
                {
                    return data;
                }
            }
        }
        return null;
    }

    public int getClaimFoodCollectRewardFoodId(EventData eventData)
    {
        int maxFoodId = eventData.config.MaxFoodId;
        for (int i = 1; i <= maxFoodId; i++)
        {
            bool claim = hasClaimFoodCollectReward(eventData.foodKey, i);
            bool unlock = i <= eventData.historyFoodId;
            if (!claim && unlock)
            {
                return i;
            }
        }
        // Returns 0 when the event has no claimable food.
        return 0;
    }
    #endregion

    #region Event

    public EventData currentEventData { get; private set; }
    public EventData[] eventDataList
    {
        get
        {
            return DataHandler<EventDataHandler>.Instance.eventDataList;
        }
    }

    public EventData[] allEventDataList
    {
        get
        {
            return DataHandler<EventDataHandler>.Instance.allEventDataList;
        }
    }
    public bool hasJustUnlockEvent
    {
        get
        {
            // Always false inside an event scene. Otherwise it looks for an unlocked event not yet
            // played, with currentFoodId 0.
            if (currentEventData.isEvent)
            {
                return false;
            }
            EventData[] list = eventDataList;
            foreach (EventData d in list)
            {
                if (d.status == EventStatus.Unlock && d.currentFoodId == 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public bool hasUnlockEvent
    {
        get
        {
            if (currentEventData.isEvent)
            {
                return false;
            }
            foreach (EventData d in eventDataList)
            {
                // Relies on EventStatus ordering. Any status ranked above Recommend counts as
                // unlocked.
                if (d.status > EventStatus.Recommend)
                {
                    return true;
                }
            }
            return false;
        }
    }

    private void preloadEvent()
    {
        Debug.Log("preloadEvent:" + SingletonData<SettingManager>.Instance.currentSceneName);
        // The scene name selects the event record, and the visit is counted by incrementing
        // enterCount.
        currentEventData = DataHandler<EventDataHandler>.Instance.getEventData(SingletonData<SettingManager>.Instance.currentSceneName);
        currentEventData.enterCount++;
        foreach (EventData d in eventDataList)
        {
            // Clears the last-entered flag on the other events so only the current one keeps it.
            d.enterLast = false;
        }
        currentEventData.enterLast = true;
        // Hands this event's updateUnlockSystem value to the unlock handler so later unlock checks
        // use it.
        DataHandler<UnlockSystemDataHandler>.Instance.updateUnlockSystem = currentEventData.updateUnlockSystem;
        addCacheData("event");

        GameSDK.ChannelManager.Instance.TrackingScreenView(currentEventData.config.Key);
    }

    private Dictionary<int, EventUIData> _eventUIDatas;
    private void startEvent()
    {
        _eventUIDatas = new Dictionary<int, EventUIData>();
        EventData[] activities = allEventDataList;
        // One UI object is built for every event up front, so getEventUIData can index without a
        // creation path.
        foreach (EventData d in activities)
        {
            EventUIData uiData = new EventUIData(d, this);
            _eventUIDatas[d.id] = uiData;
        }
    }

    private void stopEvent()
    {
        _eventUIDatas.Clear();
        DataHandler<EventDataHandler>.Instance.cleanUIData();
    }

    public EventUIData getEventUIData(int id)
    {
        // Unknown ids throw. The values are refreshed on every lookup.
        EventUIData ret = _eventUIDatas[id];
        ret.updateValue();
        return ret;
    }

    private void unlockSystemEvent(UnlockSystemData data)
    {
        foreach (KeyValuePair<string, UnlockSystemData> kvp in data._childSystems)
        {
            string key = kvp.Key;
            UnlockSystemData subData = kvp.Value;
            if (!subData.IsUnlocked)
            {
                continue;
            }
            // Child keys are event ids. A key that is not a number becomes 0.
            int id = ObjectConvert.toInt(kvp.Key, 0);
            bool ret = DataHandler<EventDataHandler>.Instance.unlockEventById(id);
            // Chefs, listeners and events react only when the handler reports that it unlocked the
            // event.
            if (ret)
            {
                unlockingChefByEventId(id);
                reloadEventStatusEvent();
                unlockEventEvent(id);
            }
        }
    }

    public bool checkEventOver()
    {
        if (!currentEventData.isEvent)
        {
            return false;
        }
        // The event is over only once the scene's food id has reached the config's max id.
        if (currentEventData.currentFoodId < maxId)
        {
            return false;
        }
        return true;
    }

    public void eventOver()
    {
        // Rewards are granted only while the status is Unlock, so a second call after eventRefresh
        // gives nothing more.
        if (currentEventData.status == EventStatus.Unlock)
        {
            claimRewardList(currentEventData.rewards);
            currentEventData.eventRefresh(true);
            addCacheData("event");
        }
    }

    //
    public EventData getCurrentShowEventData()
    {
        // Priority order: a running event found by GetLastUnlockEventData, then the first
        // recommended event not marked coming soon, then the last event not marked coming soon, or
        // null.
        EventData doing = GetLastUnlockEventData();
        if (doing.isEvent)
        {
            return doing;
        }
        foreach (EventData d in eventDataList)
        {
            if (d.status == EventStatus.Recommend && !d.isComingSoon)
            {
                return d;
            }
        }
        EventData lastD = null;
        foreach (EventData d in eventDataList)
        {
            if (!d.isComingSoon)
            {
                lastD = d;
            }
        }
        return lastD;
    }

    public EventData GetLastUnlockEventData()
    {
        foreach (EventData d in eventDataList)
        {
            // A Doing event whose checkOvertime returns true wins. Otherwise the last Unlock event
            // not coming soon, or the current event data if there is none.
            if (d.status == EventStatus.Doing && d.checkOvertime())
            {
                return d;
            }
        }
        EventData ed = currentEventData;
        foreach (EventData d in eventDataList)
        {
            if (d.status == EventStatus.Unlock && !d.isComingSoon)
            {
                ed = d;
            }
        }
        return ed;
    }

    #endregion

    #region FaceBook
    private void startFaceBook()
    {
        // Login failure and login end both recompute the multiplier, because the Facebook addition
        // is part of it.
        DataHandler<UserBaseDataHandler>.Instance.SocialLoginFailEvent += refreshFacebookMultiply;
        DataHandler<UserBaseDataHandler>.Instance.SocialLoginEndEvent += refreshFacebookMultiply;
    }

    private void stopFaceBook()
    {
        DataHandler<UserBaseDataHandler>.Instance.SocialLoginFailEvent -= refreshFacebookMultiply;
        DataHandler<UserBaseDataHandler>.Instance.SocialLoginEndEvent -= refreshFacebookMultiply;
    }

    private void refreshFacebookMultiply()
    {
        chefMultipleData.multiple = chefUnionFBResourceMultiple;

        // Needs mainNode to be set, so this must not fire after stop has cleared it.
        mainNode.updateOutputUI();
    }
    #endregion

    #region food
    public const float FoodCircleLength = 6f;

    public int maxId
    {
        get
        {
            return DataHandler<FoodDataHandler>.Instance.ConfigRoot.MaxId;
        }
    }

    public int maxCircle
    {
        get
        {
            // The circle count comes from the level's config entry plus the subscription bonus.
            // Missing levels are not handled.
            return DataHandler<FoodDataHandler>.Instance.foodCircleConfigs[userData.userLevel].circleCount + subscriptionCircleCount;
        }
    }

    public float produceInterval
    {
        get
        {
            // For example, an interval of 10 s with reduce rate 0.72 gives 7.2 s.
            return DataHandler<FoodDataHandler>.Instance.ConfigRoot.ProduceInterval * chefProduceReduceDelayRate;
        }
    }

    public int currentBuyId
    {
        get
        {
            return DataHandler<FoodDataHandler>.Instance.getCurrentBuyId;
        }
    }

    public int currentLimitBuyId
    {
        get
        {
            return DataHandler<FoodDataHandler>.Instance.propertyConfig.LimitBuyId;
        }
    }

    public int currentStage
    {
        get
        {
            return DataHandler<FoodDataHandler>.Instance.getCurrentStage;
        }
    }

    public int currentMaxId
    {
        get
        {
            return DataHandler<FoodDataHandler>.Instance.currentMaxId;
        }
    }

    private void startFood()
    {
        _foodOutput = new Dictionary<int, double>();
        _foodCircleTime = new Dictionary<int, float>();
        _foodBaseCost = new Dictionary<int, double>();
        _foodUIDatas = new Dictionary<int, FoodUIData>();
        // The caches filled here keep computed values for the rest of the scene. stopFood clears
        // only the food UI cache.
        _foodAutoProduceIndex = 0;

    }

    private void stopFood()
    {
        _foodUIDatas.Clear();
    }

    public FoodData getNextFoodData(int id, int source)
    {
        return DataHandler<FoodDataHandler>.Instance.getNextFoodData(id, source);
    }

    public IEnumerable<FoodData> getFoodDatas()
    {
        foreach (FoodData foodData in DataHandler<FoodDataHandler>.Instance.foodDatas.Values)
        {
            yield return foodData;
        }
    }

    /// <summary>
    /// Only merges (FoodSource.Compound) give exp and can raise the max food id, with a popup and
    /// tracking. Any other source sets the max to this food only while the scene's currentFoodId is
    /// still 0.
    /// </summary>
    public void addFood(FoodData data, int source)
    {
        DataHandler<FoodDataHandler>.Instance.addFood(data, source);
        if (FoodSource.CountFoodSources.Contains(source))
        {
            // The food count is kept only for sources in CountFoodSources.
            DataHandler<FoodDataHandler>.Instance.addFoodCount(data.id, 1);
        }
        if (source == FoodSource.Compound)
        {
            addExp(getFoodExp(data.id));
            int oldMaxFoodId = currentMaxId;
            // The max only rises. With currentMaxId 7, merging food 8 raises it to 8 with a popup
            // and tracking, while merging food 5 changes nothing.
            int maxFoodId = Mathf.Max(oldMaxFoodId, data.id);
            if (maxFoodId > oldMaxFoodId)
            {
                onChangeMaxFoodId(maxFoodId, true, true);
            }
        }
        else if (currentEventData.currentFoodId == 0)
        {
            // A fresh scene (currentFoodId 0) takes the first food from any other source as its
            // max, without a popup.
            onChangeMaxFoodId(data.id, false);
        }

        // The running actual count feeds the food newspapers, which unlock once a count threshold
        // is reached.
        int actualCount = DataHandler<FoodDataHandler>.Instance.addFoodActualCount(data.id, 1);
        updateNewspaperByFood(data.id,actualCount);
        saveFood();

    }

    public void removeFood(FoodData data)
    {

        DataHandler<FoodDataHandler>.Instance.removeFood(data);
        saveFood();
    }

    public void saveFood()
    {
        // Both the plate and food modules are marked, since food changes also affect the plates.
        addCacheData("plate");
        addCacheData("food");
    }

    public void addFoodProduce(int id,int source)
    {
        DataHandler<FoodDataHandler>.Instance.produceDatas.Add(new FoodProduceData(id,source));
    }

    public int getFoodCircleCount()
    {
        int count = 0;
        foreach (FoodData data in getFoodDatas())
        {
            // Counts foods in Eatting status, which checkFoodCircleCount compares against
            // maxCircle.
            if (data.status == FoodStatus.Eatting)
            {
                ++count;
            }
        }
        return count;
    }

    public double getOfflineOutputByNotification()
    {
        // Capped at 43200 seconds and at offlineMaxTime, and the chef offline bonus is included.
        int t = Mathf.Min(43200, offlineMaxTime);
        return getOfflineOutputByTime(t,true);
    }


    public double getOfflineOutputByTime(int time,bool byChef = true)
    {
        // Uses the no-speed output: eating foods' base output times multipleGold times
        // chefOutputRate, then the subscription offline rate, the chef bonus if byChef, and the
        // seconds. For example, 50 times 1.5 times 1 times 3600 gives 270000.
        return getAllFoodOutputByLogic(false) * subscriptionOfflineRate * (byChef ? chefOfflineAddition : 1) * time;
    }

    public double getTimePropFoodOutput()
    {
        List<FoodData> datas = DataHandler<FoodDataHandler>.Instance.foodDatas.getValuesList();
        // Sorts by id descending so the highest-output foods come first, whatever their status.
        datas.Sort((x, y) => x.id.CompareTo(y.id) * -1);
        int maxCircle = this.maxCircle;
        int count = 0;
        double ret = 0;
        foreach (FoodData d in datas)
        {
            ret += getFoodBaseOutput(d);
            count++;
            // The check runs after adding, so at least one food counts even when maxCircle is 0.
            if (count >=maxCircle)
            {
                break;
            }
        }
        // Applies the chef multiplier and subscription rate directly, not multipleGold, so gourmet
        // boosts do not affect time props.
        return ret * chefMultipleData.multiple * subscriptionSpeedupRate;
    }

    public double getAllFoodOutputByLogic(bool bySpeed = true)
    {
        // Passing false leaves out the speed multiplier, which offline payouts rely on.
        return getAllFoodOutput() * multipleGold * (bySpeed?multipleSpeed:1) * chefOutputRate;
    }

    private double getAllFoodOutput()
    {
        double ret = 0;
        foreach (FoodData data in getFoodDatas())
        {
            if (data.status != FoodStatus.Eatting)
            {
                continue;
            }
            ret += getFoodBaseOutput(data);
        }
        return ret;
    }

    public double getFoodOutput(FoodData data)
    {
        return getFoodBaseOutput(data) * multipleGold;
    }

    private Dictionary<int, double> _foodOutput;
    private double getFoodBaseOutput(FoodData data)
    {
        double ret = 0;
        if (_foodOutput.TryGetValue(data.id, out ret))
        {
            return ret;
        }
        long baseOutput = DataHandler<FoodDataHandler>.Instance.ConfigRoot.Base.Output;
        RepeatedField<float> rateOutput = DataHandler<FoodDataHandler>.Instance.ConfigRoot.Rate.Output;
        double output = baseOutput;

        // Multiplies the base by one rate per step and reuses the last rate past the list's end.
        // With base 10, rates [2, 3] and id 3, the result is 10*2*3*3 = 180.
        for (int i = 0; i < data.id; i++)
        {
            if (i >= rateOutput.Count)
            {
                output *= rateOutput[rateOutput.Count - 1];
            }
            else
            {
                output *= rateOutput[i];
            }
        }
        // Cached per id until the scene ends, so config changes made after the first call are not
        // seen.
        _foodOutput[data.id] = output;

        return output;
    }

    private Dictionary<int, float> _foodCircleTime;
    public float getFoodCircleTime(FoodData data)
    {
        float circleTime = 0;
        if (_foodCircleTime.TryGetValue(data.id,out circleTime))
        {
            return circleTime;
        }
        float baseSpeed = DataHandler<FoodDataHandler>.Instance.ConfigRoot.Base.Speed;
        float rateSpeed = DataHandler<FoodDataHandler>.Instance.ConfigRoot.Rate.Speed;
        // Speed is base times rate raised to (id-1), and the cycle time is 6 divided by that
        // speed. With base 2, rate 1.5 and id 3, the speed is 4.5 and the time is 1.33.
        circleTime = Mathf.Pow(rateSpeed, data.id - 1) * baseSpeed;
        circleTime = 6 / circleTime;
        _foodCircleTime[data.id] = circleTime;

        return circleTime;
    }

    public double getFoodCirleOutput(FoodData data)
    {
        // Output per cycle is the per-unit output (with multipleGold) times the cycle time.
        return getFoodOutput(data) * getFoodCircleTime(data);
    }

    public double getFoodCostByLogic(int foodId)
    {
        // The chef buy rate is applied last, so 484 gold with rate 0.8 costs 387.2.
        return getFoodCost(foodId) * chefBuyRate;
    }

    private Dictionary<int, double> _foodBaseCost;
    public double getFoodCost(int foodId)
    {
        long baseCost = DataHandler<FoodDataHandler>.Instance.ConfigRoot.Base.Cost;
        RepeatedField<float> rateCost = DataHandler<FoodDataHandler>.Instance.ConfigRoot.Rate.Cost;
        double cost = 0;
        // The base cost uses the same growth rule as the output and is cached. The count-based
        // markup below is recomputed on every call.
        if (!_foodBaseCost.TryGetValue(foodId, out cost))
        {
            cost = baseCost;
            for (int i = 0; i < foodId; i++)
            {
                if (i >= rateCost.Count)
                {
                    cost *= rateCost[rateCost.Count - 1];
                }
                else
                {
                    cost *= rateCost[i];
                }
            }
            _foodBaseCost[foodId] = cost;
        }

        int count = 0;
        DataHandler<FoodDataHandler>.Instance.foodCounts.TryGetValue(foodId, out count);
        RepeatedField<float> rateExtraCost = DataHandler<FoodDataHandler>.Instance.ConfigRoot.Rate.ExtraCost;
        float extraCost = rateExtraCost[Mathf.Clamp(foodId - 1, 0, rateExtraCost.Count - 1)];
        // Each owned count multiplies by extraCost again. With base 400, extraCost 1.1 and count
        // 2, the cost is 484.
        cost *= Mathd.Pow(extraCost, count);
        return cost;
    }

    public double getFoodCostGem(int foodId)
    {
        FoodPropertyConfig propertyConfig = DataHandler<FoodDataHandler>.Instance.getPropertyConfig(foodId);
        // Uses the count of the first cost entry in the food's gem cost.
        return ConfigHandler<CostDataHandler>.Instance.GetFirstCost(propertyConfig.GemCostId).Count;
    }

    private int _foodAutoProduceIndex;
    public int getFoodAutoId()
    {
        FoodProduceConfig config = DataHandler<FoodDataHandler>.Instance.propertyConfig.Produce;
        // Round-robin over the configured produce ids. With ids [1, 2], calls return 1, 2, 1, and
        // so on, until onChangeMaxFoodId resets the index.
        int index = _foodAutoProduceIndex % config.Id.Count;
        int foodId = config.Id[index];
        _foodAutoProduceIndex++;
        return foodId;
    }

    public int getFirstFoodAutoId()
    {
        return DataHandler<FoodDataHandler>.Instance.propertyConfig.Produce.Id[0];
    }


    public bool checkFoodCircleCount()
    {
        return getFoodCircleCount() < maxCircle;
    }

    public long getFoodExp(int foodId)
    {
        // Property is zero-based, so food id 1 reads entry 0, and food id 0 would be out of range.
        return DataHandler<FoodDataHandler>.Instance.ConfigRoot.Property[foodId-1].Exp;
    }

    public bool checkReachNextLevel(int id)
    {
        return DataHandler<FoodDataHandler>.Instance.checkReachNextLevel(id);
    }
    private Dictionary<int, FoodUIData> _foodUIDatas;
    public FoodUIData getFoodUIData(int id)
    {
        FoodUIData ret = null;
        if (!_foodUIDatas.TryGetValue(id, out ret))
        {
            ret = new FoodUIData(id, this);
            _foodUIDatas[id] = ret;
        }
        // Refreshes the cached object's values on every lookup.
        ret.updateValue();
        return _foodUIDatas[id];
    }

    public int getPrevCircleDiff(int level)
    {
        return DataHandler<FoodDataHandler>.Instance.foodCircleConfigs[level].prevCircleDiff;
    }

    private void onChangeMaxFoodId(int maxFoodId, bool popupWindow,bool track = false)
    {
        // Restarts the auto-produce cycle, because the produce id list can differ for the new max.
        _foodAutoProduceIndex = 0;
        DataHandler<FoodDataHandler>.Instance.currentMaxId = maxFoodId;
        DataHandler<UnlockSystemDataHandler>.Instance.checkUnlockSystemByFoodId(maxFoodId);
        currentEventData.currentFoodId = maxFoodId;
        // historyFoodId never decreases, so collect rewards stay unlocked after the current id
        // resets.
        if (currentEventData.historyFoodId < currentEventData.currentFoodId)
        {
            currentEventData.historyFoodId = currentEventData.currentFoodId;
        }
        reloadAdsUpgradeData();
        addCacheData("unlockSystem");
        addCacheData("event");
        // Listeners are invoked directly, so at least one must be subscribed.
        changeMaxFoodIdEvent(maxFoodId, popupWindow);
        // Only merges (track true) send level-achieved tracking, split between event and main
        // scenes.
        if (!track)
        {
            return;
        }
        if (currentEventData.isEvent)
        {
            GameSDK.ChannelManager.Instance.TrackingEventLevelAchievedEvent(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, maxFoodId, currentEventData.id);
        }
        else
        {
            GameSDK.ChannelManager.Instance.TrackingLevelAchievedEvent(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, maxFoodId);
        }
    }

    public int getUnlockLimitBuyId(int id)
    {
        int index = 0;
        foreach (FoodPropertyConfig config in DataHandler<FoodDataHandler>.Instance.ConfigRoot.Property)
        {
            // Returns the 1-based position of the first property whose LimitBuyId reaches id. With
            // LimitBuyId [1, 1, 2, 3] and id 2, the answer is 3. maxId is returned when none reach
            // it.
            if (config.LimitBuyId >= id)
            {
                return index + 1;
            }
            ++index;
        }
        return maxId;
    }

    public int getCheapestFood()
    {
        int foodId = -1;
        double minPrice = double.MaxValue;
        for (int i = 0; i < currentMaxId; ++i)
        {
            int id = i + 1;
            FoodUIData data = getFoodUIData(id);
            // Skips foods that cannot be bought with gold or are not shown for gold. Returns -1
            // when every food is skipped.
            if (!data.isShowGold || !data.canGoldBuy)
            {
                continue;
            }
            if (data.price < minPrice)
            {
                foodId = id;
                minPrice = data.price;
            }
        }
        return foodId;
    }

    public int getActualFoodCount(int foodId)
    {
        int count = 0;
        DataHandler<FoodDataHandler>.Instance.foodActualCounts.TryGetValue(foodId, out count);
        return count;
    }
    #endregion

    #region Gourmet

    /// <summary>
    /// Time spent in the current visitor state. The setter resets it on every state change.
    /// </summary>
    private float _currentGourmetDelay;
    private float _gourmetDelay;
    /// <summary>
    /// NTP time at which a Prepare wait may advance to StayPrepare.
    /// </summary>
    private double _gourmetTargetTime;
    private int _gourmetIndex;
    /// <summary>
    /// After testGourmet, the wait between visitors becomes 4 seconds for the rest of the scene.
    /// </summary>
    private bool _gourmetTest;
    private GourmetStatus _gourmetStatus;

    private GourmetStatus gourmetStatus
    {
        get
        {
            return _gourmetStatus;
        }
        set
        {
            // Every assignment resets the elapsed time, even when the state is unchanged. For
            // example, Check reassigned every second restarts its timer each time.
            GourmetStatus oldGourmetStatus = _gourmetStatus;
            _gourmetStatus = value;
            _currentGourmetDelay = 0;
            if (_gourmetStatus == GourmetStatus.Check)
            {
                _gourmetDelay = 1f;
            }
            else if (_gourmetStatus == GourmetStatus.Prepare)
            {
                _gourmetDelay = 1f;
                _gourmetTargetTime = NTPManger.Instance.doubleTime + (_gourmetTest ? 4 : DataHandler<GourmetDataHandler>.Instance.gourmetConfig.interval);
            }
            else if (_gourmetStatus == GourmetStatus.StayPrepare)
            {
                // StayPrepare keeps the old delay and updateGourmet has no branch for it. The
                // state waits for setGourmetStayStatus, setGourmetOverStatus or createGourmetFail.
                prepareAppearGourmetEvent(GetCurrentGourmetConfig());
            }
            else if (_gourmetStatus == GourmetStatus.Stay)
            {
                _gourmetDelay = DataHandler<GourmetDataHandler>.Instance.gourmetConfig.stayTime;
            }
            else if (_gourmetStatus == GourmetStatus.Over)
            {
                _gourmetDelay = 0.0f;
                if (oldGourmetStatus == GourmetStatus.Stay)
                {
                    disappearGourmetEvent(GetCurrentGourmetConfig());
                }
                // Advances to the next visitor config once a visit ends, whether or not it reached
                // Stay.
                _gourmetIndex++;
            }
        }
    }

    public GourmetConfig GetCurrentGourmetConfig()
    {
        return DataHandler<GourmetDataHandler>.Instance.gourmetConfig.getGourmetConfig(this._gourmetIndex);
    }

    public GourmetConfig GetGourmetConfig(int id)
    {
        return DataHandler<GourmetDataHandler>.Instance.gourmetConfig.getGourmetConfigById(id);
    }

    public float gourmetStayDelay
    {
        get
        {
            // Remaining stay time in seconds during Stay, otherwise 0.
            return (this._gourmetStatus == GourmetStatus.Stay ? _gourmetDelay - _currentGourmetDelay : 0);
        }
    }
    private void startGourmet()
    {
        bool unlock = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("gourmet");
        // Locked systems start in Check. Unlocked ones start in Prepare, which waits the
        // configured interval before the first visitor.
        gourmetStatus = unlock ? GourmetStatus.Prepare : GourmetStatus.Check;
        _gourmetIndex = 0;
    }

    private void updateGourmet(float dt)
    {
        _currentGourmetDelay += dt;
        if (_gourmetStatus == GourmetStatus.Check)
        {
            if (_currentGourmetDelay >= _gourmetDelay)
            {
                bool unlock = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("gourmet");
                // Check polls the unlock every second. When it unlocks, it goes straight to
                // StayPrepare, skipping the interval wait.
                gourmetStatus = unlock ? GourmetStatus.StayPrepare : GourmetStatus.Check;
            }
        }
        else if (_gourmetStatus == GourmetStatus.Prepare)
        {
            if (_currentGourmetDelay >= _gourmetDelay)
            {
                // Prepare checks NTP time about once a second and restarts its timer until the
                // target time passes.
                if (NTPManger.Instance.doubleTime >= this._gourmetTargetTime)
                {
                    gourmetStatus = GourmetStatus.StayPrepare;
                }
                else
                {
                    _currentGourmetDelay = 0;
                }
            }
        }
        else if (_gourmetStatus == GourmetStatus.Stay)
        {
            if (_currentGourmetDelay >= _gourmetDelay)
            {
                gourmetStatus = GourmetStatus.Over;
            }
        }
        else if (_gourmetStatus == GourmetStatus.Over)
        {
            if (_currentGourmetDelay >= _gourmetDelay)
            {
                // Over has a delay of 0, so the next frame moves to Prepare and starts the next
                // interval.
                gourmetStatus = GourmetStatus.Prepare;
            }
        }
    }

    public void setGourmetOverStatus()
    {
        // Has no effect outside StayPrepare and Stay, so calling it twice does not skip a visitor.
        if (_gourmetStatus == GourmetStatus.StayPrepare || _gourmetStatus == GourmetStatus.Stay)
        {
            gourmetStatus = GourmetStatus.Over;
        }
    }

    private void saveGourmet()
    {
        addCacheData("gourmet");
    }

    public void createGourmetSuccess(GourmetConfig gourmetConfig)
    {
    }

    public void createGourmetFail()
    {
        // Writes the fields directly, bypassing the setter, so no events fire and the index does
        // not advance. The same visitor is retried about one second later.
        _gourmetStatus = GourmetStatus.Prepare;
        _gourmetDelay = 1;
        _gourmetTargetTime = NTPManger.Instance.doubleTime + 1;
        _currentGourmetDelay = 0;
    }

    public void setGourmetStayStatus(GourmetConfig gourmetConfig)
    {
        // The state is set before the appear event, so listeners already see Stay and a full
        // gourmetStayDelay.
        gourmetStatus = GourmetStatus.Stay;
        appearGourmetEvent(gourmetConfig);
    }

    public void testGourmet()
    {
        _gourmetTest = true;
        if (_gourmetStatus == GourmetStatus.Prepare)
        {
            // Shortens only a wait already in progress. Later Prepare entries use 4 seconds
            // through the flag.
            _gourmetTargetTime = NTPManger.Instance.doubleTime + 4;
        }
    }

    #endregion

    #region Newspaper
    public NewspaperData[] newspaperLevelDatas
    {
        get
        {
            return DataHandler<NewspaperDataHandler>.Instance.newspaperLevelDatas;
        }
    }

    public NewspaperData[] newspaperFoodDatas
    {
        get
        {
            return DataHandler<NewspaperDataHandler>.Instance.newspaperFoodDatas;
        }
    }
    private bool hasNewspaper
    {
        get
        {
            // Newspapers exist only outside event scenes. Every newspaper method returns early
            // otherwise, and _newspaperDelayObject is only created in that case.
            return !currentEventData.isEvent;
        }
    }
    private DelayObject _newspaperDelayObject;
    private void startNewspaper()
    {
        if (!hasNewspaper)
        {
            return;
        }
        _newspaperDelayObject = new DelayObject();
        _newspaperDelayObject.delay = 1;
        _newspaperDelayObject.onUpdateCall += newspaperDelayObjectOnUpdateCall;
        // Unlocks level newspapers already reached when the scene starts.
        updateNewspaperByLevel();
    }

    private void stopNewspaper()
    {
        if (!hasNewspaper)
        {
            return;
        }
        _newspaperDelayObject.onUpdateCall -= newspaperDelayObjectOnUpdateCall;
        _newspaperDelayObject = null;
    }

    private void updateNewspaper(float dt)
    {
        if (!hasNewspaper)
        {
            return;
        }
        _newspaperDelayObject.update(dt);
    }

    private void newspaperDelayObjectOnUpdateCall()
    {
        // Level newspapers come first. Food newspapers are checked only when no level newspaper is
        // recommended.
        bool ret = newspaperDelayObjectOnUpdateCall(newspaperLevelDatas);
        if (ret)
        {
            return;
        }
        newspaperDelayObjectOnUpdateCall(newspaperFoodDatas);
    }

    private bool newspaperDelayObjectOnUpdateCall(NewspaperData[] newspaperDatas)
    {
        foreach (NewspaperData data in newspaperDatas)
        {
            if (data.status == NewspaperStatus.Recommend)
            {
                appearNewspaperEvent(data);
                return true;
            }
        }
        return false;
    }

    private void updateNewspaperByLevel()
    {
        if (!hasNewspaper)
        {
            return;
        }
        int level = userData.userLevel;
        bool save = false;
        foreach (NewspaperData data in newspaperLevelDatas)
        {
            // Unlocks every level newspaper at or below the player's level. The module is saved
            // only if at least one unlock changed something.
            if (data.config.Level > level)
            {
                continue;
            }
            if (DataHandler<NewspaperDataHandler>.Instance.unlockNewspaper(data))
            {
                save = true;
            }
        }
        if (save)
        {
            addCacheData("newspaper");
        }
    }

    private void updateNewspaperByFood(int foodId,int count)
    {
        if (!hasNewspaper)
        {
            return;
        }
        NewspaperData data = DataHandler<NewspaperDataHandler>.Instance.getFoodDatasByFoodId(foodId);
        // Only newspapers still in Lock status react.
        if (data == null || data.status != NewspaperStatus.Lock)
        {
            return;
        }
        // With FoodCount 5, the fifth actual copy unlocks the newspaper. Earlier copies still mark
        // the module dirty.
        if (count >= data.config.FoodCount)
        {
            DataHandler<NewspaperDataHandler>.Instance.unlockNewspaper(data);
        }
        addCacheData("newspaper");
    }

    public void createNewspaperSucc()
    {
        if (!hasNewspaper)
        {
            return;
        }
        // Pausing stops new newspapers appearing until claimNewspaperReward resumes the delay
        // object.
        _newspaperDelayObject.paused = true;
    }

    public void createNewspaperFail()
    {
    }

    public void claimNewspaperReward(NewspaperData data)
    {
        if (!hasNewspaper)
        {
            return;
        }
        // Resumes before closing, so appearances continue even when closeNewspaper reports nothing
        // to save and no reward is granted.
        _newspaperDelayObject.paused = false;
        bool save = DataHandler<NewspaperDataHandler>.Instance.closeNewspaper(data);
        if (!save)
        {
            return;
        }
        claimRewardId(data.config.RewardId);
        addCacheData("newspaper");
    }

    #endregion

    #region Offline
    public int offlineMaxTime
    {
        get
        {
            return DataHandler<OfflineDataHandler>.Instance.offlineConfig.maxTime + subscriptionOfflineMaxTimeAddition;
        }
    }

    public int offlineMinTime
    {
        get
        {
            return DataHandler<OfflineDataHandler>.Instance.offlineConfig.minTime;
        }
    }

    private void checkPopupOffline()
    {
        int offlineDuration = currentEventData.offlineDuration;
        // offlineDuration is reset to 0 below, so the offline popup is handled once per recorded
        // absence.
        if (currentEventData.offlineDuration <= 0)
        {
            return;
        }
        addCacheData("event");
        currentEventData.offlineDuration = 0;
        checkPopupOfflineReward(offlineDuration);
        checkFillPlateByOperate(offlineDuration);
    }
    
    private void checkPopupOfflineReward(int time)
    {
        // Capped at offlineMaxTime, so 100000 seconds with a max of 28800 pays for 28800.
        int t = Mathf.Min(time, offlineMaxTime);
        double logicOut = getOfflineOutputByTime(t,false);
        double realOut = logicOut * chefOfflineAddition;
        Debug.LogFormat("EventDataHandler.checkPopupOffline:time.{0}, t.{1}, c.{2}, event:{3}", 
            time, t, logicOut, currentEventData.config.Key);
        if (logicOut <=0 )
        {
            return;
        }
        bool guiding = DataHandler<GuideDataHandler>.Instance.IsGuiding;
        // Short absences, and any during the guide, pay the base amount at once without the chef
        // bonus. Longer ones store both amounts for the popup.
        if (t < offlineMinTime || guiding)
        {
            addGold(logicOut);
        }
        else
        {
            DataHandler<OfflineDataHandler>.Instance.originOfflineAddGold = logicOut;
            DataHandler<OfflineDataHandler>.Instance.offlineAddGold = realOut;
            DataHandler<OfflineDataHandler>.Instance.resourceGoldKey = currentEventData.goldKey;
            SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.OfflineRewardNode);
        }
    }

    private void checkFillPlateByOperate(int time)
    {
        // Absences of 180 seconds or more set the flag. Nothing here clears it.
        if (time < 180)
        {
            return;
        }
        needFillFoodByOperate = true;
    }


    #endregion

    #region PiggyBank


    public bool needFillFoodByOperate;
    public PiggyBankData piggyBankData
    {
        get
        {
            return DataHandler<PiggyBankDataHandler>.Instance.piggyBankData;
        }
    }

    private void unlockPiggyBank()
    {
        // Only a locked bank can unlock, so a paid-off bank stays closed.
        if (piggyBankData.status != PiggyBankStatus.Lock)
        {
            return;
        }
        piggyBankData.status = PiggyBankStatus.Unlock;
        addCacheData("piggyBank");
    }

    private void savePiggyBankGem(int count)
    {
        if (piggyBankData.status != PiggyBankStatus.Unlock)
        {
            return;
        }
        int gem = piggyBankData.gem;
        // Adds the gem count times the rate, truncated and capped at maxGem. With rate 0.5, 15
        // gems add 7.
        piggyBankData.gem = Mathf.Min(piggyBankData.gem + (int)(count * piggyBankData.config.rate), piggyBankData.config.maxGem);
        // The popup flag is set only when this deposit crosses the cap, for example from 95 to
        // 100. A bank already full stays silent.
        if (gem < piggyBankData.config.maxGem && piggyBankData.gem >= piggyBankData.config.maxGem)
        {
            piggyBankData.popupWindow = true;
        }
        addCacheData("piggyBank");
    }

    public void closePiggyBank()
    {
        if (piggyBankData.status != PiggyBankStatus.Unlock)
        {
            return;
        }
        piggyBankData.status = PiggyBankStatus.PaidOff;
        // Pays the whole balance to the player, then empties the bank. PaidOff blocks further
        // deposits.
        addGem(piggyBankData.gem);
        piggyBankData.gem = 0;
        addCacheData("piggyBank");
    }

    #endregion

    #region Plate

    public int currentPlateCount { get; private set; }

    private int plateCount
    {
        get
        {
            // The plate count comes from the level's config entry plus subscription plates.
            int ret = DataHandler<PlateDataHandler>.Instance.plateCountConfigs[userData.userLevel].count;
            ret += subscriptionPlateCount;
            return ret;
        }
    }
    public PlateData[] plateDatas
    {
        get
        {
            return DataHandler<PlateDataHandler>.Instance.plateDatas;
        }
    }

    private void startPlate()
    {
        // Resetting to 0 makes the first updatePlateStatusByCount apply the statuses, unless the
        // computed count is also 0.
        currentPlateCount = 0;
        updatePlateStatusByCount();
    }

    private bool updatePlateStatusByCount()
    {
        int count = plateCount;
        if (count == currentPlateCount)
        {
            return false;
        }
        currentPlateCount = count;
        PlateData[] plateDatas = this.plateDatas;
        for (int i = 0; i < plateDatas.Length; ++i)
        {
            PlateData data = plateDatas[i];
            // The first `count` plates unlock and the rest lock. With 4 of 6, indices 0 to 3
            // unlock.
            data.status = i < count ? PlateStatus.Unlock : PlateStatus.Lock;
        }
        return true;
    }

    public void checkUnlockPlateStatus(bool force = false)
    {
        bool ret = updatePlateStatusByCount();
        // force raises the event even when the count is unchanged.
        if (ret || force)
        {
            completeUnlockPlateDataEvent();
        }
    }

    public int getPlatePrevCountDiff(int level)
    {
        return DataHandler<PlateDataHandler>.Instance.plateCountConfigs[level].prevCountDiff;
    }
    #endregion
    #region Resource
    public int currentGoldKey
    {
        get
        {
            return currentEventData.goldKey;
        }
    }

    public string currentGoldObjectKey
    {
        get
        {
            return currentEventData.goldObjectKey;
        }
    }

    public double getTotalGold
    {
        get
        {
            // Gold is kept per event through currentGoldKey, so event scenes have their own
            // balance.
            return DataHandler<ResourceDataHandler>.Instance.GetCacheData(currentGoldKey).count;
        }
    }

    public double getTotalGem
    {
        get
        {
            return DataHandler<ResourceDataHandler>.Instance.GetCacheData((int)ObjectType.Gem).count;
        }
    }

    /// <summary>
    /// Both multipliers are rebuilt on every updateResource from the timed multipliers and the
    /// subscription.
    /// </summary>
    public float multipleGold { get; private set; }
    public float multipleSpeed { get; private set; }

    public ResourceMultipleData gourmetMultipleData
    {
        get
        {
            return _multipleDatas["gourmet"];
        }
    }
    public ResourceMultipleData speedupMultipleData
    {
        get
        {
            return _multipleDatas["speedup"];
        }
    }

    public ResourceMultipleData chefMultipleData
    {
        get
        {
            return _multipleDatas["chef"];
        }
    }
    /// <summary>
    /// Keyed by module name. "speedup" is a Speed multiplier, and "gourmet" and "chef" are Gold
    /// multipliers.
    /// </summary>
    private Dictionary<string, ResourceMultipleData> _multipleDatas;
    private void startResource()
    {
        _multipleDatas = new Dictionary<string, ResourceMultipleData>();
        multipleGold = 1f;
        multipleSpeed = 1f;

        ResourceMultipleData data1 = new ResourceMultipleData();
        data1.module = "speedup";
        data1.type = (int)MutipleType.Speed;
        // Restores the speedup timer from the handler's saved expire time and upper limit.
        data1.remainUpperLimitTime = DataHandler<SpeedupDataHandler>.Instance.speedupConfig.upperLimitTime;
        data1.setExpireTime(DataHandler<SpeedupDataHandler>.Instance.expiredTime);
        data1.multiple = DataHandler<SpeedupDataHandler>.Instance.speedupConfig.rate;
        _multipleDatas[data1.module] = data1;

        ResourceMultipleData data2 = new ResourceMultipleData();
        data2.module = "gourmet";
        data2.type = (int)MutipleType.Gold;
        data2.setExpireTime(DataHandler<GourmetDataHandler>.Instance.expiredTime);
        data2.multiple = DataHandler<GourmetDataHandler>.Instance.multiple;
        _multipleDatas[data2.module] = data2;

        ResourceMultipleData data3 = new ResourceMultipleData();
        data3.module = "chef";
        data3.type = (int)MutipleType.Gold;
        // The chef multiplier never expires, and its value comes from the selected chefs plus the
        // Facebook addition.
        data3.isPerpetual = true;
        data3.multiple = chefUnionFBResourceMultiple;
        _multipleDatas[data3.module] = data3;

        foreach (var kvp in _multipleDatas)
        {
            kvp.Value.onExpireChange += onExpireChange;
            kvp.Value.onExpireOver += onExpireOver;
        }

        // Seeds the lifetime total from the current gold the first time it is empty.
        addTotalResourceGold();
    }

    private void startResourceOver()
    {
        updateResource(0.0f);
    }

    private void updateResource(float dt)
    {
        // Gold is the product of the Gold multipliers, and speed starts from the subscription
        // rate. For example, gourmet 2 and chef 1.7 give 3.4, and subscription 1.5 with speedup 2
        // gives 3.
        multipleGold = 1;
        multipleSpeed = subscriptionSpeedupRate;
        foreach (var kvp in _multipleDatas)
        {
            kvp.Value.update(dt);
            if (kvp.Value.type == (int)MutipleType.Gold)
            {
                multipleGold *= kvp.Value.multiple;
            }
            else if (kvp.Value.type == (int)MutipleType.Speed)
            {
                multipleSpeed *= kvp.Value.multiple;
            }
        }
    }

    public void addGold(double count, bool multiple = false)
    {
        addGold(count, currentGoldKey, multiple);
    }

    public void addGold(double count, int goldKey, bool multiple = false)
    {
        // multipleGold is applied only when the caller asks, and the total below grows by the same
        // multiplied amount.
        if (multiple)
        {
            count *= multipleGold;
        }
        ResourceData data = DataHandler<ResourceDataHandler>.Instance.GetCacheData(goldKey);
        data.ReloadCount(data.count + count);
        saveResource((int)ObjectType.Gold);
        addTotalResourceGold(count);
    }

    public void addTotalResourceGold(double count = 0)
    {
        // Event scenes do not add to the lifetime gold total.
        if (currentEventData.isEvent)
        {
            return;
        }
        ResourceData data = DataHandler<ResourceDataHandler>.Instance.GetCacheData(ResourceData.TotalResourceGold);
        double totalGold = data.count;
        // An empty total starts from the current gold balance. With a total of 0, gold of 500 and
        // a count of 100, it becomes 600.
        if (totalGold <= 0)
        {
            totalGold = DataHandler<ResourceDataHandler>.Instance.GetCacheData(currentGoldKey).Count;
        }
        data.ReloadCount(totalGold + count);

        // Writes the rank after every change to the total.
        Global.Instance.writeRank();
    }

    public ServerErrorCode costGold(double count)
    {
        ResourceData data = DataHandler<ResourceDataHandler>.Instance.GetCacheData(currentGoldKey);
        // Floors at 0 and always reports NO_ERROR, so callers must check checkGoldEnough first.
        data.ReloadCount(Mathd.Max(data.count - count, 0));
        saveResource((int)(ObjectType.Gold));
        return ServerErrorCode.NO_ERROR;
    }

    public void addGem(double count)
    {
        ResourceData data = DataHandler<ResourceDataHandler>.Instance.GetCacheData((int)ObjectType.Gem);
        // Also floors at 0, so a negative count cannot leave a negative gem balance.
        data.ReloadCount(Mathd.Max(data.count + count, 0));
        saveResource((int)(ObjectType.Gem));
    }

    public ServerErrorCode costGem(double count)
    {
        ResourceData data = DataHandler<ResourceDataHandler>.Instance.GetCacheData((int)ObjectType.Gem);
        data.ReloadCount(Mathd.Max(data.count - count, 0));
        saveResource((int)(ObjectType.Gem));
        return ServerErrorCode.NO_ERROR;
    }

    public bool checkGoldEnough(double cost)
    {
        return DataHandler<ResourceDataHandler>.Instance.CheckEnough(currentGoldKey, cost);
    }

    public double getGoldLackCount(double cost)
    {
        return DataHandler<ResourceDataHandler>.Instance.GetLackCount(currentGoldKey, cost);
    }

    public bool checkGemEnough(double cost)
    {
        return DataHandler<ResourceDataHandler>.Instance.CheckEnough((int)ObjectType.Gem, cost);
    }

    public double getGemLackCount(double cost)
    {
        return DataHandler<ResourceDataHandler>.Instance.GetLackCount((int)ObjectType.Gem, cost);
    }

    public void saveResource(int id)
    {
        // Marks the resource module dirty, then tells listeners which resource id changed.
        addCacheData("resource");
        changeResourceEvent(id);
    }

    private void refreshResourceExpireTime(bool focusStatus)
    {
        if (!focusStatus)
        {
            return;
        }
        foreach (var kvp in _multipleDatas)
        {
            kvp.Value.setExpireTime(kvp.Value.expireTime);
        }
    }

    private void onExpireChange(ResourceMultipleData data)
    {
        // The module name doubles as the save key. Speedup and gourmet times are also written back
        // to their handlers so they are saved.
        addCacheData(data.module);
        if (data.module == "speedup")
        {
            DataHandler<SpeedupDataHandler>.Instance.expiredTime = data.expireTime;
        }
        else if (data.module == "gourmet")
        {
            DataHandler<GourmetDataHandler>.Instance.expiredTime = data.expireTime;
            DataHandler<GourmetDataHandler>.Instance.multiple = data.multiple;
        }
        if (expireChangeEvent != null)
        {
            expireChangeEvent(data);
        }
    }

    private void onExpireOver(ResourceMultipleData data)
    {
        if (expireOverEvent != null)
        {
            expireOverEvent(data);
        }
    }

    public double claimGourmetRewardFoodCount(GourmetConfig gourmetConfig, bool ads = false)
    {
        if (gourmetConfig.type == "reward")
        {
            List<ObjectKeyCount> allReward = gourmetConfig.getRewards(ads, currentMaxId, maxId);
            foreach (ObjectKeyCount item in allReward)
            {
                // Returns the first food reward's count plus the golden-plate bonus from chef
                // skills, or 0 for other visitor types.
                if (item.Key.StartsWith("food"))
                {
                    return item.Count + chefGourmetGoldenPlateCount;
                }
            }

        }

        return 0;
    }

    public void claimGourmetReward(GourmetConfig gourmetConfig, bool ads = false)
    {
        if (gourmetConfig.type == "reward")
        {
            List<ObjectKeyCount> allReward = gourmetConfig.getRewards(ads,currentMaxId,maxId);
            claimRewardListByParameters(allReward, new ClaimRewardParameters(false,FoodSource.Gourmet, false, chefGourmetGoldenPlateCount, false, false));
        }
        else if (gourmetConfig.type == "multipleGold")
        {
            ResourceMultipleData data = gourmetMultipleData;
            float multiple = ads ? gourmetConfig.adsMultiple : gourmetConfig.noAdsMultiple;
            // While a boost is active, the larger multiplier is kept. For example, an active 3x
            // and a new 2x stays 3x. Either way, the duration is added to the remaining time.
            data.multiple = data.remainTime > 0 ? Mathf.Max(multiple, data.multiple) : multiple;
            data.addRemainTime(ads ? gourmetConfig.adsDuration : gourmetConfig.noAdsDuration);
        }
    }

    public void claimRewardId(int rewardId)
    {
        claimRewardIdByParamters(rewardId, ClaimRewardParameters.Default);
    }

    public void claimRewardIdByParamters(int rewardId, ClaimRewardParameters parameters)
    {
        claimRewardListByParameters(ConfigHandler<RewardDataHandler>.Instance.GetRewardList(rewardId), parameters);
    }

    public void claimRewardList(List<ObjectKeyCount> list)
    {
        claimRewardListByParameters(list, ClaimRewardParameters.Default);
    }

    public void claimRewardListByParameters(List<ObjectKeyCount> list, ClaimRewardParameters parameters)
    {
        foreach (ObjectKeyCount item in list)
        {
            claimRewardByParameters(item, parameters);
        }
    }

    public void claimReward(ObjectKeyCount item)
    {
        claimRewardByParameters(item, ClaimRewardParameters.Default);
    }

    public void claimRewardByParameters(ObjectKeyCount item, ClaimRewardParameters parameters)
    {
        ObjectConfig itemConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(item.Key);
        // Object types or resource keys not listed are ignored without effect.
        switch (itemConfig.Type)
        {
            case "resource":
                switch (item.Key)
                {
                    case "resourceGold":
                        addGold(item.Count, parameters.multiple);
                        break;
                    case "resourceExp":
                        addExp(item.Count);
                        break;
                    case "resourceGem":
                        // When asked, gems are also counted into the piggy bank. The player still
                        // receives the full amount.
                        if (parameters.savePiggyBank)
                        {
                            savePiggyBankGem((int)item.Count);
                        }
                        addGem(item.Count);
                        break;
                }
                break;
            case "food":
                // Creates Count plus foodExtraCount foods through mainNode, which must still be
                // set.
                for (int i = 0; i < item.Count + parameters.foodExtraCount; i++)
                {
                    mainNode.unitMgr.createFoodByReward(itemConfig.Fid, parameters.foodSource, true);
                }
                break;
            case "chef":
                ChefData chefData = DataHandler<ChefDataHandler>.Instance.chefDatas[itemConfig.Fid];
                unlockChef(chefData);
                break;
            case "timeProp":
                // Time props always use the "main" scene key here. claimTimePropReward stores them
                // instead of paying when the current scene's key differs or caching is requested.
                claimTimePropReward(itemConfig.Fid, (int)item.Count, "main",parameters.useTimeProp,parameters.cacheTimeProp);
                break;
            case "multipleSpeed":
                addSpeedupByTime(item.Count);
                break;
            case "multipleGold":
                ResourceMultipleData data = gourmetMultipleData;
                // The object's Fid is used as the gold multiplier, with the same keep-the-larger
                // rule as gourmet boosts.
                int multiple = itemConfig.Fid;
                data.multiple = data.remainTime > 0 ? Mathf.Max(multiple, data.multiple) : multiple;
                data.addRemainTime(item.Count);
                break;
        }
    }
    #endregion

    #region rightButton

    private Dictionary<int, RightButtonUIData> _rightButtonDatas;
    private void startRightButton()
    {
        _rightButtonDatas = new Dictionary<int, RightButtonUIData>();
    }

    private void stopRightButton()
    {
        _rightButtonDatas.Clear();
    }

    public RightButtonUIData getRightButtonUIData(int id)
    {
        RightButtonUIData ret = null;
        if (!_rightButtonDatas.TryGetValue(id, out ret))
        {
            ret = new RightButtonUIData(id, this);
            _rightButtonDatas[id] = ret;
        }
        // Every lookup resets the played status to None, even for an existing entry.
        ret.rightPlayedStatus = RightPlayedStatus.None;
        return ret;
    }

    //点击的神秘客的右按钮，导致被摧毁
    public void SetRemoveRightButtonUIDataStatus(GourmetConfig config)
    {
        // Gourmet buttons use ids offset by 1000. The int overload resets the status to None
        // before LeaveStart is set.
        int id1 = 1000 + config.id;
        RightButtonUIData ret = getRightButtonUIData(id1);
        ret.rightPlayedStatus = RightPlayedStatus.LeaveStart;
    }

    //完整播放结束的右按钮
    public void RemoveRightButtonUIData(int id)
    {
        // Removing the entry makes the next lookup create a new object.
        _rightButtonDatas.Remove(id);
    }

    public RightButtonUIData getRightButtonUIData(GourmetConfig config)
    {
        RightButtonUIData ret = null;
        int id = 1000 + config.id;

        // This overload does not reset the played status, unlike the int overload.
        if (!_rightButtonDatas.TryGetValue(id, out ret))
        {
            ret = new RightButtonUIData(config, this);
            _rightButtonDatas[ret.id] = ret;
        }

        return ret;
    }

    public List<RightButtonUIData> getRightButtonUIDataList()
    {
        List<RightButtonUIData> ret = _rightButtonDatas.getValuesList();
        // Sorted by ascending id so the button order is stable between calls.
        ret.Sort((x,y)=>x.id.CompareTo(y.id));
        return ret;
    }
    #endregion

    #region shop
    public void claimShopProductReward(ShopProductConfig productConfig)
    {
        ShopProductData shopProductData = DataHandler<ShopDataHandler>.Instance.shopProductDatas[productConfig.ProductId];
        // Counts the purchase before granting, including piggy-bank products.
        shopProductData.currentCount++;
        if (productConfig.Type == "piggyBank")
        {
            closePiggyBank();
        }
        else
        {
            ClaimRewardParameters parms = new ClaimRewardParameters();
            // Time props from shop rewards are stored rather than converted to gold at once.
            parms.cacheTimeProp = true;
            claimRewardIdByParamters(productConfig.RewardId, parms);
        }
        addCacheData("shop");

    }
    #endregion

    #region speedup

    public float speedupDelay
    {
        get
        {
            var inst = speedupMultipleData;
            return (float)inst.remainTime;
        }
    }

    public double speedDelayValue
    {
        get
        {
            var inst = speedupMultipleData;
            // Remaining time as a percent of the upper limit. 300 of 1200 gives 25.
            double value = inst.remainTime / inst.remainUpperLimitTime;
            return value * 100;
        }
    }

    //点击广告
    public void addSpeedup()
    {
        // Adds the configured interval of speedup time.
        addSpeedupByTime(DataHandler<SpeedupDataHandler>.Instance.speedupConfig.interval);
    }

    public void addSpeedupByTime(double time)
    {
        speedupMultipleData.addRemainTime(time);
    }

    public void testAddSpeedup(double time)
    {
        addSpeedupByTime(time);
    }

    private void saveSpeedup()
    {
        addCacheData("speedup");

    }
    #endregion

    #region stat
    public void saveStat()
    {
        addCacheData("stat");
    }

    #endregion

    #region subscription

    public SubscriptionConfigRoot subscriptionConfig
    {
        get
        {
            return DataHandler<SubscriptionDataHandler>.Instance.configRoot;
        }
    }

    public int subscriptionPlateCount
    {
        get
        {
            // Every subscription perk is 0, or a rate of 1, while the subscription is expired. A
            // SpeedupRate of 0.5 gives 1.5 when active.
            return _subscriptionMultipleData.isExpired ? 0 : subscriptionConfig.PlateCount;
        }
    }

    public int subscriptionCircleCount
    {
        get
        {
            return _subscriptionMultipleData.isExpired ? 0 : subscriptionConfig.CircleCount;
        }
    }

    public float subscriptionSpeedupRate
    {
        get
        {
            return 1 + (_subscriptionMultipleData.isExpired ? 0 : subscriptionConfig.SpeedupRate);
        }
    }

    public float subscriptionOfflineRate
    {
        get
        {
            return 1 + (_subscriptionMultipleData.isExpired ? 0 : subscriptionConfig.OfflineRate);
        }
    }

    public int subscriptionChefCount
    {
        get
        {
            return _subscriptionMultipleData.isExpired ? 0 : subscriptionConfig.ChefCount;
        }
    }

    public int subscriptionOfflineMaxTimeAddition
    {
        get
        {
            return _subscriptionMultipleData.isExpired ? 0 : subscriptionConfig.OfflineMaxTimeAddition;
        }
    }

    public bool subscriptionIsActive
    {
        get
        {
            return !_subscriptionMultipleData.isExpired;
        }
    }

    private ResourceMultipleData _subscriptionMultipleData;
    private void startSubscription()
    {
        NotificationCenter.Default.Register("UpdateSubscriptionExpireTime", this, delegate (NotificationMessage msg)
            {
                // UserInfo is converted to a double expire time and applied to the subscription
                // timer.
                updateSubscriptionExpireTime(ObjectConvert.toDouble(msg.UserInfo));
            });

        ResourceMultipleData data = new ResourceMultipleData();
        data.module = "subscription";
        // Restores the saved expire time. This timer is separate from _multipleDatas, so
        // updateResource does not apply it.
        data.setExpireTime(DataHandler<SubscriptionDataHandler>.Instance.expiredTime);
        data.onExpireChange += onSubscriptionExpireChange;
        data.onExpireOver += onSubscriptionExpireOver;
        _subscriptionMultipleData = data;
    }

    private void preloadSubscriptionOver()
    {
        handleSubscriptionExpire(_subscriptionMultipleData, true);
    }

    private void updateSubscription(float dt)
    {
        _subscriptionMultipleData.update(dt);
    }

    public void updateSubscriptionExpireTime(double expireTime)
    {
        _subscriptionMultipleData.setExpireTime(expireTime);
    }

    private void stopSubscription()
    {
        NotificationCenter.Default.RemoveRegister("UpdateSubscriptionExpireTime", this, null);
        _subscriptionMultipleData = null;
    }

    private void refreshSubscriptionExpireTime(bool focusStatus)
    {
        if (!focusStatus)
        {
            return;
        }
        _subscriptionMultipleData.setExpireTime(_subscriptionMultipleData.expireTime);
    }

    private void onSubscriptionExpireChange(ResourceMultipleData data)
    {
        handleSubscriptionExpire(data);
        Debug.Log("subscription.onSubscriptionExpireChange:" + DataHandler<SubscriptionDataHandler>.Instance.expiredTime);
    }
    private void onSubscriptionExpireOver(ResourceMultipleData data)
    {
        handleSubscriptionExpire(data);
        Debug.Log("subscription.onSubscriptionExpireOver:" + DataHandler<SubscriptionDataHandler>.Instance.expiredTime);
    }

    private void handleSubscriptionExpire(ResourceMultipleData data, bool force = false)
    {
        // Does nothing unless the expire time changed or the call is forced from preloadOver.
        if (!data.expireChanged && !force)
        {
            return;
        }
        addCacheData(data.module);
        if (data.isExpired)
        {
            DataHandler<SubscriptionDataHandler>.Instance.expiredTime = 0;
            // Resetting the claim count means a renewed subscription gets RewardId1 again on its
            // first daily claim.
            DataHandler<SubscriptionDataHandler>.Instance.lastClaimGemCount = 0;
            checkUnlockPlateStatus();
            foreach (ChefData chefData in chefDataList)
            {
                if (chefData.Config.type == ChefType.Subscription)
                {
                    // Subscription chefs are deselected and passed back to the handler as
                    // unlocking when the subscription ends.
                    unlockingChef(chefData);
                }
            }
            stopSubscriptionEvent(data);
            GamePurchasing.IAPManager.InitIap();
            Debug.Log("subscription.stopSubscriptionEvent");
        }
        else
        {
            checkUnlockPlateStatus();
            foreach (ChefData chefData in chefDataList)
            {
                if (chefData.Config.type == ChefType.Subscription)
                {
                    // unlockChef also tries to select each subscription chef, using the extra
                    // slots the subscription adds.
                    unlockChef(chefData);
                }
            }
            startSubscriptionEvent(data);
            Debug.Log("subscription.startSubscriptionEvent");
        }
    }

    public void checkPopupSubscriptionGem(bool popup = false)
    {
        Debug.Log("subscription.checkPopupSubscriptionGem start");
        // Passing popup shows the window straight away instead of queueing it.
        if (!subscriptionIsActive)
        {
            return;
        }
        double time = NTPManger.Instance.doubleTime;
        double lastTime = DataHandler<SubscriptionDataHandler>.Instance.lastClaimGemTime;
        // Gems are claimable once per local calendar day, or on the first claim ever.
        bool needClaim = checkFirstLoginByLastTime(lastTime);
        if (needClaim)
        {
            DataHandler<SubscriptionDataHandler>.Instance.lastClaimGemTime = time;
            DataHandler<SubscriptionDataHandler>.Instance.lastClaimGemCount++;
            addCacheData("subscription");

            Debug.LogFormat("subscription.checkPopupSubscriptionGem claim.RewardId2:{0}", subscriptionConfig.RewardId2);
            // The first claim uses RewardId1 and later claims use RewardId2.
            ResourceGetWindow.VIPUnclaimRewardId = (DataHandler<SubscriptionDataHandler>.Instance.lastClaimGemCount == 1) ?
                subscriptionConfig.RewardId1 : subscriptionConfig.RewardId2;
            if (popup)
            {
                SingletonData<PopupManager>.Instance.ShowWindow(new ResourceGetWindow());
            }
            else
            {
                SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.VIPResourceGet);
            }
        }
    }

    private void checkPopupSubscriptionWindow()
    {
        Debug.Log("subscription.checkPopupSubscriptionWindow start");
        if (AdsUtils.PlayAds)
        {
            return;
        }

        // Skipped while an ad plays, below level 7, or while subscribed.
        if (userData.userLevel < 7 )
        {
            return;
        }

        if (subscriptionIsActive)
        {
            return;
        }

        double time = NTPManger.Instance.doubleTime;
        double lastTime = DataHandler<SubscriptionDataHandler>.Instance.lastPopupBoostWindowTime;
        // This counts as a first login when the window has not been shown since local midnight.
        bool firstLogin = checkFirstLoginByLastTime(lastTime);
        if (!firstLogin)
        {
            // If the window was already shown today, the counter resets.
            DataHandler<SubscriptionDataHandler>.Instance.checkPopupBoostWindowCount = 0;
            addCacheData("subscription");
            return;
        }

        DataHandler<SubscriptionDataHandler>.Instance.checkPopupBoostWindowCount++;
        // Shows on the second qualifying check, outside event scenes, then records the time and
        // resets the counter.
        if (DataHandler<SubscriptionDataHandler>.Instance.checkPopupBoostWindowCount == 2 && !currentEventData.isEvent)
        {
            DataHandler<SubscriptionDataHandler>.Instance.lastPopupBoostWindowTime = time;
            SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.BoostShow);
            DataHandler<SubscriptionDataHandler>.Instance.checkPopupBoostWindowCount = 0;
        }

        addCacheData("subscription");
    }

    private bool checkFirstLoginByLastTime(double lastTime)
    {
        double time = NTPManger.Instance.doubleTime;
        bool ret = false;

        Debug.LogFormat("subscription.checkFirstLoginByLastTime time:{0}, lastTime:{1}",
        time, lastTime);
        if (lastTime > 0)
        {
            // Both NTP times are turned into local dates by adding their seconds to
            // DTC.UnixDateTime converted to local time.
            DateTime unixDt = TimeZone.CurrentTimeZone.ToLocalTime(DTC.UnixDateTime); 

            DateTime localDt = unixDt.AddSeconds(time);
            DateTime lastDt = unixDt.AddSeconds(lastTime);

            DateTime localDt1 = new DateTime(localDt.Year, localDt.Month, localDt.Day);
            DateTime localDt2 = localDt1.AddSeconds(86400);

            
            Debug.LogFormat("subscription.checkFirstLoginByLastTime localDt:{0}",localDt);
            Debug.LogFormat("subscription.checkFirstLoginByLastTime lastDt:{0}", lastDt);
            Debug.LogFormat("subscription.checkFirstLoginByLastTime localDt1:{0}", localDt1);
            Debug.LogFormat("subscription.checkFirstLoginByLastTime localDt2:{0}", localDt2);
            // A last time within today returns false. One before today's midnight returns true.
            // One exactly at midnight or later than tomorrow's midnight returns false.
            if (localDt1 < lastDt && lastDt < localDt2)
            {
                Debug.Log("subscription.checkFirstLoginByLastTime localDt1 < lastDt && lastDt < localDt2");
                ret = false;
            }
            else if (localDt1 > lastDt)
            {
                Debug.Log("subscription.checkFirstLoginByLastTime localDt1 > lastDt");
                ret = true;
            }
            else
            {
                Debug.Log("subscription.checkFirstLoginByLastTime lastDt > localDt2");
                ret = false;
            }

        }
        else
        {
            Debug.Log("subscription.checkFirstLoginByLastTime lastTime = 0");
            // A last time of 0 counts as a first login.
            ret = true;
        }

        return ret;
    }
    #endregion

    #region timeProp

    public List<ObjectKeyCount> getTimePropObjectKeyCounts()
    {
        return DataHandler<TimePropDataHandler>.Instance.getTimePropObjectKeyCounts(currentEventData.config.Key);
    }

    public TimePropConfigs getTimeProps(string sceneKey = null)
    {
        string key = sceneKey == null ? currentEventData.config.Key : sceneKey;
        TimePropConfigs ret = null;
        if (DataHandler<TimePropDataHandler>.Instance.configRoot.Config.TryGetValue(key, out ret))
        {
            return ret;
        }
        // Unknown scene keys fall back to the "main" config, which must exist.
        return DataHandler<TimePropDataHandler>.Instance.configRoot.Config["main"];
    }

    public TimePropConfig getTimePropConfig(int id, string sceneKey = null)
    {
        TimePropConfigs configs = getTimeProps(sceneKey);
        foreach (TimePropConfig config in configs.Config)
        {
            if (config.Id == id)
            {
                return config;
            }
        }
        // Returns null when no config has the id, which claimTimeProp does not check.
        return null;
    }

    public void claimTimeProp(int id, int count = 1)
    {
        TimePropConfig config = getTimePropConfig(id);
        // Gold equals config Time times the time-prop output times count. Time 60, output 20 and
        // count 2 give 2400, with no extra multipliers.
        addGold(config.Time * getTimePropFoodOutput() * count);
    }

    public void claimTimePropReward(int id, int count = 1,string eventKey = "main",bool useTimeProp = false, bool cacheTimeProp = false)
    {
        if (currentEventData.config.Key != eventKey || cacheTimeProp)
        {
            // Props for another scene, or those marked for caching, go into the inventory instead
            // of paying gold now.
            DataHandler<TimePropDataHandler>.Instance.addTimeProp(id, count, eventKey);
        }
        else
        {
            claimTimeProp(id, count);
            if (useTimeProp)
            {
                // useTimeProp also takes the props out of the inventory after paying.
                DataHandler<TimePropDataHandler>.Instance.useTimeProp(id, count, eventKey);
            }
        }
        addCacheData("timeProp");
    }
    #endregion

    #region Turntable

    public TurntableData turntableData
    {
        get
        {
            return DataHandler<TurntableDataHandler>.Instance.turntableData;
        }
    }

    public List<ObjectKeyCount> getTurntableRewards(out int id)
    {
        return turntableData.getRewards(currentMaxId, out id);
    }

    public void claimTurntableReward(List<ObjectKeyCount> keyCounts)
    {
        if (keyCounts != null && keyCounts.Count > 0)
        {
            // Null or empty reward lists still record the claim on the turntable.
            claimRewardList(keyCounts);
        }
        turntableData.claimRewards();
        addCacheData("turntable");
    }

    public void expendTurntableCount()
    {
        turntableData.expendCount();
        addCacheData("turntable");
    }

    public bool checkTurntableCountEnough()
    {
        return turntableData.checkCountEnough();
    }
    #endregion

    #region user
    public GameUserData userData
    {
        get
        {
            return DataHandler<UserDataHandler>.Instance.GameUserData;
        }
    }

    private void startUser()
    {
        changeLevelEvent += onChangeLevelEvent;
    }

    private void stopUser()
    {
        changeLevelEvent -= onChangeLevelEvent;
    }

    public double getNeedExp(int level)
    {
        // Looks up needExp in the level config by level number as a string, returning 0 when
        // either is missing.
        return DictionaryConvert.doubleValue((Dictionary<string, object>)DictionaryConvert.dictionaryValue(DataHandler<UserDataHandler>.Instance.GetUserLevelConfig(), ObjectConvert.toString(level), null), "needExp", 0d);
    }

    public void addExp(double addExp)
    {
        // Event scenes give no experience.
        if (currentEventData.isEvent)
        {
            return;
        }
        GameUserData data = userData;
        int oldLevel = data.userLevel;
        int level = oldLevel;
        double exp = data.exp;
        // UserAddExp works out the new level and exp. When it returns false, nothing is saved or
        // raised.
        if (!data.UserAddExp(addExp, ref level, ref exp))
        {
            return;
        }
        data.ReloadData(new Dictionary<string, object> { { "level", level }, { "exp", exp } });
        
        // A jump of several levels raises changeLevelEvent once, with the final level.
        if (oldLevel < level)
        {
            changeLevelEvent(level);
        }
        saveUser();
    }

    private void saveUser()
    {
        addCacheData("user");
        changeUserDataEvent();
    }

    private void onChangeLevelEvent(int level)
    {
        DataHandler<UnlockSystemDataHandler>.Instance.checkUnlockSystemByLevel(level);
        // Reaches the UI through the EducationNode singleton, not through mainNode.
        EducationUI.EducationNode.Instance.updateRightButtonUI();
        checkUnlockPlateStatus();
        addCacheData("unlockSystem");
    }

    public void onChangeLevelEventByUI()
    {
        // Level newspapers unlock only when the UI calls this, not directly on level-up.
        updateNewspaperByLevel();
    }
    #endregion
}
