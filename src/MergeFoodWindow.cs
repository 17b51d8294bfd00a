/*
 * Popup that shows one merged food item, optionally with an intro animation. Gem UI reloads on the
 * education node are suspended from construction until CloseBtnEvent, and the close button stays
 * untouchable until any animation has finished. On close it plays the gem animation and a haptic
 * pulse when the main node reports a reward status. It then runs the base close and asks the
 * education node to check whether the event is over.
 */
using FairyGUI;
using MergeFoodUI;
using UnityEngine;
using EducationUI;

public class MergeFoodWindow : PopupWindow<MergeFoodMainNode>
{
    BaseUISource _uiSource;
    int _foodId;
    bool _playAni;
    public MergeFoodWindow(int foodId, bool playAni = false)
    {
        _uiSource = new BaseUISource(true, "MergeFoodUI");
        AddUISource(_uiSource);
        PackageName = "MergeFoodUI";
        ResourceName = "MergeFoodMainNode";

        PopupWindowSFX = "MergeFoodPopupWindow";

        _foodId = foodId;
        _playAni = playAni;

        // Reset to false only in CloseBtnEvent, so the window must be closed through that path to
        // restore gem UI reloads.
        EducationNode.Instance.StopReloadResourceGemUI = true;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnShown()
    {
        base.OnShown();

        if (_playAni)
        {
            ProhibitAppQuit = true;
            _mainNode.PlayAniEvent(() =>
            {
                _mainNode.closeButton.touchable = true;
                _mainNode.CanShare = true;
                ProhibitAppQuit = false;
            });
        }
        else
        {
            _mainNode.closeButton.touchable = true;
            ProhibitAppQuit = false;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        // Made touchable again in OnShown, either at once or from the animation's completion
        // callback.
        _mainNode.closeButton.touchable = false;
        _mainNode.reload(_foodId, _playAni);
    }

    public override void CloseBtnEvent()
    {
        EducationUI.EducationNode.Instance.StopReloadResourceGemUI = false;
        if (_mainNode.GetRewardStatus)
        {
            EducationNode.Instance.runGemAnimation();
			TapticEngine.TriggerError();
        }
        
        base.CloseBtnEvent();

        EducationNode.Instance.checkEventOver();
    }
}
