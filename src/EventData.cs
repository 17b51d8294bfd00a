/*
 * Tracks the state of the main line or of a timed event, plus the reward parameters and
 * notification names used around it. EventData cycles an event between EventStatus.Open, where a
 * limit timer runs, and EventStatus.Ing, where a refresh timer runs. updateByNtpTime compares the
 * stored target times with NTP time and calls eventRefresh, eventUnlock and eventClearData to move
 * between the two. reloadData or reloadDataByConfig must run first, because both end in
 * updateValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using UnityEngine;


public struct ClaimRewardParameters
{
    public bool multiple;
    public int foodSource;
    public bool useTimeProp;
    public int foodExtraCount;
    public bool savePiggyBank;
    public bool cacheTimeProp;

    /// <summary>
    /// A default(ClaimRewardParameters) has foodSource 0, not 4; Default holds the same values as
    /// calling this constructor with no arguments.
    /// </summary>
    public ClaimRewardParameters(bool multiple = false, int foodSource = 4, bool useTimeProp = false, int foodExtraCount = 0, bool savePiggyBank = false, bool cacheTimeProp = false)
    {
        this.multiple = multiple;
        this.foodSource = foodSource;
        this.useTimeProp = useTimeProp;
        this.foodExtraCount = foodExtraCount;
        this.savePiggyBank = savePiggyBank;
        this.cacheTimeProp = cacheTimeProp;
    }

    public static ClaimRewardParameters Default = new ClaimRewardParameters(false, 4, false, 0, false, false);
}

public class EventNotification
{
    public const string UnlockOver = "UnlockOver";

    public const string RefreshOver = "RefreshOver";
}

public class EventData
{
	public int status = EventStatus.None;

    public int currentFoodId = 0;
    public int historyFoodId = 0;
    public int enterCount = 0;
    public bool enterLast = false;
    public int finishCount = 0;
    /// <summary>
    /// One reward list per config.RewardId entry and one cost list per config.Overtime.CostId
    /// entry; both are null for the main line.
    /// </summary>
    public List<ObjectKeyCount>[] rewardsList;
    public List<ObjectKeyCount>[] overtimeCostList;

    public EventUIData uiData;

    public int lastOfflineTime = 0;
    public int offlineDuration = 0;

    /// <summary>
    /// Absolute NTP times at which the limit and refresh periods end, where 0 means the timer is
    /// not running; the remain fields derive from them.
    /// </summary>
    public int limitTargetTime = 0;
    public int refreshTargetTime = 0;
    public int limitRemainTime = 0;
    public int refreshRemainTime = 0;
    public bool needClearData = false;

    /// <summary>
    /// overtimeCount spans all rounds and picks the overtime cost tier; singleOvertimeCount is
    /// reset to 0 at each new round.
    /// </summary>
    public int overtimeCount = 0;
    public int singleOvertimeCount = 0;

    public int index = 0;

    public bool finished = false;

    public int id { get;private set; }
    public EventConfig config { get; private set; }

	public bool isEvent { get; private set; }
	public int goldKey { get; private set; }
	public string goldObjectKey { get; private set; }
	public bool updateUnlockSystem { get; private set; }
	public string foodKey { get; private set; }
	public UnlockConditionConfig conditionConfig { get; private set; }

    public List<ObjectKeyCount> rewards
    {
        get
        {
            // finishCount is clamped to the last list, so with 3 reward lists a finishCount of 5
            // returns index 2.
            return rewardsList[Mathf.Clamp(finishCount, 0, rewardsList.Length - 1)];
        }
    }

    public List<ObjectKeyCount> refreshCosts { get; private set; }

    public List<ObjectKeyCount> overtimeCosts
    {
        get
        {
            // Uses the same clamping as rewards: the tier follows overtimeCount and stays on the
            // last cost list once overtimeCount passes it.
            return overtimeCostList[Mathf.Clamp(overtimeCount, 0, overtimeCostList.Length - 1)];
        }
    }

    public event OnEventRefreshOver onEventRefreshOverEvent;
    public event OnEvenUnlockOver onEventUnlockOverEvent;
    public event OnEventRefreshUpdate onEventRefreshUpdateEvent;
    public event OnEventUnlockUpdate onEventUnlockUpdateEvent;

    public bool isComingSoon
    {
        get
        {
            return this.id == 4;
        }
    }

    public double refreshCostGem
    {
        get
        {
            // Takes the first refresh cost times the remaining time rounded up to whole 3600
            // blocks; for example, 5400 remaining and count 10 give 20.
            return refreshCosts[0].Count * Mathf.CeilToInt(refreshRemainTime / 3600f);
        }
    }

    public double overtimeCostGem
    {
        get
        {
            return overtimeCosts[0].Count * Mathf.CeilToInt(config.Overtime.Time / 3600f);
        }
    }

	private Dictionary<string, object> cacheData;
	public EventData()
    {
	}


    public void reloadData(
		Dictionary<string, object> parameters,
		EventConfigRoot configRoot)
	{
		id = DictionaryConvert.intValue(parameters, "id");
		status = DictionaryConvert.intValue(parameters, "status");
		currentFoodId = DictionaryConvert.intValue(parameters, "currentFoodId");
		historyFoodId = Mathf.Max(DictionaryConvert.intValue(parameters, "historyFoodId"), currentFoodId);
		enterCount = DictionaryConvert.intValue(parameters, "enterCount");
		enterLast = DictionaryConvert.boolValue(parameters, "enterLast");
		finishCount = DictionaryConvert.intValue(parameters, "finishCount");

		lastOfflineTime = DictionaryConvert.intValue(parameters, "lastOfflineTime");
		offlineDuration = DictionaryConvert.intValue(parameters, "offlineDuration");

		limitTargetTime = DictionaryConvert.intValue(parameters, "limitTargetTime");
		refreshTargetTime = DictionaryConvert.intValue(parameters, "refreshTargetTime");
		needClearData = DictionaryConvert.boolValue(parameters, "needClearData");

		overtimeCount = DictionaryConvert.intValue (parameters, "overtimeCount");
		singleOvertimeCount = DictionaryConvert.intValue (parameters, "singleOvertimeCount");

		index = DictionaryConvert.intValue (parameters, "index");

		finished = DictionaryConvert.boolValue (parameters, "finished");
		// config must be set before updateValue reads its Key, rewards and costs; isEvent is true
		// for every Key other than "main".
		config = configRoot.Events[id];
		isEvent = (config.Key != "main");
		updateValue();
	}

	public void reloadDataByConfig(EventConfig config)
	{
		this.config = config;
        isEvent = (this.config.Key != "main");
		id = this.config.Id;
		status = isEvent ? EventStatus.Lock : EventStatus.Open;
		currentFoodId = 0;
		enterCount = 0;
		enterLast = false;
		finishCount = 0;

		limitTargetTime = 0;
		refreshTargetTime = 0;
        needClearData = false;

        overtimeCount = 0;
        singleOvertimeCount = 0;

        index = 0;

        finished = false;

		updateValue();
	}

	private void updateValue()
	{
		if (isEvent)
		{
			// Each event gets its own gold key, so id 3 gives 5, while the main line uses 1;
			// object and food keys take the config Key as prefix.
			goldKey = 2 + id;
			goldObjectKey = config.Key + "resourceGold";
			updateUnlockSystem = false;
			foodKey = config.Key + "food";
			conditionConfig = DataHandler<UnlockSystemDataHandler>.Instance.GetUnlockConditionConfig("event", id);
            rewardsList = new List<ObjectKeyCount>[config.RewardId.Count];
			for (int i = 0; i < config.RewardId.Count; i++)
            {
                rewardsList[i] = ConfigHandler<RewardDataHandler>.Instance.GetRewardList(config.RewardId[i]);
            }
			refreshCosts = ConfigHandler<CostDataHandler>.Instance.GetCostList(config.RefreshCostId);
            overtimeCostList = new List<ObjectKeyCount>[config.Overtime.CostId.Count];
            for (int i = 0; i < config.Overtime.CostId.Count; i++)
            {
                overtimeCostList[i] = ConfigHandler<CostDataHandler>.Instance.GetCostList(config.Overtime.CostId[i]);
            }
			// Seeds the remaining time with the full period for the current status;
			// updateByNtpTime later derives it from the target time.
			if (status == EventStatus.Open)
            {
                limitRemainTime = config.LimitTime;
            }
            else if (status == EventStatus.Ing)
            {
                refreshRemainTime = config.RefreshTime;
            }
            ResourceData resourceData = DataHandler<ResourceDataHandler>.Instance.GetCacheData(goldKey);
            if (resourceData.Count <= Mathf.Epsilon)
            {
				DataHandler<ResourceDataHandler>.Instance.resetResource(goldKey);
            }
		}
		else
		{
			goldKey = 1;
			goldObjectKey = "resourceGold";
			updateUnlockSystem = true;
			foodKey = "food";
			conditionConfig = null;
			rewardsList = null;
			refreshCosts = null;
            overtimeCostList = null;
		}
		cacheData = new Dictionary<string, object>();
	}

	/// <summary>
	/// 根据ntp时间
	/// </summary>
	/// <returns>是否停止其它update</returns>
    public bool updateByNtpTime(int ntpTime)
    {
		bool stop = false;
		if (status == EventStatus.Open)
        {
			// limitTargetTime stays 0 until eventUnlockStart starts the limit timer, and until
			// then only the update event fires.
			if (limitTargetTime > 0)
            {
                if (limitTargetTime <= ntpTime)
                {
                    int over = ntpTime - limitTargetTime;
                    // over is how far the current time is past the limit end. Inside the refresh
                    // period, refresh is backdated to that end, so limitTargetTime 1000, ntpTime
                    // 1300 and RefreshTime 600 give a target of 1600 and 300 remaining.
                    if (over < config.RefreshTime)
                    {//到刷新期
                        eventRefresh();

                        // Overwrites the target that eventRefresh set from NTPManger's current
                        // time, so the period counts from the limit end.
                        refreshTargetTime = ntpTime + config.RefreshTime - over;
                        refreshRemainTime = config.RefreshTime - over;
                        onEventUnlockUpdateEvent?.Invoke();
                        onEventUnlockOverEvent?.Invoke();
                    }
                    else
                    {
                        // The refresh period has also passed, so the event goes to Ing and
                        // straight back to Open as a new round, with progress cleared and the
                        // limit timer stopped.
                        eventRefresh();
                        eventUnlock();
                        eventClearData();
                    }
                    stop = true;
                }
                else
                {
                    limitRemainTime = limitTargetTime - ntpTime;
                    onEventUnlockUpdateEvent?.Invoke();
                }
            }
            else
            {
                onEventUnlockUpdateEvent?.Invoke();
            }
        }
        else if (status == EventStatus.Ing)
        {
            if (refreshTargetTime > 0)
            {
                if (refreshTargetTime <= ntpTime)
                {//开启刷新时间
                    // The refresh period is over: a new round opens with a fresh limit time, and
                    // the limit timer waits for eventUnlockStart.
                    eventUnlock();
                    onEventRefreshOverEvent?.Invoke();
                    stop = true;
                }
                else
                {
                    refreshRemainTime = refreshTargetTime - ntpTime;
                    onEventRefreshUpdateEvent?.Invoke();
                }
            }
			else
            {//没有刷新时间，直接开启，通常为下次打开时
                // An Ing state with no refresh target opens the next round at once, clears
                // progress and counts one more finish.
                eventUnlock();

                needClearData = true;
                eventClearData();

                finishCount++;
                stop = true;
            }
        }
        return stop;
    }

    public void eventUnlock(int limitTime = 0, int idx = -1)
    {
        status = EventStatus.Open;
		refreshRemainTime = 0;
		refreshTargetTime = 0;
        // A limitTime of 0 or less means the full config.LimitTime.
        limitRemainTime = limitTime <= 0 ? config.LimitTime : limitTime;
        // A negative idx starts a new round and resets the per-round flags; eventOvertime passes
        // the current index to reopen the same round.
        if (idx < 0)
        {
            index++;
            singleOvertimeCount = 0;
            finished = false;
        }
        else
        {
            index = idx;
        }
    }

    public void eventUnlockStart()
    {
        // A timer that is already running is left alone, so repeated calls don't push the end time
        // back.
        if (limitTargetTime > 0)
        {
            return;
        }
        // The target is NTP time plus the remaining limit time; for example, 3600 remaining at NTP
        // time 10000 gives 13600.
        limitTargetTime = NTPManger.Instance.time + limitRemainTime;
        registerLocalNotification();
    }

    public void eventRefresh(bool finish = false)
    {
		status = EventStatus.Ing;
        refreshTargetTime = NTPManger.Instance.time + config.RefreshTime;
        refreshRemainTime = config.RefreshTime;
        limitRemainTime = 0;
        limitTargetTime = 0;
        // finish marks a completed round: finished blocks checkOvertime, finishCount advances the
        // rewards tier, and the pending local notification is cancelled.
        if (finish)
        {
            finished = true;
            finishCount++;
            removeRegisterLocalNotification();
        }
        needClearData = true;
    }

    public void eventOvertime()
    {
        // Incremented first, so overtimeCosts moves to the next cost tier for any later overtime.
        overtimeCount++;
        eventUnlock(config.Overtime.Time, index);
        needClearData = false;
    }

    public void eventClearData()
    {
        currentFoodId = 0;
        offlineDuration = 0;
        lastOfflineTime = 0;
    }

    public bool checkOvertime()
    {
        // Overtime is allowed while the total stays under config.Overtime.Count, none has been
        // used this round and the round is unfinished.
        return overtimeCount < config.Overtime.Count && singleOvertimeCount == 0 && !finished;
    }

    public void registerLocalNotification()
    {
        // uiData must already be set, which the EventUIData constructor does; scheduling uses
        // config.LimitTime minus the lead time.
        int time = config.LocalNotificationTime;
        SingletonData<NotificationManager>.Instance.ScheduleEvent(id, uiData.name, config.LimitTime - time, time);
    }

    public void removeRegisterLocalNotification()
    {
        SingletonData<NotificationManager>.Instance.CancelEvent(id);
    }

    /// <summary>
    /// Writes into the shared cacheData and returns that same instance each call; the remain times
    /// are not saved because they derive from the target times.
    /// </summary>
    public Dictionary<string, object> toDictionary()
    {
		cacheData["status"] = status;
		cacheData["id"] = id;
		cacheData["currentFoodId"] = currentFoodId;
        cacheData["historyFoodId"] = historyFoodId;
		cacheData["enterCount"] = enterCount;
		cacheData["enterLast"] = enterLast;
		cacheData["finishCount"] = finishCount;

        cacheData["lastOfflineTime"] = lastOfflineTime;
        cacheData["offlineDuration"] = offlineDuration;

		cacheData["limitTargetTime"] = limitTargetTime;
		cacheData["refreshTargetTime"] = refreshTargetTime;
		cacheData ["needClearData"] = needClearData;

		cacheData ["overtimeCount"] = overtimeCount;
		cacheData ["singleOvertimeCount"] = singleOvertimeCount;

		cacheData ["index"] = index;
		cacheData ["finished"] = finished;
		return cacheData;
	}
}

public class EventUIData
{
    private EducationData mainData;
    public EventData eventData;

	private int id; //0=main

	public string idString;
	public string name;

	public ObjectConfig objectConfig;

	public string ShowURL; // 显示icon对应gim文件名
	public string shadowUrl;


	public const string EventTypeNameMain = "main";
	public const string EventTypeNameParis = "paris";


	/// <summary>
	/// Builds display values from the event's object config and links itself back as
	/// eventData.uiData, which registerLocalNotification reads.
	/// </summary>
	public EventUIData(EventData eventData, EducationData mainData)
	{
		this.mainData = mainData;
		this.eventData = eventData;
        id = eventData.id;
		idString = id.ToString();
		objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(this.eventData.config.Key);
	    name = Common.LocalizedStringForKey(objectConfig.Title);
        ShowURL = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("EventIcon{0}.png", id));
		this.eventData.uiData = this;

        shadowUrl = UIPackage.NormalizeURL(string.Format("ui://CommonUI/City{0}ShadowIcon", id));
    }

	public string unlockProgressString
	{
		get{
			// Compares mainData.currentMaxId with the unlock condition's FoodId; conditionConfig
			// is null for the main line.
			return string.Format ("({0}/{1})", this.mainData.currentMaxId, eventData.conditionConfig.FoodId);
		}
	}

    public string completeProgressString
    {
        get
        {
            // Outside EventStatus.Open, progress shows as 0, for example "(0/20)" when MaxFoodId
            // is 20.
            if (eventData.status != EventStatus.Open)
            {
                return string.Format("({0}/{1})", 0, eventData.config.MaxFoodId);
            }
            return string.Format("({0}/{1})", eventData.currentFoodId, eventData.config.MaxFoodId);
        }
    }

    public string simpleCompleteProgressString
    {
        get
        {
            return string.Format("{0}/{1}", eventData.status != EventStatus.Open ? 0 : eventData.currentFoodId, eventData.config.MaxFoodId);
        }
    }

	public int targetFoodId
	{
		get{
			return eventData.conditionConfig.FoodId;
		}
	}

	public void updateValue()
	{

	}
}
