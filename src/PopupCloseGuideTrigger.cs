/*
 * Re-checks its guide whenever a popup window is hidden, optionally filtered by resource name. It
 * triggers only when no popup remains on top.
 */
using GameLib.NotificationCenter;

/// <summary>
/// 弹窗关闭引导触发器
/// </summary>
public class PopupCloseGuideTrigger : GuideTrigger
{
    public PopupCloseGuideTrigger()
    {
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, triggerEvent);
    }

    private void triggerEvent(NotificationMessage msg)
    {
        var resourceName = msg.UserInfo.ToString();
        // A null or empty ResourceName in the trigger config matches every hidden popup; otherwise
        // only a popup whose UserInfo string equals it passes.
        if (this.GuideConfig.Trigger.ResourceName == null || this.GuideConfig.Trigger.ResourceName.Length == 0 || this.GuideConfig.Trigger.ResourceName == resourceName)
        {
            this.CheckCanOperation();
        }
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("PopupWindowOnHideNotification", this, triggerEvent);
    }

    protected override void CheckTrigger()
    {
        Triggered = false;
        
        var topWindow = SingletonData<PopupManager>.Instance.GetTopWindow();
        if (topWindow != null)
        {
            return;
        }

        Triggered = true;
    }
}
