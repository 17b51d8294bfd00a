/*
 * Guides the first food toward the education node's guide node, with a move animation drawn on the
 * table's start node.
 */
using UnityEngine;
using FairyGUI;
public class Guide1GuideStep5: NPCGuideStep
{
    public Guide1GuideStep5()
    {
    }
    public override void StepProcess()
    {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        Unit[] _unitFoodArry = educationNode.unitMgr.foods;
        GComponent food = _unitFoodArry[0].node;

        SetGestures(food, food, educationNode.guideNode);
        SetGesturesMoveAnimation(educationNode.tableNode.startNode);
    }
}
