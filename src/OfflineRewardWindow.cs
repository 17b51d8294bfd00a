/*
 * Popup that credits gold earned while the app was away. The amount paid is addGold times a rate
 * that starts at 1. A successful rewarded ad raises it to the ad rate and paying gems raises it to
 * the gem rate. CloseBtnEvent pays the gold and zeroes the stored offline amounts. When chefs with
 * offline bonuses exist, OnShown plays each list item's entry animation, and after the last one a
 * per-frame timer steps a small state machine. Start flies one chef into the gold label, bumps the
 * shown total and floats its bonus percentage. End moves on to the next chef or stops. Dispose
 * removes the timer and both notification registrations.
 */
using System;
using DG.Tweening;
using EducationUI;
using FairyGUI;
using GameLib.NotificationCenter;
using GameSDK;
using ButtonUI;
using OfflineRewardUI;
using UnityEngine;

public class OfflineRewardWindow : PopupWindow<OfflineRewardMainNode>
{
    BaseUISource _uiSource;
    /// <summary>
    /// _addGold is what is paid on close; _originAddGold is the base amount shown and multiplied by
    /// the chef bonuses during the animation.
    /// </summary>
    double _addGold;
    double _originAddGold;
    int _resourceGoldKey;
    ObjectKeyCount _costKeyCount;

    TripleUPButton _tripleBtn;
    DoubleUpButton _doubleBtn;

    /// <summary>
    /// Multiplier applied to _addGold in CloseBtnEvent.
    /// </summary>
    float _rate;

    OfflineAniStatus _aniStatus;
    /// <summary>
    /// _runAniIndex is the chef currently animating. _curDelay counts seconds since the last Start,
    /// and the state switches to End once it reaches _delay.
    /// </summary>
    int _runAniIndex;
    float _delay;
    float _curDelay;

    public OfflineRewardWindow(double originAddGold, double addGold, int resourceGoldKey)
    {
        _uiSource = new BaseUISource(true, "OfflineRewardUI");
        AddUISource(_uiSource);
        PackageName = "OfflineRewardUI";
        ResourceName = "OfflineRewardMainNode";
        _originAddGold = originAddGold;
        _addGold = addGold;
        _resourceGoldKey = resourceGoldKey;
    }

    /// <summary>
    /// The setter ignores a repeated value, so each transition fires its animation once. Start runs
    /// runStartAni, End runs runEndAni, and None only makes updateAniStatus idle.
    /// </summary>
    OfflineAniStatus AniStatus
    {
        get
        {
            return _aniStatus;
        }
        set
        {
            if (_aniStatus == value)
            {
                return;
            }

            _aniStatus = value;

            if (_aniStatus == OfflineAniStatus.Start)
            {
                runStartAni();
            }
            else if (_aniStatus == OfflineAniStatus.End)
            {
                runEndAni();
            }
        }
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        Timers.inst.Remove(updateAniStatus);

        NotificationCenter.Default.RemoveRegister("PlayRewardAdResult", this);
        NotificationCenter.Default.RemoveRegister("AgainRequestRewardSuccess", this);

        base.Dispose();
    }


    protected override void OnInit()
    {
        base.OnInit();

        _mainNode.mainNode.chefList.itemRenderer = chefItemRender;
        _mainNode.mainNode.chefList.numItems = educationData.chefOfflineDatas.Count;
        // Page 1 is used while chefs remain to animate; runGoldAnimation returns it to 0 after the
        // final chef.
        _mainNode.mainNode.aniStatus.selectedIndex = educationData.chefOfflineDatas.Count > 0 ? 1 : 0;

        _mainNode.mainNode.countLabel.text = string.Format(Common.LocalizedStringForKey("$ {0}"), _originAddGold.toMPString());

        _tripleBtn = _mainNode.mainNode.tripleBtn as TripleUPButton;
        _doubleBtn = _mainNode.mainNode.doubleBtn as DoubleUpButton;

        _doubleBtn.onClick.Add(adBtnEvent);
        _tripleBtn.onClick.Add(costGemEvent);

        _mainNode.mainNode.vipNode.onClick.Add(vipBtnEvent);
        bool hasVip = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("subscription", null, false);
        // The VIP node is shown only when the subscription system is unlocked and no subscription
        // is active.
        _mainNode.mainNode.vipNode.visible = hasVip && !EducationNode.Instance.mainData.subscriptionIsActive;

        _mainNode.mainNode.vipNode.vipLabel.text = Common.LocalizedStringForKey("+4h Max Offline Time!");

        // Only the first entry of costList is used as the gem price.
        _costKeyCount = DataHandler<OfflineDataHandler>.Instance.offlineConfig.costList[0];
        reloadCostGemView();
        reloadAdBtnStatus();

        NotificationCenter.Default.Register("PlayRewardAdResult", this, playAdResult);
        // 重复调一次广告
        NotificationCenter.Default.Register("AgainRequestRewardSuccess", this, (msg) => {
            adBtnEvent();
        });

        // With the rate reset to 1, closing without an ad or gems pays _addGold unchanged.
        _rate = 1;

        // Set before the timer is added, so updateAniStatus does nothing until OnShown's last item
        // animation sets Start.
        AniStatus = OfflineAniStatus.None;
        Timers.inst.AddUpdate(updateAniStatus);
    }

