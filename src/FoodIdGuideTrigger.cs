/*
 * Triggers once the education data's currentMaxId has reached the guide config's trigger FoodId;
 * for example, FoodId 5 triggers at currentMaxId 5 but not at 4.
 */
using GameLib.NotificationCenter;

/// <summary>
/// 食物id引导触发器
/// </summary>
public class FoodIdGuideTrigger : GuideTrigger
{
    public FoodIdGuideTrigger()
    {
    }

    protected override void CheckTrigger()
    {
        Triggered = false;
        if (this.GuideConfig.Trigger.FoodId > EducationUI.EducationNode.Instance.mainData.currentMaxId)
        {
            return;
        }

        Triggered = true;
    }
}
