/// <summary>
/// Base class for guide triggers. Init binds a config and its saved GuideData, and subclasses
/// override CheckTrigger to set Triggered. CheckCanOperation runs its guards, then CheckTrigger,
/// and then passes the GuideData to the guide handler's CheckGuideTrigger. ClearGuideData marks the
/// trigger destroyed and sets Id to 0, which makes both check methods return early from then on.
/// </summary>
public class GuideTrigger
{
    /// <summary>
    /// 是否触发
    /// </summary>
    public bool Triggered;

    /// <summary>
    /// 引导id
    /// </summary>
    public int Id;

    /// <summary>
    /// 引导配置
    /// </summary>
    public GuideConfig GuideConfig;

    /// <summary>
    /// 引导数据
    /// </summary>
    public GuideData GuideData;

    /// <summary>
    /// 是否销毁
    /// </summary>
    protected bool _isDestroyed;

    public GuideTrigger()
    {
    }

    /// <summary>
    /// 初始化引导触发器
    /// </summary>
    /// <param name="guideConfig">引导配置</param>
    public void Init(GuideConfig guideConfig)
    {
        Id = guideConfig.Id;
        GuideConfig = guideConfig;
        // GuideData may be null; in that case both check paths return before evaluating anything.
        GuideData = DataHandler<GuideDataHandler>.Instance.GetGuideInstanceData(guideConfig.Id);
        ResetTrigger();
    }
    
    /// <summary>
    /// 重置引导
    /// </summary>
    public virtual void ResetTrigger()
    {
        Triggered = false;
    }

    /// <summary>
    /// 清除引导触发器
    /// </summary>
    public virtual void ClearUserData()
    {
    }
    
    /// <summary>
    /// 引导触发结果
    /// </summary>
    /// <returns>触发结果</returns>
    public virtual bool GuideTriggered()
    {
        // Re-evaluates on every call instead of returning the stored flag.
        CheckTrigger();
        return Triggered;
    }

    /// <summary>
    /// 检测触发器状态
    /// </summary>
    public virtual void CheckCanOperation()
    {
        if (_isDestroyed)
        {
            return;
        }

        if (Id == 0)
        {
            return;
        }
        
        // A global switch that suppresses guides. Only this path honours it;
        // CheckBattleCanOperation skips it.
        if (Global.Instance.DontTriggerGuide)
        {
            return;
        }
        
        // No trigger is evaluated while another guide is in progress.
        if (DataHandler<GuideDataHandler>.Instance.IsGuiding)
        {
            return;
        }

        if (this.GuideData == null)
        {
            return;
        }

        if (this.GuideData.Complete)
        {
            return;
        }
        
        // CheckTrigger runs before CheckGuideTrigger so that Triggered is current when the
        // GuideData is handed over.
        CheckTrigger();

        DataHandler<GuideDataHandler>.Instance.CheckGuideTrigger(this.GuideData);
    }
    
    /// <summary>
    /// 检测触发器状态
    /// </summary>
    public virtual void CheckBattleCanOperation()
    {
        // Same guards as CheckCanOperation except the DontTriggerGuide switch, so this path still
        // evaluates while that switch is set.
        if (_isDestroyed)
        {
            return;
        }

        if (Id == 0)
        {
            return;
        }

        if (DataHandler<GuideDataHandler>.Instance.IsGuiding)
        {
            return;
        }

        if (this.GuideData == null)
        {
            return;
        }

        if (this.GuideData.Complete)
        {
            return;
        }
        
        CheckTrigger();

        DataHandler<GuideDataHandler>.Instance.CheckGuideTrigger(this.GuideData);
    }

    /// <summary>
    /// 检测引导条件
    /// </summary>
    protected virtual void CheckTrigger()
    {
        Triggered = true;
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public void ClearGuideData()
    {
        // The destroyed flag and Id 0 each make later checks return at once. ClearNotification
        // lets subclasses unregister their handlers.
        _isDestroyed = true;
        ClearNotification();
        Id = 0;
    }

    protected virtual void ClearNotification()
    {
    }
}
