/*
 * Points from the quick-buy button to the education node. The guide ends on the first touch of
 * that node, a touch-block button event or a popup show or hide, or once unitMgr.getPlateFull
 * returns true. That check runs from ProcessUpdateStatus, throttled by a half-second timer, and
 * both StepEnd and StepComplete remove the click capture.
 */
using UnityEngine;
using FairyGUI;
using GameLib.NotificationCenter;

public class Guide5GuideStep1: NPCGuideStep
{
    /// <summary>
    /// _currentDelay sums frame time since the last check; _delay is the interval. Both start at
    /// zero and StepProcess sets them to 0 and 0.5.
    /// </summary>
    float _currentDelay = 0f;
    float _delay = 0f;

    public Guide5GuideStep1()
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
        EducationUI.QuickBuyBtn quickBuyButton = educationNode.quickBuyButton;
        // Capture sees each click on the education node before its children, so any tap there ends
        // the step.
        EducationUI.EducationNode.Instance.onClick.AddCapture(CheckCanStepEnd);
        SetGestures(quickBuyButton, educationNode, educationNode);

        _currentDelay = 0.0f;
        _delay = 0.5f;
    }

    /// <summary>
    /// Runs on each UpdateStatus call while in Process. At 60 fps each frame adds about 0.0167, so
    /// about 30 calls reach 0.5; the timer then resets and getPlateFull is checked once.
    /// </summary>
    protected override void ProcessUpdateStatus()
    {
        base.ProcessUpdateStatus();

        _currentDelay += Time.deltaTime;

        if (_currentDelay < _delay)
        {
            return;
        }

        _currentDelay = 0f;

        if (EducationUI.EducationNode.Instance.unitMgr.getPlateFull())
        {
            StepEnd();
        }
    }

    public override void StepEnd()
    {
        EducationUI.EducationNode.Instance.onClick.RemoveCapture(CheckCanStepEnd);
        base.StepEnd();
    }

    public override void StepComplete()
    {
        EducationUI.EducationNode.Instance.onClick.RemoveCapture(CheckCanStepEnd);
        base.StepComplete();
    }
}
