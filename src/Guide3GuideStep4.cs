using UnityEngine;
using FairyGUI;

public class Guide3GuideStep4: NPCGuideStep
{
    public Guide3GuideStep4()
    {
    }

    public override void StepProcess()
    {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;
        Unit[] _unitFoodArry = educationNode.unitMgr.foods;
        // Same choice as in guide 2: the highest-id food that is serving. With no serving food,
        // food is null and no food gestures are set.
        int foodId = 0;

        Food food = null;

        foreach (Food foodTmp in _unitFoodArry)
        {
            if (foodTmp.foodData.id > foodId && foodTmp.foodStatus == FoodStatus.FS_MOVING_SERVE)
            {
                food = foodTmp;
                foodId = foodTmp.foodData.id;
            }
        }

        if (food != null)
        {
            FairyGUI.GComponent foodCom = food.node;
            SetGestures(foodCom, foodCom, foodCom);
        }

        SetGesturesMoveAnimation(educationNode.tableNode.startNode);

        string userId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
        // The guide 3 end milestone is logged when this step starts processing, not when the
        // player finishes it.
        GameSDK.ChannelManager.Instance.TrackingScene(userId, "guide3_end");
    }

}
