/*
 * Shows a serving food and ends the whole guide on any touch of the education node, a touch-block
 * button event, or any popup showing or hiding. StepProcess adds a click capture on the education
 * node and picks the food; StepEnd and StepComplete both remove that capture. Every trigger goes
 * through CheckCanStepEnd.
 */
using UnityEngine;
using FairyGUI;
using GameLib.NotificationCenter;
using GameSDK;

public class Guide2GuideStep1: NPCGuideStep
{
    public Guide2GuideStep1()
    {
        NotificationCenter.Default.Register("GuideStepInTouchBlockButtonNotification", this, (NotificationMessage msg) => {
            CheckCanStepEnd();
        });
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, (NotificationMessage msg) => {
            CheckCanStepEnd();
        });
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, (NotificationMessage msg) => {
            CheckCanStepEnd();
        });
    }

    /// <summary>
    /// One handler for clicks and notifications; the optional EventContext lets it serve as a click
    /// capture. It only ends while GuideConfig is set, and ClearGuideData nulls it, so a cleared
    /// step ignores late events.
    /// </summary>
    private void CheckCanStepEnd(EventContext context = null)
    {
        if (GuideConfig != null)
        {
            StepEnd();
        }
    }

    public override void StepProcess()
    {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        Unit[] _unitFoodArry = educationNode.unitMgr.foods;

        // A capture listener sees the click before the touched child handles it, so a tap anywhere
        // inside the education node ends the step.
        educationNode.onClick.AddCapture(CheckCanStepEnd);


        // Picks the serving food with the highest id, e.g. ids 3 and 7 serving gives 7. If none is
        // serving, food stays null and no gestures are set.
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
            FairyGUI.GComponent obj = food.node;

            // The chosen food is the gesture source while the whole education node is target and
            // anchor.
            SetGestures(obj, educationNode, educationNode);
        }
        // This move animation is set even when no serving food was found.
        SetGesturesMoveAnimation(educationNode.tableNode.startNode);
    }

    public override void StepEnd()
    {
        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        educationNode.onClick.RemoveCapture(CheckCanStepEnd);

        base.StepEnd();
    }

    /// <summary>
    /// The capture is removed here too, since base completion calls StepEnd only when
    /// Config.NeedGuideEnd is set.
    /// </summary>
    public override void StepComplete()
    {
        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        educationNode.onClick.RemoveCapture(CheckCanStepEnd);

        base.StepComplete();
    }
}
