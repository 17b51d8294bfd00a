/*
 * Confirms spending gems on a time prop that pays out gold at once, then plays a reward effect
 * over the user level node before closing. The constructor sets StopReloadResourceGoldUI on the
 * education node, and CloseBtnEvent clears it. That includes the close that ends the animation.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using Spine.Unity;
using TimePropUI;

public class TimePropAlertWindow : PopupWindow<TimePropAlertMainNode>
{
    private BaseUISource _uiSource;
    
    private double _gem;
    private double _output;

    public TimePropAlertWindow(double gem,double output) : base()
    {
        EducationUI.EducationNode.Instance.StopReloadResourceGoldUI = true;
        _uiSource = new BaseUISource(true, new string[] { "TimePropUI" });
        AddUISource(_uiSource);
        PackageName = "TimePropUI";
        ResourceName = "TimePropAlertMainNode";

        _gem = gem;
        _output = output;

        windowAniType = WindowAniType.Normal;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        _mainNode.mainNode.okBtn.onClick.Add(buyBtnEvent);
        _mainNode.mainNode.gemNumberLabel.text = string.Format(Common.LocalizedStringForKey("{0} and earn", true), _gem);
        _mainNode.mainNode.goldLabel.text = ObjectConvert.toMPString(_output);
    }

    private void buyBtnEvent()
    {
        EducationData mainData = EducationUI.EducationNode.Instance.mainData;
        // Without enough gems, the shop opens and this window stays as it is; nothing is charged.
        if (mainData.checkGemEnough(_gem) == false)
        {
            EducationUI.EducationNode.Instance.shopProductEvent();
            return;
        }

        // The trade happens before the animation: gems are spent and gold is added, and then the
        // window's content is hidden while the effect plays.
        CanAppQuit = false;
        mainData.costGem(_gem);
        mainData.addGold(_output);
        _mainNode.visible = false;
        runGoldAnimation();
        TapticEngine.TriggerError();
    }

    public override void CloseBtnEvent()
    {
        EducationUI.EducationNode.Instance.StopReloadResourceGoldUI = false;
        base.CloseBtnEvent();
    }

    private void runGoldAnimation()
    {
        EducationUI.UserLevelNode levelNode = educationNode.userLevelNode;
        // The effect is centred on the level node: half its size is added to its position, and the
        // point is then converted from its parent's space to GRoot space.
        Vector2 postion = levelNode.xy + levelNode.size*0.5f;
        postion = levelNode.parent.TransformPoint(postion, GRoot.inst);


        SkeletonAnimation sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_426", 2f, null);

        GRoot.inst.AddChild(sa.graph);
        // The level node moves to layer "21" and the effect to "30", so the effect draws above it;
        // the completion callback restores the node's layer.
        Common.ChangeGraphicsLayer(levelNode.displayObject, "21");
        sa.meshRenderer.sortingLayerName = "30";

        sa.graph.xy = postion;
        // The returned length of "ui1" times the sequence on levelNode, so the window closes once
        // the effect has played.
        float time = sa.runRemoveActionByAnimation("ui1", true);
        var sequence2 = FairyGUIAction.CreateSequence(levelNode);
        sequence2.AppendInterval(time);
        sequence2.OnComplete(() => {
                Common.ChangeGraphicsLayer(levelNode.displayObject, NGraphics.sortingLayer);
                CloseBtnEvent();
            }
        );

        var sequence3 = FairyGUIAction.CreateSequence(levelNode.userBoardNode.totalGoldLabel);
        // Both gold labels get the same pulse: a 1 s wait, a 0.1 s swell to 1.3, and a shrink back
        // to 1 over about 0.133 s, set to loop three times.
        sequence3.AppendInterval(1f);
        sequence3.Append(levelNode.userBoardNode.totalGoldLabel.DoTweenScale(Vector2.one* 1.3f, 0.1f));
        sequence3.Append(levelNode.userBoardNode.totalGoldLabel.DoTweenScale(Vector2.one, 0.4f / 3f));
        sequence3.SetLoops(3);


        var sequence4 = FairyGUIAction.CreateSequence(levelNode.userBoardNode.eventGoldLabel);
        sequence4.AppendInterval(1f);
        sequence4.Append(levelNode.userBoardNode.eventGoldLabel.DoTweenScale(Vector2.one * 1.3f, 0.1f));
        sequence4.Append(levelNode.userBoardNode.eventGoldLabel.DoTweenScale(Vector2.one, 0.4f / 3f));
        sequence4.SetLoops(3);

    }
}