    void reloadAdBtnStatus(NotificationMessage msg = null)
    {
        _doubleBtn.touchable = true;

        _doubleBtn.status.selectedIndex = 0;
    }

    void playAdResult(NotificationMessage msg)
    {
        // An unsuccessful result leaves the rate at 1, and the window closes and pays either way.
        bool result = msg.UserInfo.toBool(false);
        if (result)
        {
            _rate = DataHandler<OfflineDataHandler>.Instance.offlineConfig.adsRate;
            RewardAdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "offline_earnings");
        }

        reloadAdBtnStatus();
        
        CloseBtnEvent();
    }

    void reloadCostGemView()
    {
        _tripleBtn.countLabel.text = _costKeyCount.Count.ToString();
    }

    void adBtnEvent()
    {
        SingletonData<RewardAdsManager>.Instance.ShowVideoAd();
        ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "ad_offline_click", educationData.currentMaxId);
    }

    void costGemEvent()
    {
        // With too few gems the shop opens and this window stays open. Otherwise the gems are
        // spent, the gem rate is applied and the window closes.
        if (!EducationNode.Instance.mainData.checkGemEnough(_costKeyCount.Count))
        {
            EducationNode.Instance.shopProductEvent();
            return;
        }
        EducationNode.Instance.mainData.costGem(_costKeyCount.Count);

        _rate = DataHandler<OfflineDataHandler>.Instance.offlineConfig.gemRate;
        CloseBtnEvent();
    }

    void vipBtnEvent()
    {
        BoostWindow boostWindow = new BoostWindow();
        SingletonData<PopupManager>.Instance.ShowWindow(boostWindow);
    }

    public override void CloseBtnEvent()
    {
        // Example: _addGold 1000 with a rate of 2 pays 2000 gold. The handler's stored offline
        // amounts and key are then zeroed.
        EducationNode.Instance.mainData.addGold(_addGold * _rate, _resourceGoldKey, false);

        DataHandler<OfflineDataHandler>.Instance.offlineAddGold = 0;
        DataHandler<OfflineDataHandler>.Instance.originOfflineAddGold = 0;
        DataHandler<OfflineDataHandler>.Instance.resourceGoldKey = 0;
        EducationNode.Instance.runGoldAnimation();
		TapticEngine.TriggerError();
        base.CloseBtnEvent();
    }

    void chefItemRender(int index, GObject obj)
    {
        OfflineChefEffectNode child = obj as OfflineChefEffectNode;

        ChefData data = educationData.chefOfflineDatas[index];
        ChefUIData uiData = educationData.getChefUIData(data);
		child.reloadData(uiData);
    }

    protected override void OnShown()
    {
        base.OnShown();

        if (educationData.chefOfflineDatas.Count == 0)
        {
            return;
        }

        // Quitting stays blocked until the final showAni finishes in runGoldAnimation; with no
        // chefs the method returns early and leaves the flag unchanged.
        ProhibitAppQuit = true;
        _runAniIndex = 0;

        var children = _mainNode.mainNode.chefList.GetChildren();
        for(int i = 0;i < children.Length;i++)
        {
            OfflineChefEffectNode tempNode = children[i] as OfflineChefEffectNode;
            // Each item plays for 1/6s, and only the last item's callback starts the state
            // machine.
            bool isOver = i == children.Length - 1;
            tempNode.playAni(0.16666667f, () => {
                if (isOver)
                {
                    AniStatus = OfflineAniStatus.Start;
                }
            });
        }
    }

    void updateAniStatus(object param)
    {
        if (AniStatus == OfflineAniStatus.None)
        {
            return;
        }

        // Time accumulates only while animating. After 0.667s in Start the state switches to End.
        _curDelay += Time.deltaTime;
        if (AniStatus == OfflineAniStatus.Start && _curDelay >= _delay)
        {
            AniStatus = OfflineAniStatus.End;
        }
    }

    void runStartAni()
    {
        _curDelay = 0;
        _delay = 0.6666667f;

        GObject[] children = _mainNode.mainNode.chefList.GetChildren();

        // The bonuses of chefs 0 through _runAniIndex are summed onto 1. Example: bonuses 0.1 and
        // 0.2 at index 1 give 1.3, so the label shows _originAddGold × 1.3, while showRate is this
        // chef's 0.2, displayed as "+20%".
        float addition = 1;
        OfflineChefEffectNode cellNode = children[_runAniIndex] as OfflineChefEffectNode;
        ChefData curData = educationData.chefOfflineDatas.ToArray[_runAniIndex];
        float showRate = curData.Config.skillConfig.offlineSkillConfig.addition;

        for (int i = 0; i <= _runAniIndex; i++)
        {
            ChefData data = educationData.chefOfflineDatas.ToArray[i];
            addition += data.Config.skillConfig.offlineSkillConfig.addition;
        }

        double showGold = _originAddGold * addition;

        bool isOver = _runAniIndex == children.Length - 1;
        var titleGraph = _mainNode.mainNode.countLabel;
        // The count label's centre is converted into cellNode's coordinates, then offset by half
        // the chef node's size so the chef's centre lands on the label's centre.
        Vector2 titleCenterPosition = titleGraph.xy + titleGraph.size * 0.5f;
        Vector2 endPosition = _mainNode.mainNode.TransformPoint(titleCenterPosition, cellNode);
        endPosition += cellNode.chefNode.size * (-0.5f);

        cellNode.chefNode.TweenScale(new Vector2(0.5f, 0.5f), 0.3f);
        // When the 0.3s move ends the chef is hidden and the gold effects run; the bump's isOver
        // flag triggers the closing animation after the last chef.
        cellNode.chefNode.TweenMove(endPosition, 0.3f).OnComplete((tweener) => {
            cellNode.chefNode.visible = false;
            runGoldAnimation(showGold, isOver, showRate);
        }).OnUpdate(_ => {
            cellNode.InvalidateBatchingState();
        });
    }

    void runEndAni()
    {
        int limitIndex = educationData.chefOfflineDatas.Count;


        // At the last index the state goes to None and stepping stops. Otherwise the index
        // advances by one and Start restarts the 0.667s wait for the next chef.
        if (_runAniIndex == limitIndex - 1)
        {
            AniStatus = OfflineAniStatus.None;
        }
        else
        {
            if (_runAniIndex + 1 >= limitIndex)
            {
                _runAniIndex = limitIndex - 1;
            }
            else
            {
                _runAniIndex++;
            }
            AniStatus = OfflineAniStatus.Start;
        }

    }

    void runGoldAnimation(double count, bool over, float showRate)
    {
        _mainNode.mainNode.countLabel.text = string.Format(EducationNode.GoldShowString, count.toMPString());

        var titleGraph = _mainNode.mainNode.countLabel;
        Vector2 startPosition = titleGraph.xy + titleGraph.size * 0.5f;

        // Converted to GRoot space because the Spine effect is added to GRoot rather than to the
        // window.
        startPosition = titleGraph.parent.TransformPoint(startPosition, GRoot.inst);

        var ani = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_403", 2f);
        GRoot.inst.AddChild(ani.graph);
        Common.ChangeGraphicsLayer(ani.graph.displayObject,"21");
        ani.graph.xy = startPosition;
        ani.runRemoveActionByAnimation("ui2", true);

        runGoldAnimationEnd(showRate);

        var highlightCell = _mainNode.mainNode.countLabel;

        Sequence sequence = highlightCell.CreateSequence();
        // The pulse lasts 0.133s + 0.533s ≈ 0.667s, the same as _delay in runStartAni.
        sequence.Append(highlightCell.DoTweenScale(Vector2.one * 1.2f, 0.13333334f, true));
        sequence.Append(highlightCell.DoTweenScale(Vector2.one * 1f, 0.53333336f, true));
        sequence.OnComplete(() =>
        {
            if (over)
            {
                // The final showAni plays only for the last chef, then the aniStatus page is reset
                // and quitting is allowed again.
                _mainNode.mainNode.showAni.Play(() =>
                {
                    _mainNode.mainNode.aniStatus.selectedIndex = 0;
                    ProhibitAppQuit = false;
                });
            }
        });

    }

    void runGoldAnimationEnd(float showRate)
    {
        var labelNode = OfflineAniLabelNode.CreateInstance();
        _mainNode.mainNode.AddChild(labelNode);
        labelNode.titleLabel.text = string.Format("+{0}%", showRate * 100);
        labelNode.alpha = 0;
        var nodeCell = _mainNode.mainNode.countLabel;
        Vector2 startPosition = nodeCell.xy + nodeCell.size;
        labelNode.x = startPosition.x + 15;
        labelNode.y = _mainNode.mainNode.tempLabelNode.y;

        // Heights alternate: even indexes rise 55 units and odd ones 165, so consecutive labels
        // sit at different heights.
        float add = 55 + 110 * (_runAniIndex % 2);

        labelNode.TweenMoveY(labelNode.y - add, 0.16666667f).SetEase(EaseType.QuartOut);
        // The label fades in over 1/6s, waits 1.5s, then fades out over 1/3s.
        labelNode.TweenFade(1, 0.16666667f).OnComplete((tweener) => {
            labelNode.TweenFade(0, 0.33333334f).SetDelay(1.5f);
        });
    }
}

/// <summary>
/// Integer status constants 0, 1 and 2.
/// </summary>
public class PiggyBankMainStatus
{
    public const int Empty = 0;
    public const int Normal = 1;
    public const int Full = 2;
};
