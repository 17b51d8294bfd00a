/*
 * Loads the guide (tutorial) configuration from protobuf bytes and keeps one progress record per
 * guide in the user data, keyed by the guide id as a string. When user data loads, a record is
 * first created or repaired for every guide that is not discarded, and only then is GuideDataList
 * rebuilt, so OnLoadConfig must run before OnLoadUserData. GuideDataList holds the guides that are
 * not yet complete, sorted by their configured Order. The caller sets IsGuiding and
 * CurrentGuideData; triggers and StopGuideData then add to that guide's trigger and complete
 * counts and persist them.
 */
using System;
using System.Collections.Generic;

sealed internal class GuideDataHandler : DataHandler<GuideDataHandler>
{
    public const string USERNAMEKEY                             = "<USERNAME>";
    /// <summary>
    /// Starts with a single entry that maps USERNAMEKEY to an empty string; nothing in this handler
    /// reads or changes it.
    /// </summary>
    public Dictionary<string, object> IconDictionary
                                                                = new Dictionary<string, object>()
        { { USERNAMEKEY, string.Empty } };

    /// <summary>
    /// Holds only the guides that were incomplete when the list was built, so lookups and
    /// completion checks below never see guides that were already finished or discarded.
    /// </summary>
    public ExtendList<GuideData>         GuideDataList          { get; private set; }
    /// <summary>
    /// IsGuiding and CurrentGuideData are both reset by StopGuideData and CleanCacheData; IsGuiding
    /// also gates UpdateGuideStepStatus and PostNotification.
    /// </summary>
    public bool                          IsGuiding              = false;
    public GuideData                     CurrentGuideData       = null;
    
    private GuideConfigRoot              _guideConfigRoot       = null;

    /// <summary>
    /// The &amp;&amp; short-circuits, so CurrentGuideData is only read while IsGuiding is true;
    /// these properties assume a current guide is set whenever IsGuiding is true.
    /// </summary>
    public bool IsGuide1 { get { return IsGuiding && CurrentGuideData.GuideConfig.Id == 1; } }
    public bool IsGuide3 { get { return IsGuiding && CurrentGuideData.GuideConfig.Id == 3; } }
    public bool IsGuide8 { get { return IsGuiding && CurrentGuideData.GuideConfig.Id == 8; } }
    public bool IsGuide10 { get { return IsGuiding && CurrentGuideData.GuideConfig.Id == 10; } }

    protected override void OnInit()
    {
        _configRelativeURL = "guide.bytes";
        _tableName = "guide";

        GuideDataList    = new ExtendList<GuideData>();
        CurrentGuideData = null;
        // Set to match OnLoadConfig, which parses the table as protobuf bytes instead of reading
        // _config.
        isProtobuf       = true;
    }

    public override void CleanCacheData()
    {
        CurrentGuideData = null;
        IsGuiding        = false;

        // Each pending guide is stopped before the list is emptied, so no guide keeps running
        // after the cache reset.
        foreach (var guideData in GuideDataList.ToArray)
        {
            guideData.Stop();
        }
        GuideDataList.Clear();
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        // GetGuideConfig and both user-data passes read _guideConfigRoot, so this parse must come
        // before OnLoadUserData.
        _guideConfigRoot = GuideConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }
    protected override void OnLoadUserData()
    {
        // Records are repaired first so that InitConfig's GetGuideData finds a dictionary for
        // every guide that is not discarded.
        CheckReloadLocalAndServerData();
        InitGuideDataList();
    }
    public GuideConfig GetGuideConfig(int guideId)
    {
        // Passes null as the fallback, so an id that is not in the config gives null.
        return _guideConfigRoot.Config.objectValue(guideId, null);
    }

    //检查服务器和本地数据
    void CheckReloadLocalAndServerData()
    {
        // Collects every creation or change so that SaveUserData runs at most once per load.
        var dirty = false;
        var config = _guideConfigRoot.Config;
        foreach (var pair in config)
        {
            var configItem = pair.Value;
            // A discarded guide gets no user record here and no GuideData in InitConfig.
            if (configItem.Discard)
                continue;

            var id = configItem.Id;
            var data = _userData.dictionaryValue(id.ToString(), null);
            var newData = false;
            if (data == null)
            {
                // Default progress for a guide seen for the first time; for example, id 5 gets a
                // zeroed record that is stored under "5".
                data = new Dictionary<string, object>
                {
                        {"id", id},
                        {"triggerCount", 0},
                        {"completeCount", 0},
                        {"stepId", 0},
                        {"complete", false},
                };
                newData = true;
            }
            //检查关联引导触发关系
            if (!data.boolValue("complete", false))
            {
                // A guide that is still open is marked complete as soon as any guide in its
                // RelevanceIds is already complete.
                if (CheckRelevanceCanComplete(configItem))
                {
                    data["complete"] = true;
                    dirty = true;
                }
                if (CheckNotSaveCanComplete(configItem))
                {
                    data["complete"] = true;
                    dirty = true;
                }
            }
            // The new record is added after the completion checks, so it can be stored as already
            // complete.
            if (newData)
            {
                _userData.Add(id.ToString(), data);
                dirty = true;
            }
        }
        if (dirty)
        {
            SaveUserData();
        }
    }
    void InitGuideDataList()
    {
        // Reloading user data stops and discards the previous instances before new ones are built.
        if (GuideDataList.Count > 0)
        {
            foreach (var guideData in GuideDataList.ToArray)
            {
                guideData.Stop();
            }
            GuideDataList.Clear();
        }

        InitConfig();
    }

