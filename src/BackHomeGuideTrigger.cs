/*
 * Decides when the back-home guide may start. A registered notification runs the base class's
 * guarded check path. CheckTrigger sets Triggered only when the education node exists, the
 * education scene is active and no popup window is on top.
 */
using GameLib.NotificationCenter;

/// <summary>
/// 回家引导触发器
/// </summary>
public class BackHomeGuideTrigger : GuideTrigger
{
    /// <summary>
    /// A fixed observer key, so the RemoveRegister call in ClearNotification matches the
    /// registration made in the constructor.
    /// </summary>
    private const string BackHomeGuideTriggerKey = "BackHomeGuideTrigger";
    
    public BackHomeGuideTrigger()
    {
        NotificationCenter.Default.Register("BackHomeGuideCheckNotification", BackHomeGuideTriggerKey, BackHomeEvent);
    }
    
    private void BackHomeEvent(NotificationMessage msg)
    {
        this.CheckCanOperation();
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("BackHomeGuideCheckNotification", BackHomeGuideTriggerKey, BackHomeEvent);
    }

    protected override void CheckTrigger()
    {
        Triggered = false;
        if (EducationUI.EducationNode.Instance == null)
        {
            return;
        }

        if (!Global.Instance.IsEduScene())
        {
            return;
        }
        
        var topWindow = SingletonData<PopupManager>.Instance.GetTopWindow();
        if (topWindow != null)
        {
            return;
        }

        Triggered = true;
    }
}
