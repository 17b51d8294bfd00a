/*
 * Triggers the event-completion guide only while the event UI data fetched with argument 1 reports
 * an eventData status of 2.
 */
using GameLib.NotificationCenter;

/// <summary>
/// 完成事件引导触发器
/// </summary>
public class Guide6Trigger : GuideTrigger
{
    public Guide6Trigger()
    {
    }

    protected override void CheckTrigger()
    {
        Triggered = false;
        var data = EducationUI.EducationNode.Instance;
        var eventData = data.mainData.getEventUIData(1);
        if (eventData.eventData.status != 2)
        {
            return;
        }
        Triggered = true;
    }
}