    //新手引导
    void InitConfig()
    {
        var config = _guideConfigRoot.Config;
        foreach (var pair in config)
        {
            var configItem = pair.Value;
            if (configItem.Discard)
                continue;

            var id = configItem.Id;
            var data = GetGuideData(id);
            var guideData = new GuideData();
            // The saved record is loaded first, then the config and Init, and only then is
            // Complete read to decide whether the guide joins the list.
            guideData.ReloadData(data);
            guideData.UpdateGuideConfig(configItem);
            guideData.Init();

            if (!guideData.Complete)
            {
                GuideDataList.Add(guideData);
            }
        }

        // Ascending Order; for example, guides with Order 3, 1, 2 end up as 1, 2, 3.
        GuideDataList.Sort((x, y) => { return x.GuideConfig.Order.CompareTo(y.GuideConfig.Order); });

        // Conditions are created after sorting, so they are created in Order sequence.
        foreach (var guideData in GuideDataList.ToArray)
        {
            guideData.CreateCondition();
        }
    }

    //检查关联引导是否可以完成
    bool CheckRelevanceCanComplete(GuideConfig config)
    {
        if (config.RelevanceIds != null)
        {
            foreach (var relevanceId in config.RelevanceIds)
            {
                var relevanceData = _userData.dictionaryValue(relevanceId.ToString(), null);
                // Ids with no saved record are skipped; the first completed one is enough to
                // return true.
                if (relevanceData != null && relevanceData.boolValue("complete", false))
                {
                    return true;
                }
            }
        }
        return false;
    }
    //检查未保存引导是否可以完成
    bool CheckNotSaveCanComplete(GuideConfig config)
    {
        if (config == null)
            return false;

        if (config.NotSave)
        {
        }

        return false;
    }
    //检查未保存引导是否可以保存
    public void CheckNotSaveCanSave(GuideConfig config)
    {
        if (config == null)
            return;

        if (config.NotSave)
        {
            var id = config.Id;
            var complete = GetGuideComplete(id);
            if (complete)
                return;
        }
    }
    //测试用的
    public void TestCompleteAllGuide()
    {
        // Adds a full CompleteLimit and Trigger.Limit to every listed guide, so each becomes
        // complete; for example, CompleteCount 0 with limit 1 becomes 1, and 1 >= 1. Each record
        // is written with false, and a single SaveUserData follows the loop.
        foreach (var guideData in GuideDataList.ToArray)
        {
            var data = _userData.dictionaryValue(guideData.GuideConfig.Id.ToString(), null);
            guideData.CompleteCount += guideData.GuideConfig.CompleteLimit;
            guideData.TriggerCount += guideData.GuideConfig.Trigger.Limit;
            guideData.Complete = guideData.CompleteCount >= guideData.GuideConfig.CompleteLimit;

            data["triggerCount"] = guideData.TriggerCount;
            data["completeCount"] = guideData.CompleteCount;
            data["complete"] = guideData.Complete;

            SetUserData(guideData.GuideConfig.Id.ToString(), data, false);
            guideData.ReloadData(data);
            guideData.Stop();
        }

        SaveUserData();
    }

    /// <summary>
    /// Returns true for an empty list, which is the case when every guide was already complete at
    /// load time.
    /// </summary>
    public bool CheckAllGuideComplete()
    {
        var complete = true;
        foreach (var guideData in GuideDataList.ToArray)
        {
            if (!guideData.Complete)
            {
                complete = false;
                break;
            }
        }
        return complete;
    }

    public Dictionary<string, object> GetGuideData(int guideId)
    {
        var data = _userData.dictionaryValue(guideId.ToString(), null);
        return data;
    }

    /// <summary>
    /// Linear search of the pending list only; completed or discarded guides return null.
    /// </summary>
    public GuideData GetGuideInstanceData(int guideId)
    {
        foreach (var guideData in GuideDataList.ToArray)
        {
            if (guideData.GuideConfig.Id == guideId)
            {
                return guideData;
            }
        }
        return null;
    }

    /// <summary>
    /// A guide with no saved record counts as not complete.
    /// </summary>
    public bool GetGuideComplete(int guideId)
    {
        var guideData = GetGuideData(guideId);
        if(guideData == null)
            return false;

        return guideData.boolValue("complete", false);
    }

    public bool HadAreaIntensifyGuide()
    {
        return false;
    }

    #region 引导存储(不经过网络处理)

