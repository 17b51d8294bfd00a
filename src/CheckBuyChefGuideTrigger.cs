/*
 * Triggers the chef-purchase guide only while no chef in the education node's list has status 3
 * together with config type 2.
 */
using GameLib.NotificationCenter;

/// <summary>
/// 购买厨师引导触发器
/// </summary>
public class CheckBuyChefGuideTrigger : GuideTrigger
{
    public CheckBuyChefGuideTrigger()
    {
    }

    protected override void CheckTrigger()
    {
        Triggered = false;
        var chefDataList = EducationUI.EducationNode.Instance.mainData.chefDataList;
        // Any matching chef returns early with Triggered false, and an empty list triggers.
        foreach (var chefdata in chefDataList)
        {
            if (chefdata.status == 3 && chefdata.Config.type == 2)
            {
                return;
            }
        }

        Triggered = true;
    }
}
