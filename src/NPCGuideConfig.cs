/*
 * Two timed guide steps whose timers StepProcess resets and ProcessUpdateStatus advances by frame
 * time. PopupCheckGuideStep checks every 0.5 s whether the popup named by the step's ResourceName
 * is showing and completes once it is, while DelayGuideStep completes once 0.5 s has passed.
 */
using UnityEngine;
using GameLib.NotificationCenter;

public class PopupCheckGuideStep : NPCGuideStep {
    private float _currentDelay;
    private float _delay;

    public override void StepProcess() {
        base.StepProcess();
        _currentDelay = 0f;
        _delay = 0.5f;
    }

    protected override void ProcessUpdateStatus() {
        base.ProcessUpdateStatus();
        _currentDelay += Time.deltaTime;
        if (_currentDelay < _delay) {
            return;
        }
        // The timer restarts after each check, so a popup not yet shown is checked again half a
        // second later.
        _currentDelay = 0f;
        IPopupWindow window = SingletonData<PopupManager>.Instance.GetWindow(Config.ResourceName);
        if (window != null && window.OnShowWindow) {
            this.HandlerStepComplete();
        }
    }
}

public class DelayGuideStep : NPCGuideStep {

    private float _currentDelay;
    private float _delay;

    public override void StepProcess() {
        base.StepProcess();
        _currentDelay = 0f;
        _delay = 0.5f;
    }

    protected override void ProcessUpdateStatus() {
        base.ProcessUpdateStatus();
        _currentDelay += Time.deltaTime;
        if (_currentDelay >= _delay) {
            this.HandlerStepComplete();
        }
    }
}
