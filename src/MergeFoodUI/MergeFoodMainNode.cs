/*
 * Shows the new-food popup after a merge. reload fills the name, level, price and popularity bars,
 * and loads the previous food's icon into two hidden merge sprites. PlayAniEvent starts a Spine
 * path animation and the showAni transition. While that plays, OnUpdate moves the two sprites to
 * the path's food1 and food2 bones each frame, until the transition's mergeEvent hook hides them
 * and starts the merge effects. The share button captures a screenshot, shares it and grants the
 * gem reward at most once per reload.
 */
using FairyGUI;
using System;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace MergeFoodUI
{
    public class MergeFoodMainNode : GComponent
    {
        public const string URL = "ui://i3j9afomowqk1";
        private SkeletonAnimation _pathSa;
        private SkeletonAnimation _turnedSa;
        private SkeletonAnimation _effectSa;
        private SkeletonAnimation _effectUpSa;
        private SkeletonAnimation _fireworksSa;

        /// <summary>
        /// Both bones are looked up from _pathSa on the first update after play starts and are then
        /// reused.
        /// </summary>
        private Bone _foodBone1;
        private Bone _foodBone2;

        private bool _playing;

        /// <summary>
        /// Gates the share button; reload sets it to false when the intro animation is to play.
        /// </summary>
        public bool CanShare = false;
        private PlayCompleteCallback _onComplete;
        /// <summary>
        /// Set once the share reward is paid, so further shares after the same reload pay nothing.
        /// </summary>
        public bool GetRewardStatus = false;

        public Controller aniStatus;
        public GGraph bg;
        public GLabel titleNode;
        public GGraph mergeTurnedSaNode;
        public GLoader foodIcon;
        public GTextField foodNameLabel;
        public MergeFoodLevelNode levelNode;
        public NextFoodNode nextNode;
        public FoodAttributeNode popularityNode;
        public FoodAttributeNode priceNode;
        public FacebookShareBtn shareBtn;
        public GTextField tapLabel;
        public GLoader mergeFood1;
        public GLoader mergeFood2;
        public GGraph mergePathSaNode;
        public GGraph mergeEffectSaNode;
        public GGraph mergeFireworksSaNode;
        public GGraph mergeEffectSaUpNode;
        public GButton closeButton;
        public Transition showAni;

        public MergeFoodMainNode()
        {
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            this.shareBtn.onClick.Add(this.shareBtnEvent);

            this.showAni.SetHook("mergeEvent", this.MergeEvent);
            this.showAni.SetHook("wenanEvent", this.WenanEvent);
            // The label shows the same gem count that GetShareReward later adds.
            this.shareBtn.gemLabel.text = string.Format("+ {0}", DataHandler<FacebookAdditionDataHandler>.Instance.FoodShareObjectKeyCount.Count);
            // The button is hidden while a guide runs; this is checked only when the component is
            // built.
            this.shareBtn.visible = !DataHandler<GuideDataHandler>.Instance.IsGuiding;
        }

        public void reload(int foodId, bool playAni = false)
        {
            this.GetRewardStatus = false;
            this.CanShare = !playAni;
            this.aniStatus.selectedIndex = playAni ? 1 : 0;

            this.shareBtn.socialStatus.selectedPage = DataHandler<UserBaseDataHandler>.Instance.SocialType;

            var mainData = EducationUI.EducationNode.Instance.mainData;
            var foodData = mainData.getFoodUIData(foodId);
            // Two of the previous food merge into this one. Food 1 or lower has no previous food,
            // so it uses itself. Example: foodId 5 shows food 4 twice, and foodId 1 shows food 1.
            var prevFoodId = foodId - 1;
            if (prevFoodId <= 0)
            {
                prevFoodId = foodId;
            }
            var prevFoodData = mainData.getFoodUIData(prevFoodId);
            this.mergeFood1.url = prevFoodData.objectConfig.FullUrl;
            this.mergeFood2.url = prevFoodData.objectConfig.FullUrl;

            // The merge sprites stay hidden until PlayAniEvent shows them.
            this.mergeFood1.visible = false;
            this.mergeFood2.visible = false;
            this.foodNameLabel.text = foodData.name;
            this.levelNode.levelLabel.text = foodId.ToString();
            this.priceNode.bar.value = foodData.priceValue;
            this.popularityNode.bar.value = foodData.popularityValue;
            this.foodIcon.url = foodData.objectConfig.FullUrl;

            // Bone tracking in OnUpdate stays off until PlayAniEvent runs.
            this._playing = false;
        }

        public void PlayAniEvent(PlayCompleteCallback onComplete)
        {
            this._onComplete = onComplete;
            this._playing = true;
            
            this._pathSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_409", 2, this.mergePathSaNode);
            this._pathSa.setAnimation("ui1", false);
            
            this.mergeFood1.visible = true;
            this.mergeFood2.visible = true;
            
            // onComplete runs when showAni finishes; the mergeEvent and wenanEvent hooks fire
            // earlier, at their labels.
            this.showAni.Play(this._onComplete);
            
            TapticEngine.TriggerError();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // There is nothing to track before PlayAniEvent creates _pathSa.
            if (!this._playing)
            {
                return;
            }

            if (this._foodBone1 == null)
            {
                this._foodBone1 = this._pathSa.getBoneByName("food1");
            }

            if (this._foodBone2 == null)
            {
                this._foodBone2 = this._pathSa.getBoneByName("food2");
            }

            // Visibility also switches tracking: once MergeEvent hides the sprites, their
            // positions stop updating.
            if (mergeFood1.visible)
            {
                var foodBone1Position = this._pathSa.getBonePosition(this._pathSa.graph, this._foodBone1);
                this.mergeFood1.xy = foodBone1Position;
            }


            if (mergeFood2.visible)
            {
                var foodBone2Position = this._pathSa.getBonePosition(this._pathSa.graph, this._foodBone2);
                this.mergeFood2.xy = foodBone2Position;
            }
        }

        private void MergeEvent()
        {
            this.mergeFood1.visible = false;
            this.mergeFood2.visible = false;

            // The turned and upper effects loop (true), while the burst effect and the fireworks
            // play once.
            this._turnedSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_411", 2, this.mergeTurnedSaNode);
            this._turnedSa.setAnimation("ui2", true);

            this._effectUpSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_411", 2, this.mergeEffectSaUpNode);
            this._effectUpSa.setAnimation("ui3", true);

            this._effectSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_403", 2, this.mergeEffectSaNode);
            this._effectSa.setAnimation("ui2", false);

            this._fireworksSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_410", 2, this.mergeFireworksSaNode);
            this._fireworksSa.setAnimation("ui1", false);
        }

        private void WenanEvent()
        {
        }

        private void shareBtnEvent()
        {
            if (!CanShare)
            {
                return;
            }

            // The reward is granted only inside the screenshot callback, after the share call and
            // after the texture is destroyed.
            ShareScreenshotsTextHelper.Screenshots(this, texture2D =>
            {
                GameLib.ShareUtil.ShareImage(Common.LocalizedStringForKey("ShareImageTitle", true), Common.LocalizedStringForKey("ShareImageMessage", true), texture2D);
                GameSDK.ChannelManager.Instance.TrackingShare(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "share_new_food");
                UnityEngine.Object.Destroy(texture2D);
                texture2D = null;

                Common.Log("ShareScreenshotsTextHelper 截图成功");

                GetShareReward();
            });
        }

        private void GetShareReward()
        {
            if (GetRewardStatus)
            {
                return;
            }

            GetRewardStatus = true;

            EducationUI.EducationNode.Instance.mainData.addGem(DataHandler<FacebookAdditionDataHandler>.Instance.FoodShareObjectKeyCount.Count);
            // Hides the reward hint so the reward is not offered again.
            this.shareBtn.rewardGroup.visible = false;
        }

        public static MergeFoodMainNode CreateInstance()
        {
            return (MergeFoodMainNode)UIPackage.CreateObject("MergeFoodUI", "MergeFoodMainNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.aniStatus = this.GetControllerAt(0);
            this.bg = (GGraph)this.GetChildAt(0);
            this.titleNode = (GLabel)this.GetChildAt(1);
            this.mergeTurnedSaNode = (GGraph)this.GetChildAt(2);
            this.foodIcon = (GLoader)this.GetChildAt(3);
            this.foodNameLabel = (GTextField)this.GetChildAt(4);
            this.levelNode = (MergeFoodLevelNode)this.GetChildAt(5);
            this.nextNode = (NextFoodNode)this.GetChildAt(6);
            this.popularityNode = (FoodAttributeNode)this.GetChildAt(7);
            this.priceNode = (FoodAttributeNode)this.GetChildAt(8);
            this.shareBtn = (FacebookShareBtn)this.GetChildAt(9);
            this.tapLabel = (GTextField)this.GetChildAt(10);
            this.mergeFood1 = (GLoader)this.GetChildAt(11);
            this.mergeFood2 = (GLoader)this.GetChildAt(12);
            this.mergePathSaNode = (GGraph)this.GetChildAt(13);
            this.mergeEffectSaNode = (GGraph)this.GetChildAt(14);
            this.mergeFireworksSaNode = (GGraph)this.GetChildAt(15);
            this.mergeEffectSaUpNode = (GGraph)this.GetChildAt(16);
            this.closeButton = (GButton)this.GetChildAt(17);
            this.showAni = this.GetTransitionAt(0);
        }
    }
}
