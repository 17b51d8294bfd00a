/*
 * A guide step that ends on the next touch on the education node, or when a touch-block button
 * notification or a popup show or hide notification arrives. The notifications are registered once
 * in the constructor, while the touch capture is added in StepProcess and removed in StepEnd or
 * StepComplete.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;
using FairyGUI;

public class TouchGuideStep : NPCGuideStep {

    public TouchGuideStep() {
        NotificationCenter.Default.Register("GuideStepInTouchBlockButtonNotification", this, (msg) => {
            CheckCanStepEnd();
        });

        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, (msg) => {
            CheckCanStepEnd();
        });
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, (msg) => {
            CheckCanStepEnd();
        });
    }

    void CheckCanStepEnd(EventContext context = null)
    {
        // Calls are ignored until a GuideConfig is set, so notifications arriving before the step
        // is initialised do nothing.
        if (GuideConfig != null)
        {
            this.StepEnd();
        }
    }

    public override void StepProcess() {
        base.StepProcess();

        EducationNode node = EducationNode.Instance;
        node.onTouchBegin.AddCapture(CheckCanStepEnd);
    }

    public override void StepEnd() {
        EducationNode node = EducationNode.Instance;
        node.onTouchBegin.RemoveCapture(CheckCanStepEnd);
        base.StepEnd();
    }

    public override void StepComplete() {
        EducationNode node = EducationNode.Instance;
        node.onTouchBegin.RemoveCapture(CheckCanStepEnd);
        base.StepComplete();
    }
}
