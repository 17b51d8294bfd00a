/*
 * Base for one guide step: holds the step config, guide config and the guide's saved data, and
 * moves through the statuses None, Start, Prepare, Process and Complete. Start registers
 * completion listeners; each UpdateStatus call then advances one stage. HandlerStepComplete
 * completes only the step currently being guided, and StepEnd stops the step and ends the whole
 * guide.
 */
using UnityEngine;
using FairyGUI;
using GameLib.NotificationCenter;

public class GuideStep
{
    public const string GuideStepResourceNameAnything = "anything";

    public GuideConfig GuideConfig;
    public GuideStepConfig Config;
    public GuideData GuideData;

    /// <summary>
    /// Init, Stop and ResetStatus set it to None; Start, StepPrepare, StepProcess and StepComplete
    /// move it forward.
    /// </summary>
    public GuideStepStatus Status = GuideStepStatus.None;

    /// <summary>
    /// Set by Stop and cleared by Start; while set, CheckListHadScrollPane returns false.
    /// </summary>
    protected bool _isDestroyed = false;

    /// <summary>
    /// True when the config names a completion notification, that is, the name is neither null nor
    /// empty.
    /// </summary>
    public bool HadStepCompleteNotification
    {
        get
        {
            var notification = this.Config.StepCompleteNotification;

            return notification != null && notification != string.Empty;
        }
    }

    public void Init(GuideStepConfig stepConfig, GuideConfig guideConfig)
    {
        Config = stepConfig;
        GuideConfig = guideConfig;

        GuideData = DataHandler<GuideDataHandler>.Instance.GetGuideInstanceData(guideConfig.Id);

        ResetStatus();
    }

    public virtual void Start()
    {
        if (Config.StepCompleteNotification != null)
        {
            NotificationCenter.Default.Register(Config.StepCompleteNotification, this, (NotificationMessage msg) =>
            {
                HandlerStepComplete();
            });
        }

        // Completion by window show fires only when the shown popup's UserInfo, as a string,
        // equals Config.ResourceName; the hide handler below matches the same way.
        if (Config.StepCompleteByShowWindow && Config.ResourceName != null)
        {
            NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, (NotificationMessage msg) =>
            {
                if (ObjectConvert.toString(msg.UserInfo, null) == Config.ResourceName)
                {
                    HandlerStepComplete();
                }
            });
        }

        if (Config.StepCompleteByHideWindow && Config.ResourceName != null)
        {
            NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, (NotificationMessage msg) =>
            {
                if (ObjectConvert.toString(msg.UserInfo, null) == Config.ResourceName)
                {
                    HandlerStepComplete();
                }
            });
        }

        _isDestroyed = false;

        Status = GuideStepStatus.Start;
    }

    /// <summary>
    /// Unregisters this step from the notification center and returns the status to None.
    /// </summary>
    public void Stop()
    {
        _isDestroyed = true;
        NotificationCenter.Default.RemoveRegister(this);

        Status = GuideStepStatus.None;
    }

    public virtual void ResetStatus()
    {
        Status = GuideStepStatus.None;
    }

    /// <summary>
    /// Completion events do nothing unless this exact step of this exact guide is the one now being
    /// guided.
    /// </summary>
    public virtual void HandlerStepComplete()
    {
        bool isCurrentGuideStep = IsGuidingStep();
        if (isCurrentGuideStep)
        {
            StepComplete();
        }
    }

    public virtual void StepPrepare()
    {
        Status = GuideStepStatus.Prepare;
        Global.Instance.GuideLayer.ResetGuideLayer(Config.HadBackground, false);
    }

    public virtual void StepProcess()
    {
        Status = GuideStepStatus.Process;
    }

    /// <summary>
    /// Returns early if already Complete or without guide data. Otherwise it saves progress for
    /// this guide and step id and resets the guide layer with no background. It ends the guide only
    /// when NeedGuideEnd is set; otherwise the next UpdateStatus sees Complete and calls StepIn.
    /// </summary>
    public virtual void StepComplete()
    {
        if (Status == GuideStepStatus.Complete)
        {
            return;
        }

        if (GuideData == null)
        {
            return;
        }

        Status = GuideStepStatus.Complete;

        DataHandler<GuideDataHandler>.Instance.StepCompleteGuideDataById(this.GuideConfig.Id, Config.Id);

        Global.Instance.GuideLayer.ResetGuideLayer(false, false);
		
		if(Config.NeedGuideEnd)
			StepEnd ();
    }

    public virtual void StepEnd()
    {
        Stop();
        if (GuideData != null)
        {
            GuideData.EndGuide();
        }
    }

    public virtual void StepIn()
    {
        if (GuideData != null)
        {
            GuideData.NextStep();
        }
    }

    /// <summary>
    /// Advances at most one stage per call: from Start, two calls reach Process. In Process every
    /// call runs ProcessUpdateStatus, and None does nothing.
    /// </summary>
    public virtual void UpdateStatus()
    {
        if (Status == GuideStepStatus.Start)
        {
            StepPrepare();
        }
        else if (Status == GuideStepStatus.Prepare)
        {
            StepProcess();
        }
        else if (Status == GuideStepStatus.Process)
        {
            ProcessUpdateStatus();
        }
        else if (Status == GuideStepStatus.Complete)
        {
            StepIn();
        }
    }

    /// <summary>
    /// Per-update hook while in Process; empty here, for subclasses that poll.
    /// </summary>
    protected virtual void ProcessUpdateStatus()
    {
    }

    /// <summary>
    /// True only when a guide is running, it has a current step, and both the step id and guide id
    /// match this step; a step whose GuideConfig is null is never current.
    /// </summary>
    public virtual bool IsGuidingStep()
    {
        if (!DataHandler<GuideDataHandler>.Instance.IsGuiding)
        {
            return false;
        }

        GuideData guideData = DataHandler<GuideDataHandler>.Instance.CurrentGuideData;

        if (guideData == null)
        {
            return false;
        }

        if (guideData.GuideCurrentStep == null)
        {
            return false;
        }

        if (GuideConfig == null)
        {
            return false;
        }

        return guideData.GuideCurrentStep.Config.Id == Config.Id && guideData.GuideConfig.Id == GuideConfig.Id;
    }

    /// <summary>
    /// Returns false after Stop even when the list has a scroll pane, so the touch-effect helpers
    /// then leave the list as it is.
    /// </summary>
    protected bool CheckListHadScrollPane(GList list)
    {
        if (_isDestroyed)
        {
            return false;
        }

        return list != null && list.scrollPane != null;
    }

    /// <summary>
    /// Stops the step and drops its guide config, so IsGuidingStep returns false for it from then
    /// on.
    /// </summary>
    public virtual void ClearGuideData()
    {
        Stop();
        GuideConfig = null;
    }

    /// <summary>
    /// Turns off the scroll pane's touch effect so touches do not scroll the list;
    /// RestListTouchEffect turns it back on.
    /// </summary>
    protected virtual void ForbiddenTouchEffect(GList list)
    {
        if (CheckListHadScrollPane(list))
        {
            list.scrollPane.touchEffect = false;
        }
    }

    protected virtual void RestListTouchEffect(GList list)
    {
        if (CheckListHadScrollPane(list))
        {
            list.scrollPane.touchEffect = true;
        }
    }
}
