/*
 * Holds the saved progress and the runtime objects for one guide and drives its lifecycle. The
 * calls run in this order: ReloadData merges saved counters, UpdateGuideConfig supplies the
 * definition, Init prepares empty containers, and CreateCondition builds trigger objects from the
 * config's condition names. CheckGuideTriggere starts the guide once every trigger reports true.
 * Starting registers popup notifications, rebuilds the step objects from config and activates the
 * first step; NextStep then moves forward, and UpdateStatus forwards updates to the active step.
 * GuideObjectFactory creates triggers and steps from type names stored in config.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using GameLib.NotificationCenter;
using FairyGUI;

public class GuideData {

    public GuideConfig GuideConfig { get; private set; }

    public int CompleteCount;

    public int TriggerCount;

    public bool Complete;

    /// <summary>
    /// Read from saved data only; the position that NextStep and GetGuideCurrentStep use is
    /// StepIndex, which Start resets to 0.
    /// </summary>
    public int StepId;

    public int StepIndex;

    public Dictionary<string, object> Data { get; private set; }

    public ExtendList<GuideTrigger> ConditionList { get; private set; }

    public ExtendList<GuideStep> StepList { get; private set; }

    public Dictionary<string, object> ExtraData { get; private set; }

    public GuideStep GuideCurrentStep { get; private set; }
    
    /// <summary>
    /// 是不是最后一步
    /// </summary>
    /// <value><c>true</c> if is last step; otherwise, <c>false</c>.</value>
    public bool IsLastStep {
        get { 
            return StepIndex == StepList.Count - 1;
        }
    }

    /// <summary>
    /// 读取配置文件， 初始化起始步骤和完成计数
    /// </summary>
    /// <param name="data">Data.</param>
    public void ReloadData(Dictionary<string, object> data) {
        // An empty dictionary is ignored, so all counters keep their previous values.
        if (data.isEmpty()) {
            return;
        }
        //## 第一次
        if (Data == null) {
            // The first dictionary is kept by reference; later calls add entries into it instead
            // of replacing it, so keys absent from a later update keep their earlier values.
            Data = data;
        } else {
            Data.addEntriesFromDictionary(data);
        }

        // The counters are re-read from the merged Data, not from the argument alone.
        CompleteCount = DictionaryConvert.intValue(Data, "completeCount");
        TriggerCount = DictionaryConvert.intValue(Data, "triggerCount");
        Complete = DictionaryConvert.boolValue(Data, "complete");
        StepId = DictionaryConvert.intValue(Data, "stepId");
    }

    public void UpdateGuideConfig(GuideConfig config) {
        this.GuideConfig = config;
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    public void Init() {
        // Keeps the existing list instances and only empties them. This must run before
        // CreateCondition, InitStep or Start, which use the lists without null checks.
        ClearExtraData();
        if (ConditionList == null) {
            ConditionList = new ExtendList<GuideTrigger>();
        } else {
            this.ConditionList.Clear();
        }

        if (StepList == null) {
            StepList = new ExtendList<GuideStep>();
        } else {
            this.StepList.Clear();
        }
    }

    public void ClearExtraData() {
        if (ExtraData == null) {
            ExtraData = new Dictionary<string, object>();
        } else {
            ExtraData.Clear();
        }
    }

    public void ClearTriggerAndStep() {
        // Each trigger and step drops its guide data before the lists are emptied, unlike Init,
        // which only clears the lists.
        foreach (GuideTrigger item in this.ConditionList.ToArray) {
            item.ClearGuideData();
        }
        foreach (GuideStep item in this.StepList.ToArray) {
            item.ClearGuideData();
        }
        this.ConditionList.Clear();
        this.StepList.Clear();
    }

    public void ResetTriggerAndStep() {
        ResetTrigger();
        ResetStep();
    }

    public void CreateCondition() {
        this.ConditionList.Clear();
        // Rebuilds the triggers in config order; GuideConfig must already be set through
        // UpdateGuideConfig.
        foreach (string triggerName in this.GuideConfig.Trigger.Condition.List) {
            GuideTrigger triggerObject = GuideObjectFactory.NewGuideTrigger(triggerName, this);
            ConditionList.Add(triggerObject);
        }
    }

    /// <summary>
    /// An all-of check: it stops at the first trigger returning false and then resets every
    /// trigger. Each trigger's user data is cleared whichever way it ends, and an empty trigger
    /// list yields true.
    /// </summary>
    public bool GuideTriggered() {
        bool resultBool = true;
        foreach (GuideTrigger triggerObject in ConditionList.ToArray) {
            bool isTrigger = triggerObject.GuideTriggered();
            if (!isTrigger) {
                resultBool = false;
                break;
            }
        }


        if (resultBool == false) {
            ResetTrigger();
        }

        //## 清除用户设置数据
        this.ClearUserData();

        return resultBool;
    }

    public bool CheckGuideTriggere() {
        bool result = GuideTriggered();

        // Makes this guide the current one in the guide handler and switches global control to
        // guide mode before Start. Start must come before StepCompleteGuideData because it sets
        // GuideCurrentStep, whose config Id is read there.
        if (result == true) {
            Global.Instance.CreateGuideLayerNode();
			DataHandler<GuideDataHandler>.Instance.CurrentGuideData = this;
			DataHandler<GuideDataHandler>.Instance.IsGuiding = true;
            Global.Instance.controlType = GlobalControlType.Guide;

            Start();
            DataHandler<GuideDataHandler>.Instance.StepCompleteGuideData(this, GuideCurrentStep.Config.Id);
        }

        return result;
    }

    public void ResetTrigger() {
        foreach (GuideTrigger triggerObject in ConditionList.ToArray) {
            triggerObject.ResetTrigger();
        }
    }

    public void ClearUserData() {
        foreach (GuideTrigger triggerObject in ConditionList.ToArray) {
            triggerObject.ClearUserData();
        }   
    }

    public void ResetStep() {
        foreach (GuideStep step in StepList.ToArray) {
            step.ResetStatus();
        }
    }

    public void ClearStep() {
        foreach (GuideStep step in StepList.ToArray) {
            step.Stop();
        }
        StepList.Clear();
        GuideCurrentStep = null;
    }

    public void InitStep() {
        foreach (GuideStepConfig stepData in this.GuideConfig.Step) {
            GuideStep stepObject = GuideObjectFactory.NewGuideStep(stepData, this);
            StepList.Add(stepObject);
        }
    }

    public void GetGuideCurrentStep() {
        // Stops the previous step before starting the one at StepIndex, so the old and new steps
        // never run together through this path.
        if (this.GuideCurrentStep != null) {
            this.GuideCurrentStep.Stop();
        }

        GuideCurrentStep = StepList[StepIndex];
        GuideCurrentStep.Start();

        Debug.Log("guide.GetGuideCurrentStep." + GuideCurrentStep.Config.InstanceName);
    }

    public void NextStep() {
        // On the last step the index stays put and the same step is stopped and started again;
        // with 3 steps at index 2, step 2 restarts.
        int tempStepIndex = StepIndex + 1;
        if (tempStepIndex < StepList.Count) {
            StepIndex = tempStepIndex;
        }
        GetGuideCurrentStep();
    }

    public GuideStepConfig GetStepConfig(int stepId) {
        // A linear search over the configured steps by Id, returning null when no step has that
        // Id.
        foreach (GuideStepConfig config in this.GuideConfig.Step) {
            if (config.Id == stepId) {
                return config;
            }
        }
        return null;
    }

    public void EndGuide() {
        DataHandler<GuideDataHandler>.Instance.EndGuideData();
    }

    public void Start() {
        // Both handlers are registered with this object as owner, which lets Stop remove them by
        // owner. The old steps are then stopped and discarded, fresh ones are built from config,
        // and index 0 is activated.
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, (msg) => {
            string resourceName = ObjectConvert.toString(msg.UserInfo);
            this.HandlerPopupWindowOnShowStepComplete(resourceName);
        });

        NotificationCenter.Default.Register("PopupWindowWillHideNotification", this, (msg) => {
            string resourceName = ObjectConvert.toString(msg.UserInfo);
            this.HandlerPopupWindowOnHideStepComplete(resourceName);
        });

        ClearStep();
        InitStep();

        StepIndex = 0;
        GetGuideCurrentStep();
    }

    public void Stop() {
        NotificationCenter.Default.RemoveRegister("PopupWindowOnShowNotification", this);
        NotificationCenter.Default.RemoveRegister("PopupWindowWillHideNotification", this);
        // Removing the notifications first means no popup handler can run while the triggers and
        // steps are being cleared.
        ClearTriggerAndStep();
    }

    /// <summary>
    /// Returns true only when a guide is running and the current guide has the same config Id as
    /// this one. It also needs an active step that does not set NotCheckPopup.
    /// </summary>
    private bool CommonHandlerGuideStatus() {
        if ( !DataHandler<GuideDataHandler>.Instance.IsGuiding ) {
			return false;
		}
        if (this.GuideConfig == null) {
            return false;
        }

        GuideData guideData = DataHandler<GuideDataHandler>.Instance.CurrentGuideData;
		if ( guideData == null ) {
			return false;
		}

        if ( guideData.GuideConfig.Id != this.GuideConfig.Id ) {
			return false;
		}

        if (guideData.GuideCurrentStep == null) {
            return false;
        }

        GuideStep step = guideData.GuideCurrentStep;
        if (step.Config.NotCheckPopup) {
            return false;
        }

        return true;
    }

    void HandlerPopupWindowOnShowStepComplete(string resourceName) {
    }

    void HandlerPopupWindowOnHideStepComplete(string resourceName) {
    }

    public void UpdateStatus() {
        // Does nothing until Start has set an active step, and again after ClearStep.
        if (this.GuideCurrentStep == null) {
            return;
        }

        this.GuideCurrentStep.UpdateStatus();
    }

}

public class GuideObjectFactory {
    public static GuideStep NewGuideStep(GuideStepConfig stepConfig, GuideData guideData) {
        // The step class is found by its config InstanceName through Type.GetType, so the name
        // must be one Type.GetType can resolve; an unresolved name is logged with the guide and
        // step ids.
        Type type = System.Type.GetType(stepConfig.InstanceName);
        if (type == null) {
            string logString = string.Format("没找到步骤实例：guideId:{0}, guideName:{1}, stepId:{2}, step instanceName:{3}",
                guideData.GuideConfig.Id, guideData.GuideConfig.GuideName,
                stepConfig.Id, stepConfig.InstanceName);
            Debug.LogError(logString);
        }
        GuideStep step = Activator.CreateInstance(type) as GuideStep;
        // Each step gets both its own step config and the whole guide config.
        step.Init(stepConfig, guideData.GuideConfig);
        return step;
    }

    public static GuideTrigger NewGuideTrigger(string triggerName, GuideData guideData) {
        // Triggers are resolved the same way as steps, using the condition name from config as the
        // type name.
        Type type = System.Type.GetType(triggerName);
        if (type == null) {
            string logString = string.Format("没找到触发实例：guideId:{0}, guideName:{1}, triggerName:{2}",
                guideData.GuideConfig.Id, guideData.GuideConfig.GuideName, triggerName);
            Debug.LogError(logString);
        }
        GuideTrigger trigger = Activator.CreateInstance(type) as GuideTrigger;
        trigger.Init(guideData.GuideConfig);
        return trigger;
    }
}
