/*
 * Triggers the first-spend guide on "Guide5CheckNotification" when currentMaxId is below 8, the
 * plate is not full and the quick-buy button's canBuyStatus index is non-zero. Any failed
 * condition returns with Triggered false.
 */
using GameLib.NotificationCenter;

/// <summary>
/// 开通初次花费货币引导触发器
/// </summary>
public class Guide5Trigger : GuideTrigger
{
    public Guide5Trigger()
    {
        NotificationCenter.Default.Register("Guide5CheckNotification", this, triggerEvent);
    }
    
    private void triggerEvent(NotificationMessage msg)
    {
        this.CheckCanOperation();
    }
    
    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide5CheckNotification",this, triggerEvent);
    }
    
    protected override void CheckTrigger()
    {
        Triggered = false;

        // Boundary example: currentMaxId 7 goes on to the later checks, while 8 stops here.
        if (EducationUI.EducationNode.Instance.mainData.currentMaxId >= 8)
        {
            return;
        }

        var isFull = EducationUI.EducationNode.Instance.unitMgr.getPlateFull();
        if (isFull)
        {
            return;
        }

        var canBuyValue = EducationUI.EducationNode.Instance.quickBuyButton.canBuyStatus.selectedIndex;
        if (canBuyValue == 0)
        {
            return;
        }

        Triggered = true;
    }
}
