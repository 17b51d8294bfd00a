/*
 * Sets Triggered unconditionally whenever it is checked. Only the guards in CheckCanOperation, run
 * after "Guide9CheckNotification", decide whether the guide handler gets to evaluate it.
 */
using GameLib.NotificationCenter;

/// <summary>
/// 开通时间机器触发器
/// </summary>
public class Guide9Trigger : GuideTrigger
{
    public Guide9Trigger()
    {
        NotificationCenter.Default.Register("Guide9CheckNotification", this, triggerEvent);
    }

    private void triggerEvent(NotificationMessage msg)
    {
        this.CheckCanOperation();
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide9CheckNotification", this, triggerEvent);
    }

    protected override void CheckTrigger()
    {
        Triggered = true;
    }
}
