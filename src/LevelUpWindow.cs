/*
 * Shows the level-up popup for a level and claims its reward as soon as it is built. The gem and
 * gold counters on EducationNode stop refreshing from construction until close. On close they
 * refresh again with fly animations, a haptic pulse runs if either played, and the level change is
 * reported before the base close.
 */
using FairyGUI;
using GameSDK;
using LevelUpUI;
using UnityEngine;

public class LevelUpWindow : PopupWindow<LevelUpMainNode>
{
    private BaseUISource _uiSource;

    private int _level;

    private bool _playAni;

    public LevelUpWindow(int level, bool playAni = true)
    {
        _uiSource = new BaseUISource(true, "LevelUpUI");
        AddUISource(_uiSource);
        PackageName = "LevelUpUI";
        ResourceName = "LevelUpMainNode";
        PopupWindowSFX = "MergeFoodPopupWindow";

        _level = level;
        _playAni = playAni;
        windowAniType = WindowAniType.Normal;
        EducationUI.EducationNode.Instance.StopReloadResourceGemUI = true;
        EducationUI.EducationNode.Instance.StopReloadResourceGoldUI = true;
    }

    protected override void DoShowAnimation()
    {
        // With playAni off, the base show animation is used.
        if (!_playAni){
            base.DoShowAnimation();
            return;
        }
        // The window is marked shown before its custom animation plays.
        OnShown();
        _mainNode.aniStatus.selectedIndex = 1;
        _mainNode.PlayAni();
        GameSoundManager.playSFX(PopupWindowSFX);
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode.OnInit();
        _mainNode.reload(_level, _playAni);
        _mainNode.claimReward();
    }

    public override void CloseBtnEvent()
    {
        // Counter refresh is turned back on before the gem and gold animations run, so they can
        // update the totals.
        EducationUI.EducationNode.Instance.StopReloadResourceGemUI = false;
        EducationUI.EducationNode.Instance.StopReloadResourceGoldUI = false;
        bool hasEffect = false;
        if (_mainNode.existGem){
            EducationUI.EducationNode.Instance.runGemAnimation();
            hasEffect = true;
        }
        if (_mainNode.existGold){
            EducationUI.EducationNode.Instance.runGoldAnimation();
            hasEffect = true;
        }
        // The haptic pulse runs only when at least one resource animation played.
        if (hasEffect){
            TapticEngine.TriggerError();
        }

        EducationUI.EducationNode.Instance.mainData.onChangeLevelEventByUI();
        base.CloseBtnEvent();
    }
}