    /// <summary>
    /// 获取触发器数据
    /// </summary>
    public void CheckGuideTrigger(GuideData guideData)
    {
        var triggered = guideData.CheckGuideTriggere();
        // 存储到业务层数据段落
        if (triggered && CurrentGuideData.GuideConfig.TriggerToSaveData)
        {
            SaveGuideToDataBase();
        }
    }

    /// <summary>
    /// 结束引导
    /// </summary>
    public void StopGuideData()
    {
        // Without an active guide there is nothing to hide, save or reset.
        if (CurrentGuideData == null)
            return;

        Global.Instance.HiddenGuideLayerNode();

        // Guides with TriggerToSaveData were already counted in CheckGuideTrigger; the other
        // guides save here, either always or, with CheckLastStepToSaveData, only when they stop on
        // their last step.
        if (!CurrentGuideData.GuideConfig.TriggerToSaveData)
        {
            if (!CurrentGuideData.GuideConfig.CheckLastStepToSaveData)
            {
                SaveGuideToDataBase();
            }
            else
            {
                // 完成了大步骤才能存档
                if (CurrentGuideData.IsLastStep)
                {
                    SaveGuideToDataBase();
                }
            }
        }
        // The record is read again so the in-memory GuideData reflects the counts that
        // SaveGuideToDataBase just wrote.
        var data = GetGuideData(CurrentGuideData.GuideConfig.Id);

        //刷新存储在内存里的userdata
        CurrentGuideData.ReloadData(data);

        // An incomplete guide is not stopped and stays in GuideDataList, so it can trigger again.
        if (CurrentGuideData.Complete)
        {
            CurrentGuideData.Stop();
        }

        CheckNotSaveCanSave(CurrentGuideData.GuideConfig);
        // Cleared last because every earlier step reads CurrentGuideData.
        CurrentGuideData = null;
        IsGuiding = false;
    }

    /// <summary>
    /// Unlike StopGuideData, this also hands control back to the user and queues and fires the
    /// GuideUnlockSystem popup animation.
    /// </summary>
    public void EndGuideData()
    {
        StopGuideData();
        Global.Instance.controlType = GlobalControlType.User;
        SingletonData<PopupManager>.Instance.AddAnimation(AnimationOption.GuideUnlockSystem);
        SingletonData<PopupManager>.Instance.TriggerAniOption();
    }

    public void SaveCompleteGuideDataWithGuideId(int guideId)
    {
        var guideData = GetGuideInstanceData(guideId);
        if (guideData == null)
            return;

        bool complete = GetGuideComplete(guideId);
        if (complete)
            return;
    }

    /// <summary>
    /// 每完成一个步骤存储一次
    /// </summary>
    public void StepCompleteGuideData(GuideData guideData, int stepId)
    {
        StepCompleteGuideDataById(guideData.GuideConfig.Id, stepId);
    }

    /// <summary>
    /// 每完成一个步骤存储一次
    /// </summary>
    public void StepCompleteGuideDataById(int guideId, int stepId)
    {
        // Id 0 and guides without a saved record are ignored.
        if(guideId == 0)
        {
            return;
        }
        var data = GetGuideData(guideId);
        if (data == null) return;

        data["stepId"] = stepId;
        // isUpload is not part of the default record, so the first step save adds the key.
        data["isUpload"] = false;

        // Passes true, where TestCompleteAllGuide passes false and then calls SaveUserData itself.
        SetUserData(guideId.ToString(), data, true);
    }

    /// <summary>
    /// 存储本次引导数据
    /// </summary>
    void SaveGuideToDataBase()
    {
        // NotSave guides never write counts. Each save raises both counts by one, and Complete
        // becomes true once CompleteCount reaches CompleteLimit; with a limit of 2, the first save
        // gives 1 (not complete) and the second gives 2 (complete).
        if (!CurrentGuideData.GuideConfig.NotSave)
        {
            var data = _userData.dictionaryValue(CurrentGuideData.GuideConfig.Id.ToString(), null);

            CurrentGuideData.CompleteCount++;
            CurrentGuideData.TriggerCount++;
            CurrentGuideData.Complete = CurrentGuideData.CompleteCount >= CurrentGuideData.GuideConfig.CompleteLimit;

            data["triggerCount"]  = CurrentGuideData.TriggerCount;
            data["completeCount"] = CurrentGuideData.CompleteCount;
            data["complete"]      = CurrentGuideData.Complete;

            SetUserData(CurrentGuideData.GuideConfig.Id.ToString(), data, true);
        }
    }

    public void UpdateGuideStepStatus()
    {
        if (!IsGuiding)
            return;

        // Status only advances while guiding and with a current guide set.
        if (CurrentGuideData != null)
        {
            CurrentGuideData.UpdateStatus();
        }
    }

    /// <summary>
    /// Guide notifications are dropped unless a guide is running, so callers can post them
    /// unconditionally.
    /// </summary>
    public static void PostNotification(string notificationName, object source = null, object userInfo = null)
    {
        if (Instance.IsGuiding)
        {
            GameLib.NotificationCenter.NotificationCenter.Default.Post(notificationName, source, userInfo, false);
        }
    }
    #endregion
}
