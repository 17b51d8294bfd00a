/*
 * Builds the level-up popup. reload fills a reward list from four sources: the level's fixed
 * rewards, circle and plate increases, and the gem-stage rewards. It then picks a window of four
 * stage milestones and sets the bar's four markers and its fill. OnInit must run first, because it
 * creates the reward key and count lists, collects the bar's four reward nodes and hooks the level
 * transition. PlayAni starts that transition, and its showRewardAni label staggers each list
 * cell's animation and then plays tapCloseAni. claimReward passes only the stage rewards of the
 * last reloaded level to the main data.
 */
using FairyGUI;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

namespace LevelUpUI
{
    public class LevelUpMainNode : GComponent
    {
        public const string URL = "ui://i9ryl1xmpvl91";

        /// <summary>
        /// Set by reload. It is true when the stage rewards for the shown level include
        /// resourceGem, and existGold does the same for resourceGold. Both stay false when no stage
        /// config matches the level.
        /// </summary>
        public bool existGem;
        public bool existGold;

        private LevelUpConfig _config;
        private bool _playAni;
        /// <summary>
        /// _rewardKeys and _rewardCounts are parallel lists: entry i of each feeds list cell i in
        /// RewardListRenderer.
        /// </summary>
        private List<string> _rewardKeys;
        private List<double> _rewardCounts;
        /// <summary>
        /// Holds only the matching stage config's reward list. It stays null until reload finds a
        /// stage config, and while it is null claimReward does nothing.
        /// </summary>
        private List<ObjectKeyCount> _rewardList = null;

        /// <summary>
        /// The bar's four milestone markers; in reload, node i shows the i-th chosen stage config.
        /// </summary>
        private List<LevelBarRewardNode> _rewardNodes = new List<LevelBarRewardNode>();

        public Controller aniStatus;
        public GGraph bg;
        public GLabel titleNode;
        public GTextField rewardTipsLabel;
        public GList rewardList;
        public LevelBarNode rewardBarNode;
        public GTextField tapLabel;
        public LevelTitleNode levelNode;
        public GGraph saNode;
        public GButton closeButton;
        public Transition levelNodeAni;
        public Transition tapCloseAni;

        public LevelUpMainNode()
        {
        }

        public void OnInit()
        {
            // Setting numItems in reload calls this renderer once per index, so the lists created
            // below must exist before reload runs.
            this.rewardList.itemRenderer = RewardListRenderer;

            this._rewardKeys = new List<string>();
            this._rewardCounts = new List<double>();

            this._rewardNodes.Clear();
            this._rewardNodes.Add(this.rewardBarNode.rewardNode1);
            this._rewardNodes.Add(this.rewardBarNode.rewardNode2);
            this._rewardNodes.Add(this.rewardBarNode.rewardNode3);
            this._rewardNodes.Add(this.rewardBarNode.rewardNode4);

            // showRewardAni is a label inside levelNodeAni; when PlayAni reaches it, the staggered
            // cell animations start.
            this.levelNodeAni.SetHook("showRewardAni", showRewardAniEvent);
        }

        public void claimReward()
        {
            if (_rewardList == null)
            {
                return;
            }
            EducationUI.EducationNode.Instance.mainData.claimRewardList(_rewardList);
        }

