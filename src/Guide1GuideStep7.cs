/*
 * Creates food id 2 on the fourth plate (index 3), marked with source Guide; no gestures are set.
 */
using UnityEngine;
public class Guide1GuideStep7: NPCGuideStep
{
    public Guide1GuideStep7()
    {
    }
    public override void StepProcess()
    {
        base.StepProcess();
        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;
        educationNode.unitMgr.createFoodById(2, FoodSource.Guide, educationNode.unitMgr.plates[3]);
    }
}
