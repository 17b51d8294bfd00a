/*
 * Triggers the food guide on "Guide8CheckNotification" when the main data's getCheapestFood
 * returns a non-negative id.
 */
using GameLib.NotificationCenter;

/// <summary>
/// 食物引导触发器
/// </summary>
public class Guide8Trigger : GuideTrigger
{
    public Guide8Trigger()
    {
        NotificationCenter.Default.Register("Guide8CheckNotification", this, triggerEvent);
    }

    private void triggerEvent(NotificationMessage msg)
    {
        this.CheckCanOperation();
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide8CheckNotification", this, triggerEvent);
    }

    protected override void CheckTrigger()
    {
        Triggered = false;
        
        var data = EducationUI.EducationNode.Instance.mainData;
        
        var targetId = data.getCheapestFood();
        // A negative result counts as no food. An id of 0 still counts as found and triggers.
        if (targetId < 0)
        {
            return;
        }
        
        Triggered = true;
    }
}