        public void reload(int level, bool playAni)
        {
            this._playAni = playAni;
            
            this.levelNode.userLevelLabel.text = level.ToString();

            // Indexed directly by level, so the level must be a valid key in levelUpConfigs.
            _config = DataHandler<UserDataHandler>.Instance.levelUpConfigs[level];

            // Cells appear in this order: fixed config rewards, then circle, then plate, then
            // stage rewards.
            foreach (KeyValuePair<string, int> reward in _config.rewards)
            {
                this._rewardKeys.Add(reward.Key);
                this._rewardCounts.Add(reward.Value);
            }

            // Circle and plate cells are added only for a positive increase over the previous
            // level; zero or negative adds nothing.
            int circleDiff = EducationUI.EducationNode.Instance.mainData.getPrevCircleDiff(level);
            if (circleDiff > 0)
            {
                this._rewardKeys.Add("circle");
                this._rewardCounts.Add(circleDiff);
            }

            int plateDiff = EducationUI.EducationNode.Instance.mainData.getPlatePrevCountDiff(level);
            if (plateDiff > 0)
            {
                this._rewardKeys.Add("plate");
                this._rewardCounts.Add(plateDiff);
            }

            existGem = false;
            existGold = false;

            var levelStageConfigs = DataHandler<UserDataHandler>.Instance.levelUpStageConfigList;
            // At most one stage config is used: Find returns the first one whose level equals this
            // level, or null.
            LevelUpStageConfig config = levelStageConfigs.Find((x) => { return x.level == level; });
            if (config != null )
            {
                foreach (ObjectKeyCount rewardItem in config.rewards)
                {
                    _rewardKeys.Add(rewardItem.Key);
                    _rewardCounts.Add(rewardItem.Count);

                    if (rewardItem.Key == "resourceGold")
                    {
                        existGold = true;
                    }
                    if (rewardItem.Key == "resourceGem")
                    {
                        existGem = true;
                    }
                }
                _rewardList = config.rewards;
            }

            this.rewardList.numItems = this._rewardKeys.Count;
            // The tips label is hidden when no reward of any kind was added.
            this.rewardTipsLabel.visible = this._rewardKeys.Count > 0;

            // Level 1 is always the bar's first milestone, with gems or not, so the window search
            // always has a low anchor.
            var levelStageConfigGems = levelStageConfigs.FindAll((x) => { return x.existGem || x.level == 1; });

            // Sorted by ascending level so that consecutive entries form milestone windows.
            levelStageConfigGems.Sort((x, y) => { return x.level.CompareTo(y.level); } ) ;

            // 显示规则
            List<LevelUpStageConfig> levelUpStageConfigs = new List<LevelUpStageConfig>();
            //find start begin
            bool findBegin = false;
            bool gotoEnd = false;
            var beginIndex = 0;
            
            // Windows of four entries share their end point: indexes 0-3, then 3-6, and so on.
            // Example with stage levels 1,5,10,15,20,25,30,35 (Count 8): level 12 falls in 1..15
            // and takes entries 0-3. Level 22 misses 0-3, moves to 3-6 (15..30) and takes it.
            // Level 33 misses 3-6; then 6+3 >= 7, so beginIndex becomes 4 and gotoEnd forces
            // entries 4-7 on the next pass.
            while (!findBegin)
            {
                var index = beginIndex;
                var endIndex = beginIndex + 3;
                
                var beginConfig = levelStageConfigGems.objectValue(index);
                var endConfig = levelStageConfigGems.objectValue(endIndex);

                if (level >= beginConfig.level && level <= endConfig.level || gotoEnd)
                {
                    for (var i = index; i <= endIndex; i ++)
                    {
                        levelUpStageConfigs.Add(levelStageConfigGems.objectValue(i));
                    }
                    findBegin = true;
                }
                
                beginIndex = endIndex;

                // Once the next window would reach or pass the last entry, the search snaps to the
                // final four entries and accepts them on the next pass. This ends the loop even
                // for levels above every milestone.
                if (beginIndex + 3 >= levelStageConfigGems.Count - 1)
                {
                    beginIndex = levelStageConfigGems.Count - 4;
                    gotoEnd = true;
                }
            }

            int listIndex = 0;
            int showRewardCount = 0;
            foreach (LevelBarRewardNode rewardNode in this._rewardNodes)
            {
                var levelUpStageConfig = levelUpStageConfigs.objectValue(listIndex);
                // The level-1 entry uses its own page and always counts as reached. Other entries
                // show the reached state (index 1) when they are at or below the current level.
                if (levelUpStageConfig.level == 1)
                {
                    rewardNode.rewardLabel.text = string.Format(Common.LocalizedStringForKey("Lv.{0}", true), levelUpStageConfig.level);
                    rewardNode.rewardNode.getStatus.selectedPage = "level1";
                    showRewardCount += 1;
                }
                else
                {
                    rewardNode.rewardLabel.text = string.Format(Common.LocalizedStringForKey("Lv.{0}", true), levelUpStageConfig.level);
                    if ( levelUpStageConfig.level <= level)
                    {
                        rewardNode.rewardNode.getStatus.selectedIndex = 1;
                        showRewardCount += 1;
                    }
                    else
                    {
                        rewardNode.rewardNode.getStatus.selectedIndex = 0;
                    }
                }
                
                listIndex += 1;
            }

            // showRewardCount is the number of reached milestones, so the level lies between
            // milestone count-1 and milestone count. The fill maps that segment to a fixed range:
            // 10-20, 40-60, 75-95, or 100 when all four are reached. Example with milestones
            // 1,5,10,15 at level 12: count 3, before 12-10=2, after 15-10=5, t 0.4, fill 75+8=83.
            float rewardBarValue = 0;

            if (showRewardCount == 1)
            {
                var before = level - levelUpStageConfigs[0].level;
                var after =  levelUpStageConfigs[1].level - levelUpStageConfigs[0].level;
                var t = (float)before / (float)after;
                var b = t * 10;
                rewardBarValue = 10 + b;
            }
            else if (showRewardCount == 2)
            {
                var before = level - levelUpStageConfigs[1].level;
                var after = levelUpStageConfigs[2].level - levelUpStageConfigs[1].level;
                var t = (float)before / (float)after;
                var b = t * 20;
                rewardBarValue = 40 + b;
            }
            else if (showRewardCount == 3)
            {
                var before = level - levelUpStageConfigs[2].level;
                var after = levelUpStageConfigs[3].level - levelUpStageConfigs[2].level;
                var t = (float)before / (float)after;
                var b = t * 20;
                rewardBarValue = 75 + b;
            }
            else
            {
                rewardBarValue = 100;
            }
            rewardBarNode.bgBar.value = rewardBarValue;
        }

