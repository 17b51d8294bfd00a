/*
 * Points at the quick-buy button and completes after two quick-buy notifications, redrawing the
 * gestures after each one.
 */
using GameLib.NotificationCenter;
using UnityEngine;

public class Guide1GuideStep2: NPCGuideStep
{
    /// <summary>
    /// Counts QuickBuyNotification messages since construction; only the handler changes it, and it
    /// is not reset.
    /// </summary>
    int _currentCount = 0;

    public Guide1GuideStep2()
    {
        NotificationCenter.Default.Register("QuickBuyNotification", this, (NotificationMessage msg) =>
        {
            _currentCount++;

            EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

            SetGestures(educationNode.quickBuyButton, educationNode.quickBuyButton, educationNode.tableNode.quickBuyGuideNode);

            // After the first notification (count 1) only the gestures are redrawn; the second
            // (count 2) asks for completion, which happens only if this is the current guiding
            // step.
            if (_currentCount >= 2)
            {
                HandlerStepComplete();
            }
        });
    }

    public override void StepProcess()
    {
        base.StepProcess();
        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;
        SetGestures(educationNode.quickBuyButton, educationNode.quickBuyButton, educationNode.tableNode.quickBuyGuideNode);
    }
}
