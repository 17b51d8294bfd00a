/*
 * Has the player move the second food onto the cutting board node while the board cannot be
 * dragged and Food's circle check is off until completion.
 */
using UnityEngine;
using FairyGUI;
public class Guide1GuideStep3: NPCGuideStep
{
    public Guide1GuideStep3()
    {
    }
    public override void StepProcess()
    {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        // Needs at least two foods: index 0 is used as the cutting board and index 1 as the food
        // to move.
        Unit[] _unitFoodArry = educationNode.unitMgr.foods;
        GComponent cuttingBoard = _unitFoodArry[0].node;
        GComponent food = _unitFoodArry[1].node;

        cuttingBoard.draggable = false;

        SetGestures(food, food, educationNode.tableNode.cuttingBoardNode.guideNode);
        SetGesturesMoveAnimation(cuttingBoard);

        Food.IgnoreCircleCheck = true;
    }

    /// <summary>
    /// Food.IgnoreCircleCheck is static, so it is switched back off before base completion rather
    /// than left on for every food.
    /// </summary>
    public override void StepComplete()
    {
        Food.IgnoreCircleCheck = false;
        base.StepComplete();
    }
}