        /// <summary>
        /// Reads entry index from the parallel lists. Gem and gold use the resource layout and
        /// every other key the normal layout. There, plate and circle pick icon index 1 and 0, and
        /// other keys keep whatever icon page the cell already had.
        /// </summary>
        private void RewardListRenderer(int index, GObject obj)
        {
            var key = this._rewardKeys[index];
            var count = this._rewardCounts[index];

            var node = obj as LevelUpRewardCellNode;
            if (key == "resourceGem")
            {
                node.status.selectedPage = "resource";
                node.resourceNode.iconStatus.selectedPage = "gem";
                node.resourceNode.countLabel.text = string.Format("+{0}", count);
            }
            else if (key == "resourceGold")
            {
                node.status.selectedPage = "resource";
                node.resourceNode.iconStatus.selectedPage = "gold";
                // Only gold goes through toMPString for its count; the other cells print the raw
                // double.
                node.resourceNode.countLabel.text = string.Format("+{0}", count.toMPString());
            }
            else
            {
                node.status.selectedPage = "normal";
                var normalNode = node.normalNode as CommonUI.LevelRewardNode;
                if (key == "plate")
                {
                    normalNode.iconStatus.selectedIndex = 1;
                }
                else if (key == "circle")
                {
                    normalNode.iconStatus.selectedIndex = 0;
                }
                normalNode.cornerStatus.selectedIndex = 1;
                normalNode.countLabel.text = string.Format("+{0}", count);
            }

            // Cells start on their animated state only when reload was called with playAni true.
            node.aniStatus.selectedIndex = this._playAni ? 1 : 0;
        }

        public void PlayAni()
        {
            // Attaches a Spine effect to saNode and plays it once, before the level transition
            // starts.
            SkeletonAnimation sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_410", 2, saNode);
            sa.setAnimation("ui1", false);

            levelNodeAni.Play();
        }

        private void showRewardAniEvent()
        {
            // Each cell starts about 0.233 s after the previous one; with three cells the delays
            // are 0, 0.233 and 0.467 s.
            var delayDuration = 0.23333333f;
            var delay = 0f;

            var listRewardIndex = 1;
            var c = this.rewardList.numItems;

            foreach (GObject node in this.rewardList.GetChildren())
            {
                var cellNode = node as LevelUpRewardCellNode;
                // Only the cell whose position equals numItems chains tapCloseAni when it
                // finishes. With no cells, nothing here plays tapCloseAni.
                if (listRewardIndex == c)
                {
                    cellNode.ani.Play(1, delay, () => {
                        this.tapCloseAni.Play();
                    });
                }
                else
                {
                    cellNode.ani.Play(1, delay);
                }
                delay += delayDuration;

                listRewardIndex += 1;
            }
        }

        public static LevelUpMainNode CreateInstance()
        {
            return (LevelUpMainNode)UIPackage.CreateObject("LevelUpUI", "LevelUpMainNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // These indexes follow the component's child, controller and transition order, so
            // reordering children in the UI package breaks these casts.
            this.aniStatus = this.GetControllerAt(0);
            this.bg = (GGraph)this.GetChildAt(0);
            this.titleNode = (GLabel)this.GetChildAt(1);
            this.rewardTipsLabel = (GTextField)this.GetChildAt(2);
            this.rewardList = (GList)this.GetChildAt(3);
            this.rewardBarNode = (LevelBarNode)this.GetChildAt(4);
            this.tapLabel = (GTextField)this.GetChildAt(5);
            this.levelNode = (LevelTitleNode)this.GetChildAt(6);
            this.saNode = (GGraph)this.GetChildAt(7);
            this.closeButton = (GButton)this.GetChildAt(8);
            this.levelNodeAni = this.GetTransitionAt(0);
            this.tapCloseAni = this.GetTransitionAt(1);
        }
    }
}
