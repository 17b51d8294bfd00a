/*
 * Highlights the first food on its own, using its node as gesture source, target and anchor, so
 * the gesture stays on that food.
 */
using UnityEngine;
using FairyGUI;
public class Guide1GuideStep6: NPCGuideStep
{
    public Guide1GuideStep6()
    {
    }
    public override void StepProcess()
    {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        Unit[] _unitFoodArry = educationNode.unitMgr.foods;
        GComponent food = _unitFoodArry[0].node;

        SetGestures(food, food, food);
    }
}
