/*
 * Highlights the second food, index 1, on its own, so at least two foods must exist when this step
 * is processed.
 */
using UnityEngine;
public class Guide1GuideStep8: NPCGuideStep
{
    public Guide1GuideStep8()
    {
    }
    public override void StepProcess()
    {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        Unit[] _unitFoodArry = educationNode.unitMgr.foods;
        FairyGUI.GComponent food = _unitFoodArry[1].node;

        SetGestures(food, food, food);
    }
}
