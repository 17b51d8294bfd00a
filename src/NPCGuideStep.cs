/*
 * Runs a guide step that shows a sequence of NPC dialog lines, driven by the state in TextStatus.
 * StepPrepare loads the text list, and StepProcess enters ShowInPrepare. ProcessUpdateStatus then
 * advances the state on each update through ShowIn, ShowTextPrepare (the show-in animation),
 * ShowText and ShowTextEnd. A touch on the guide layer mask moves to the next line; after the last
 * line, it plays the show-out animation, whose callback sets ShowOut so the step completes.
 * Several transitions run side effects from inside the TextStatus setter.
 */
using System.Collections.Generic;
using FairyGUI;
using GameLib.NotificationCenter;
using Google.Protobuf;
using Google.Protobuf.Collections;
using GuideUI;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 带NPC的引导流程
/// </summary>
public class NPCGuideStep : GuideStep
{
    /// <summary>
    /// 逐字打印类型
    /// </summary>
    protected string _textType;
    
    /// <summary>
    /// 对话文本列表
    /// </summary>
    protected List<GuideTextConfig> _textList;
    
    /// <summary>
    /// 当前处理对话
    /// </summary>
    protected int _playTextIndex;

    /// <summary>
    /// NPC引导步骤类型
    /// </summary>
    private NPCGuideStepStatus _textStatus;
    
    /// <summary>
    /// 逐字打印组件
    /// </summary>
    private TypingEffect _typingEffect;
    
    /// <summary>
    /// 是否拥有对话文本
    /// </summary>
    private bool _hadTexts;
    
    /// <summary>
    /// 列表组件
    /// </summary>
    protected GList _mainList;
    
