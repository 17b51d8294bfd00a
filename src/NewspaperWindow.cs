/*
 * Popup that presents one newspaper entry and its reward. The constructor suspends gold and gem UI
 * reloads. OnInit fills the labels from the entry's config, picks the reward page from the first
 * reward key and describes the entry returned as next by the newspaper data handler. OnShown
 * chains the title, user name and panel animations before enabling the claim button, which is
 * wired to CloseBtnEvent. Closing restores the reloads, plays the matching resource animation,
 * claims the reward and then runs the base close.
 */
using FairyGUI;
using GameSDK;
using NewspaperUI;
using UnityEngine;
using EducationUI;
using DG.Tweening;

public class NewspaperWindow : PopupWindow<NewspaperMainNode>
{
    BaseUISource _uiSource;
    NewspaperData _newspaperData;
    ObjectKeyCount _objectKey;

    public NewspaperWindow(NewspaperData newspaperData)
    {
        _uiSource = new BaseUISource(true, "NewspaperUI");
        AddUISource(_uiSource);
        PackageName = "NewspaperUI";
        ResourceName = "NewspaperMainNode";

        PopupWindowSFX = "MergeFoodPopupWindow";
        BackgroundAlpha = 0.6f;

        _newspaperData = newspaperData;

        EducationNode.Instance.StopReloadResourceGoldUI = true;
        EducationNode.Instance.StopReloadResourceGemUI = true;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void DoShowAnimation()
    {
        // Title and user name start at zero scale, so they stay hidden until their show animations
        // run in OnShown.
        _mainNode.mainNode.contentTitleLabel.scale = Vector2.zero;
        _mainNode.mainNode.userNameLabel.scale = Vector2.zero;
        base.DoShowAnimation();
    }

    /// <summary>
    /// The window scales from 0.8 to 1.2 in 0.125s while fading in over 1/6s, then settles to 1 in
    /// about 0.208s. The second scale is appended after the longer fade, so the total is about
    /// 0.167 + 0.208 = 0.375s, stored in DoShowAnimationTime.
    /// </summary>
    protected override void NormalShowAnimation(TweenCallback callback)
    {
        SetPivot(0.5f, 0.5f);
        SetScale(0.8f, 0.8f);
        alpha = 0;

        Sequence sequence = this.CreateSequence();

        sequence.Append(this.DoTweenScale(Vector2.one * 1.2f, 0.125f, true));
        sequence.Join(this.DoTweenFade(1, 1.0f/6.0f, true));
        sequence.Append(this.DoTweenScale(Vector2.one, 0.20833333f, true));
        sequence.OnComplete(callback);

        sequence.OnUpdate(()=>{
            // Batching is invalidated every frame so the scaled and fading content is redrawn
            // while the tween runs.
            InvalidateBatchingState();
        });
        DoShowAnimationTime = sequence.Duration();
    }


    protected override void OnShown()
    {
        base.OnShown();

        _mainNode.mainNode.contentTitleShowAni.Play(()=>{
            _mainNode.mainNode.userNameShowAni.Play(() =>{
                _mainNode.showAni.Play(() => {
                    _mainNode.getBtn.touchable = true;
                });
            });
            // The Spine effect is created once the title animation completes, placed 70 units
            // below the node's centre and set to play "ui1".
            var sk = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_410", 2f);
            _mainNode.AddChild(sk.graph);
            sk.graph.xy = _mainNode.size * 0.5f + new Vector2(0,70);
            sk.runRemoveActionByAnimation("ui1", true);
        });

    }

    protected override void OnInit()
    {
        base.OnInit();

        _mainNode.aniStatus.selectedIndex = 1;

        _mainNode.mainNode.avatarNode.ReloadFacebookData();
        // The claim button becomes touchable only at the end of the OnShown animation chain.
        _mainNode.getBtn.onClick.Add(CloseBtnEvent);

        // Only the first reward of the config is shown and later animated. Keys other than
        // resourceGold and resourceGem keep the default reward page but still get the count label.
        _objectKey = ConfigHandler<RewardDataHandler>.Instance.GetFirstReward(_newspaperData.config.RewardId);
        if (_objectKey != null)
        {
            if (_objectKey.Key == "resourceGold")
            {
                _mainNode.mainNode.rewardNode.status.selectedPage = "gold";
            }
            else if (_objectKey.Key == "resourceGem")
            {
                _mainNode.mainNode.rewardNode.status.selectedPage = "gem";
            }


            _mainNode.mainNode.rewardNode.countLabel.text = string.Format("+ {0}", _objectKey.Count.toMPString());
        }

        _mainNode.mainNode.orderLabel.text = _newspaperData.id.ToString();
        _mainNode.mainNode.contentTitleLabel.text = Common.LocalizedStringForKey(_newspaperData.config.Title);
        _mainNode.mainNode.userNameLabel.text = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.restaurantName;
        _mainNode.mainNode.contentLabel.contentLabel.text = Common.LocalizedStringForKey(_newspaperData.config.Desc);

        // The next entry is compared by id. When the handler returns an entry with the same id as
        // this one, the tips label falls back to the encouragement text.
        NewspaperData nextdata = DataHandler<NewspaperDataHandler>.Instance.getNextData(_newspaperData, _newspaperData);
        if (nextdata.type == NewspaperType.Level)
        {
            _mainNode.mainNode.status.selectedPage = "level";
            // For level entries, the target player level appears both in the tip and in the level
            // node.
            _mainNode.mainNode.nextTipsLabel.text = string.Format(Common.LocalizedStringForKey("The next selection will be held at player level {0}"), nextdata.config.Level);
            _mainNode.mainNode.nextLevelNode.levelLabel.text = nextdata.config.Level.ToString();

            if (nextdata.id == _newspaperData.id)
            {
                _mainNode.mainNode.nextTipsLabel.text = Common.LocalizedStringForKey("Merge more dishes! Come on!");
            }
        }
        else if (nextdata.type == NewspaperType.Food)
        {
            _mainNode.mainNode.status.selectedPage = "food";

            if (nextdata.id == _newspaperData.id)
            {
                _mainNode.mainNode.nextTipsLabel.text = Common.LocalizedStringForKey("Merge more dishes! Come on!");
            }
            else
            {
                FoodUIData foodUIData = educationData.getFoodUIData(nextdata.config.FoodId);
                _mainNode.mainNode.nextTipsLabel.text = string.Format(Common.LocalizedStringForKey("Make {0} lv.{1} dishes in your restaurant."), nextdata.config.FoodCount, foodUIData.name);
            }
        }
    }
    public override void CloseBtnEvent()
    {
        EducationUI.EducationNode.Instance.StopReloadResourceGoldUI = false;
        EducationUI.EducationNode.Instance.StopReloadResourceGemUI = false;
        // The resource animation and haptic pulse run only when OnInit found a reward.
        if (_objectKey != null)
        {
            if (_objectKey.Key == "resourceGold")
            {
                EducationUI.EducationNode.Instance.runGoldAnimation();
            }
            else if (_objectKey.Key == "resourceGem")
            {
                EducationUI.EducationNode.Instance.runGemAnimation();
            }
			TapticEngine.TriggerError();
        }

        // The reward is claimed before the base close runs.
        EducationUI.EducationNode.Instance.mainData.claimNewspaperReward(_newspaperData);

        base.CloseBtnEvent();
    }
}
