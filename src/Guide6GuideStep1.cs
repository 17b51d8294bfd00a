/*
 * Points at the world map button and sets each food whose id equals mainData.currentMaxId to
 * FS_NO_CIRCLE.
 */
using UnityEngine;

public class Guide6GuideStep1: NPCGuideStep
{
    public Guide6GuideStep1()
    {
    }
    public override void StepProcess()
    {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;
        SetGestures(educationNode.worldMapBtn, educationNode.worldMapBtn, educationNode.worldMapGuideNode);

        foreach (Food food in educationNode.unitMgr.foods)
        {
            // Checked before each food; once checkFoodCircleCount returns false, no further foods
            // are changed.
            if (!educationNode.mainData.checkFoodCircleCount())
            {
                break;
            }
            if (food.foodData.id == educationNode.mainData.currentMaxId)
            {
                food.foodStatus = FoodStatus.FS_NO_CIRCLE;
            }
        }
    }
}