    /// <summary>
    /// NPC引导步骤类型
    /// </summary>
    public NPCGuideStepStatus TextStatus
    {
        get => this._textStatus;
        set
        {
            // Assigning the current value runs none of the side effects below, so, for example,
            // ShowTextPrepare starts its animation only once per change.
            if (_textStatus == value)
            {
                return;
            }

            _textStatus = value;

            // ShowText restores normal touch, which NPCTextTouchFinish sets to Block before a
            // location change.
            if (_textStatus == NPCGuideStepStatus.ShowText)
            {
                Global.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Normal);
            }
            else if(_textStatus == NPCGuideStepStatus.ShowTextPrepare)
            {
                // Entering ShowTextPrepare starts the show-in animation at once. Its callback
                // moves to ShowText, so ProcessUpdateStatus leaves this state alone.
                ShowTextPrepareEvent();
            }
            else if(_textStatus == NPCGuideStepStatus.ShowOutPrepare)
            {
                ShowOutPrepareEvent();
            }
            else if(_textStatus == NPCGuideStepStatus.ShowTextEnd)
            {
                ShowTextEndEvent();
            }
            else if(_textStatus == NPCGuideStepStatus.ShowInPrepare)
            {
                Global.Instance.ResetGuideLayer(Config.HadBackground, Config.HadBackground);
            }
        }
    }

    /// <summary>
    /// 构造方法
    /// </summary>
    public NPCGuideStep()
    {
        // Mask touches drive the dialog forward. The handler ignores touches while TextStatus is
        // None or when IsGuidingStep is false.
        NotificationCenter.Default.Register("TouchGuideLayerMaskNotification", this, (msg) =>
        {
            this.TouchGuideLayerMaskEvent();
        });
        _textList = new List<GuideTextConfig>();
        TextStatus = NPCGuideStepStatus.None;
    }

    /// <summary>
    /// 清除引导步骤数据
    /// </summary>
    public override void ClearGuideData()
    {
        if (_mainList != null)
        {
            _mainList = null;
        }
        base.ClearGuideData();
    }

    /// <summary>
    /// 初始化对话文本
    /// </summary>
    public virtual void InitTexts()
    {
        // Copies Config.TextList into this step's own list. A null list leaves it empty and sets
        // _hadTexts to false.
        this._textList.Clear();
        var texts = Config.TextList;
        if (texts != null)
        {
            this._textList.AddRange(texts);
        }

        this._hadTexts = this._textList.Count > 0;
        this._playTextIndex = 0;
        this._textType = this.Config.TextType;
    }

    /// <summary>
    /// 获取对话文本数据
    /// </summary>
    /// <param name="index">对话索引</param>
    /// <returns>对话文本数据</returns>
    public GuideTextConfig GetTextData(int index)
    {
        // Callers pass _playTextIndex or the index after it. NPCTextTouchFinish is reached only
        // when _playTextIndex is below Count - 1, so index + 1 stays in range there.
        return this._textList.objectValue(index);
    }

    /// <summary>
    /// 获取顶层弹框
    /// </summary>
    /// <returns>弹出框对象</returns>
    public IPopupWindow GetTopWindow()
    {
        return SingletonData<PopupManager>.Instance.GetTopWindow();
    }

    /// <summary>
    /// 准备返回
    /// </summary>
    public override void StepPrepare()
    {
        base.StepPrepare();
        this.InitTexts();
    }

    /// <summary>
    /// 开始处理引导数据
    /// </summary>
    public override void StepProcess()
    {
        base.StepProcess();
        // With no texts the step stays in None. With texts, ShowInPrepare resets the guide layer
        // through the setter, and the next update runs ShowInPrepareEvent.
        if (this._hadTexts)
        {
            this.TextStatus = NPCGuideStepStatus.ShowInPrepare;
        }
        else
        {
            this.TextStatus = NPCGuideStepStatus.None;
        }
    }
    
    /// <summary>
    /// 引导步骤数据已经清空
    /// </summary>
    public override void StepEnd()
    {
        // A stored list has its touch effect reset before the reference is dropped. The state then
        // returns to None so later updates and touches are ignored.
        if (this._mainList != null)
        {
            RestListTouchEffect(_mainList);
            this._mainList = null;
        }
        this.TextStatus = NPCGuideStepStatus.None;
        base.StepEnd();
    }
    
    /// <summary>
    /// 引导完成
    /// </summary>
    public override void StepComplete()
    {
        if (this._mainList != null)
        {
            RestListTouchEffect(_mainList);
            this._mainList = null;
        }
        this.TextStatus = NPCGuideStepStatus.None;
        base.StepComplete();
    }

    /// <summary>
    /// 接收处理步骤
    /// </summary>
    protected override void ProcessUpdateStatus()
    {
        // Called on each update. ShowTextPrepare, ShowTextEnd and ShowOutPrepare do nothing here
        // because their transitions come from animation callbacks or touches.
        if (this.TextStatus == NPCGuideStepStatus.None)
        {
            return;
        }

        if (this.TextStatus == NPCGuideStepStatus.ShowInPrepare)
        {
            this.ShowInPrepareEvent();
        }
        else if(this.TextStatus == NPCGuideStepStatus.ShowIn)
        {
            this.ShowInEvent();
        }
        else if(this.TextStatus == NPCGuideStepStatus.ShowTextPrepare)
        {
        }
        else if(this.TextStatus == NPCGuideStepStatus.ShowText)
        {
            // When Print returns false, or there is no typing effect, the line counts as finished
            // and the state moves to ShowTextEnd.
            if (this._typingEffect != null)
            {
                if (!this._typingEffect.Print())
                {
                    this.NPCTextAnimationFinish();
                }
            }
            else
            {
                this.NPCTextAnimationFinish();
            }
        }
        else if(this.TextStatus == NPCGuideStepStatus.ShowTextEnd)
        {
        }
        else if(this.TextStatus == NPCGuideStepStatus.ShowOutPrepare)
        {
        }
        else if(this.TextStatus == NPCGuideStepStatus.ShowOut)
        {
            this.ShowOutEvent();
        }
    }
    
    /// <summary>
    /// 重置NPC对话主界面
    /// </summary>
    private void ReloadNpcMainView()
    {
        // Shows the current line and drops any typing effect, so a later ShowText update finishes
        // the line at once unless a subclass sets a new effect.
        var currentTextDict = GetTextData(this._playTextIndex);
        this.UpdateNpcDialogText(currentTextDict);
        if (this._typingEffect != null)
        {
            this._typingEffect = null;
        }
    }
    
    /// <summary>
    /// 更新对话文本
    /// </summary>
    /// <param name="textDict">对话文本数据</param>
    public virtual void UpdateNpcDialogText(GuideTextConfig textDict)
    {
        if (Global.Instance.HadGuideLayer())
        {
            Global.Instance.GuideLayer.ReloadNPCDialogText(textDict.Text, textDict.Location, textDict.HasInput);
            // HasInput is passed as hideArrow, so a line with input hides the tips label.
            this.SetNpcDialogArrowVisible(textDict.HasInput);
        }
    }
    
    /// <summary>
    /// 开场准备
    /// </summary>
    public virtual void ShowInPrepareEvent()
    {
        // Loads the line's text, then places the NPC for its location, then moves to ShowIn.
        // ShowInEvent moves on to ShowTextPrepare on the next update.
        this.ReloadNpcMainView();
        this.RestNPCAnimationView();
        this.TextStatus = NPCGuideStepStatus.ShowIn;
    }

    /// <summary>
    /// 开场
    /// </summary>
    public virtual void ShowInEvent()
    {
        this.TextStatus = NPCGuideStepStatus.ShowTextPrepare;
    }

    /// <summary>
    /// 对话准备
    /// </summary>
    public virtual void ShowTextPrepareEvent()
    {
        // The animation callback sets ShowText, which restores normal touch and lets updates
        // finish the line.
        this.PlayNPCAnimation();
    }
    
    /// <summary>
    /// 退场
    /// </summary>
    public virtual void ShowOutEvent()
    {
        this.StepComplete();
        this.TextStatus = NPCGuideStepStatus.None;
    }

    /// <summary>
    /// 退场准备
    /// </summary>
    public virtual void ShowOutPrepareEvent()
    {
    }

    /// <summary>
    /// 是否可以触摸
    /// </summary>
    public virtual bool CanTouchEvent()
    {
        return true;
    }
    
    /// <summary>
    /// 对话准备完毕
    /// </summary>
    public virtual void ShowTextEndEvent()
    {
    }

    /// <summary>
    /// NPC引导文本播放结束
    /// </summary>
    public virtual void NPCTextTouchFinish()
    {
        // Called only when another line follows. If the next line's Location differs, touch is
        // blocked and the NPC leaves first; the show-out callback then increments the index and
        // re-enters ShowInPrepare. If the location is the same, the index increments here and the
        // text goes straight to ShowIn. That skips ShowInPrepare's layer reset and repositioning,
        // though the show-in animation still plays.
        var nextIndex = this._playTextIndex + 1;
        var nextTextDict = GetTextData(nextIndex);
        var nextLocation = nextTextDict.Location;
        var currentTextDict = GetTextData(this._playTextIndex);
        var currentLocation = currentTextDict.Location;
        if (!nextLocation.Equals(currentLocation))
        {
            Global.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Block);
            PlayShowOutAnimation(currentLocation, false);
        }
        else
        {
            this._playTextIndex = this._playTextIndex + 1;
            this.ReloadNpcMainView();
            this.TextStatus = NPCGuideStepStatus.ShowIn;
        }
    }

    /// <summary>
    /// NPC引导文本播放结束
    /// </summary>
    public virtual void NPCTextAnimationFinish()
    {
        if (this._typingEffect != null)
        {
            this._typingEffect = null;
        }
        // Once in ShowTextEnd, the next mask touch advances the dialog instead of finishing the
        // typing.
        this.TextStatus = NPCGuideStepStatus.ShowTextEnd;
    }

    /// <summary>
    /// 对话文本完毕
    /// </summary>
    public virtual void NPCTextFinishAndComplete()
    {
        var currentTextDict = GetTextData(this._playTextIndex);
        var currentLocation = currentTextDict.Location;
        // On the last line the NPC leaves with end true, so the callback sets ShowOut and the step
        // completes on the next update.
        PlayShowOutAnimation(currentLocation, true);
    }
    
    /// <summary>
    /// 退场动画播放完毕
    /// </summary>
    public virtual void NPCTextShowOutAnimationComplete()
    {
        this.TextStatus = NPCGuideStepStatus.ShowOut;
    }

    /// <summary>
    /// 触摸引导屏幕事件
    /// </summary>
    protected void TouchGuideLayerMaskEvent()
    {
        if (this.TextStatus == NPCGuideStepStatus.None)
        {
            return;
        }

        var isGuide = this.IsGuidingStep();
        if (!isGuide)
        {
            return;
        }

        // During ShowText, a touch skips the typing: the effect is cancelled, the full line is
        // shown and the state jumps to ShowTextEnd. With no effect, the touch does nothing because
        // the next update finishes the line.
        if (this.TextStatus == NPCGuideStepStatus.ShowText)
        {
            if (this._typingEffect != null)
            {
                this._typingEffect.Cancel();
                var current = GetTextData(this._playTextIndex);
                this.UpdateNpcDialogText(current);
                this.NPCTextAnimationFinish();
            }
        }
        else if (this.TextStatus == NPCGuideStepStatus.ShowTextEnd)
        {
            var canTouchEvent = this.CanTouchEvent();
            if (canTouchEvent)
            {
                if (this._hadTexts)
                {
                    // Example with 3 lines: indexes 0 and 1 go to NPCTextTouchFinish, and index 2
                    // ends the dialog.
                    if (this._playTextIndex >= this._textList.Count - 1)
                    {
                        this.NPCTextFinishAndComplete();
                    }
                    else
                    {
                        this.NPCTextTouchFinish();
                    }
                }
                else
                {
                    this.StepComplete();
                }
            }
        }
    }
    
    /// <summary>
    /// 重置NPC引导
    /// </summary>
    public void RestNPCAnimationView()
    {
        var currentText = GetTextData(this._playTextIndex);
        var currentLocation = currentText.Location;
        Global.Instance.GuideLayer.NPCDialogAnimationPrepare(currentLocation);
    }

    /// <summary>
    /// 播放NPC动画
    /// </summary>
    public void PlayNPCAnimation()
    {
        var guideLayer = Global.Instance.GuideLayer;
        guideLayer.PlayShowInAnimation(() =>
        {
            this.TextStatus = NPCGuideStepStatus.ShowText;
        });
    }
    
    /// <summary>
    /// 播放NPC离场动画
    /// </summary>
    /// <param name="location">NPC位置</param>
    /// <param name="end">是否结束</param>
    public void PlayShowOutAnimation(string location, bool end)
    {
        // ShowOutPrepare keeps ProcessUpdateStatus idle until the animation ends. The callback
        // then either finishes or advances to the next line in ShowInPrepare. It also restores
        // normal touch and prepares the layer for the location the NPC just left.
        this.TextStatus = NPCGuideStepStatus.ShowOutPrepare;
        var guideLayer = Global.Instance.GuideLayer;
        guideLayer.PlayShowOutAnimation(location, () =>
        {
            if (end)
            {
                this.NPCTextShowOutAnimationComplete();
            }
            else
            {
                this._playTextIndex = this._playTextIndex + 1;
                this.TextStatus = NPCGuideStepStatus.ShowInPrepare;
            }
            Global.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Normal);
            Global.Instance.GuideLayer.NPCDialogAnimationPrepare(location);
        });
    }
    
    /// <summary>
    /// 设置箭头
    /// </summary>
    /// <param name="targetObj">引导目标</param>
    /// <param name="areaObj">引导组件</param>
    /// <param name="bgAreaObj">背景引导组件</param>
    /// <param name="gesturesTypeString">箭头类型</param>
    public void SetGestures(GObject targetObj, GObject areaObj, GObject bgAreaObj, string gesturesTypeString = null)
    {
        // A null type falls back to Config.GesturesTypeString. The gesture node plays before the
        // layer points at the target.
        if (gesturesTypeString == null)
        {
            gesturesTypeString = this.Config.GesturesTypeString;
        }
        var hadGestures = Config.HadGestures;
        var hadEffect = Config.HadEffect;
        var hadAni = Config.HadAni;
        Global.Instance.GuideLayer.PlayGesturesNode(gesturesTypeString, hadGestures, hadEffect);
        Global.Instance.GuideLayer.PointToTarget(targetObj, areaObj, bgAreaObj, hadAni);
    }

    /// <summary>
    /// 设置对话箭头显示
    /// </summary>
    /// <param name="hideArrow">是否隐藏箭头</param>
    private void SetNpcDialogArrowVisible(bool hideArrow)
    {
        NpcDialogNode ui = Global.Instance.GuideLayer.GetNpcDialogNode();
        ui.npcTextNode.tipsLabel.visible = !hideArrow;
    }

    public void SetGesturesMoveAnimation(GObject targetObj)
    {
        Global.Instance.GuideLayer.RunMoveAnimation(targetObj);
    }

    public void PlayGesturesAnimation()
    {
    }
}
