/*
 * Triggers the learning guide when the education node holds a food with foodStatus 2 and the main
 * data's checkFoodCircleCount returns true. A "Guide2CheckNotification" post reruns the check
 * through CheckCanOperation.
 */
using GameLib.NotificationCenter;

/// <summary>
/// 学习引导触发器
/// </summary>
public class Guide2Trigger : GuideTrigger
{
    public Guide2Trigger()
    {
        NotificationCenter.Default.Register("Guide2CheckNotification", this, triggerEvent);
    }

    private void triggerEvent(NotificationMessage msg)
    {
        this.CheckCanOperation();
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide2CheckNotification", this, triggerEvent);
    }

    protected override void CheckTrigger()
    {
        Triggered = false;
        var data = EducationUI.EducationNode.Instance;
        var foods = data.unitMgr.foods;
        Food targetFood = null;
        // The loop keeps the status-2 food with the highest id. Because targetId starts at 0, a
        // food with an id of 0 or below is never picked.
        var targetId = 0;
        foreach (Food food in foods)
        {
            if (food.foodData.id > targetId && food.foodStatus == 2)
            {
                targetFood = food;
                targetId = food.foodData.id;
            }
        }

        if (targetFood == null)
        {
            return;
        }

        var result = data.mainData.checkFoodCircleCount();
        if (!result)
        {
            return;
        }

        Triggered = true;
    }
}
