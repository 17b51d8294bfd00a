/*
 * A side button whose look and click action depend on the id and gourmetConfig of the data given
 * to reloadData. Ids 1 to 4 select fixed pages (rank, time prop, vip, turntable) and open the
 * matching windows. Other data with a gourmetConfig shows a gourmet icon that moves through the
 * show, standby and leave transitions according to rightPlayedStatus. Each frame OnUpdate
 * refreshes either the turntable counter and refresh timer for id 4 or the gourmet stay countdown.
 * The leave path ends by handing the id to EducationNode.UpdateDisappearRightButtonUIData.
 */
using FairyGUI;
using FairyGUI.Utils;
using Spine.Unity;
using UnityEngine;

namespace EducationUI
{
    public class RightButton : GButton
    {
        /// <summary>
        /// Stays null until reloadData runs; while it is null, clicks and OnUpdate do nothing.
        /// </summary>
        public RightButtonUIData uidata;
        public Controller aniStatus;
        public RightCellNode cellNode;
        public GTextField timeLabel;
        public GGraph tipGraph;
        public Transition showAni;
        public Transition standbyAni;
        public Transition leaveAni;
        public const string URL = "ui://i5c3g3lshauttadivo";
        // The height from the layout, kept while the show and leave transitions change the size.
        public float initHeight { get; private set; }

        /// <summary>
        /// The gourmet icon inside cellNode; the `as` cast leaves it null if gourmetNode is of
        /// another type.
        /// </summary>
        private ButtonUI.GastronomeButton _iconNode;
        
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            awake();
        }

        public override void Dispose()
        {
            onGObjectDestroy();

            base.Dispose();
        }

        private void awake()
        {
            // The height is read before any transition has played.
            initHeight = height;
            _iconNode = cellNode.gourmetNode as ButtonUI.GastronomeButton;
            timeLabel.visible = false;
            // The graph is at scale 1 while the Spine animation is created inside it, and is
            // shrunk to half only after that.
            tipGraph.scale = new Vector2(1, 1);
            var tipSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_414", 2, tipGraph);
            tipSa.setAnimation("ui2");
            tipGraph.scale = new Vector2(0.5f, 0.5f);
            tipGraph.visible = false;
            
            onClick.Add(rightBtnEvent);
        }

        private void rightBtnEvent()
        {
            if (uidata == null)
            {
                return;
            }

            // This check comes first. A gourmet item opens its window only once standby is reached
            // (ShowInEnd); in other states the click falls through to the id checks.
            if (uidata.gourmetConfig != null && uidata.rightPlayedStatus == RightPlayedStatus.ShowInEnd)
            {
                var win = new GastronomeWindow(uidata.gourmetConfig, cellNode);
                SingletonData<PopupManager>.Instance.ShowWindow(win);
                return;
            }
            
            if (uidata.id == 1)
            {
                var rankWindow = new RankWindow();
                SingletonData<PopupManager>.Instance.ShowWindow(rankWindow);
                return;
            }
            if (uidata.id == 2)
            {
                var timePropWindow = new TimePropWindow();
                SingletonData<PopupManager>.Instance.ShowWindow(timePropWindow);
                return;
            }
            if (uidata.id == 3)
            {
                var vipWindow = new BoostWindow();
                SingletonData<PopupManager>.Instance.ShowWindow(vipWindow);
                return;
            }
            if (uidata.id == 4)
            {
                // The guide notification is posted before the turntable window opens.
                GuideDataHandler.PostNotification("TurntableBtnNotification");
                var win = new TurntableWindow();
                SingletonData<PopupManager>.Instance.ShowWindow(win);
                return;
            }
        }

        private void onGObjectDestroy()
        {

        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (uidata == null)
            {
                return;
            }
            if (uidata.id == 4)
            {
                var currentCount = EducationNode.Instance.mainData.turntableData.currentCount;
                var limitCount = EducationNode.Instance.mainData.turntableData.config.limitCount;
                // Below the limit the timer shows; at exactly the limit the tip shows; above it
                // both are hidden. For example, 2/3 shows the timer and 3/3 shows the tip.
                if (currentCount < limitCount)
                {
                    timeLabel.visible = true;
                }
                else
                {
                    timeLabel.visible = false;
                }
                tipGraph.visible = currentCount == limitCount;
                cellNode.titleLabel1.text = $"({currentCount}/{limitCount})";
                var str = DateTimeFormatter.ClockHour.GetFormatString(EducationNode.Instance.mainData.turntableData.refreshRemainTime);
                timeLabel.text = str;
            }
            else
            {
                if (uidata.gourmetConfig == null)
                {
                    return;
                }
                // The countdown is only written on page 0 (standby); PlayleaveAni switches to page
                // 1, which stops these updates.
                if (aniStatus.selectedIndex != 0)
                {
                    return;
                }

                var remainTime = EducationNode.Instance.mainData.gourmetStayDelay;

                // A remaining time of zero leaves the last shown text in place.
                if (FloatConvert.isZero(remainTime))
                {
                    return;
                }

                // The cast to int drops the fractional part before formatting.
                timeLabel.text = DateTimeFormatter.ClockMinute.GetFormatString((int) remainTime);
            }
        }
        
        public void reloadData(RightButtonUIData data)
        {
            uidata = data;

            // Running transitions are stopped, so a reused button does not keep playing the
            // animation of its previous item.
            if (standbyAni.playing)
            {
                standbyAni.Stop(false, false);
            }

            if (leaveAni.playing)
            {
                leaveAni.Stop(false, false);
            }

            if (showAni.playing)
            {
                showAni.Stop(false, false);
            }

            // Switching to page 1 and then back to 0 makes sure page 0 is entered again even when
            // it was already selected.
            aniStatus.selectedIndex = 1;
            aniStatus.selectedIndex = 0;
            
            // Defaults for every item: the gourmet page, with the timer, counter and tip hidden.
            // The id branches below only turn on what they need.
            cellNode.status.selectedPage = "gourmet";
            timeLabel.visible = false;
            cellNode.titleLabel1.visible = false;
            tipGraph.visible = false;
            
            if (uidata.id == 3)
            {
                cellNode.status.selectedPage = "vip";
            }
            else if (uidata.id == 1)
            {
                cellNode.status.selectedPage = "rank";
            }
            else if (uidata.id == 2)
            {
                cellNode.status.selectedPage = "timeProp";
            }
            else if (uidata.id == 4)
            {
                cellNode.status.selectedPage = "turntable";
                cellNode.titleLabel1.visible = true;
                var currentCount = EducationNode.Instance.mainData.turntableData.currentCount;
                var limitCount = EducationNode.Instance.mainData.turntableData.config.limitCount;
                if (currentCount < limitCount)
                {
                    timeLabel.visible = true;
                }
                else if (currentCount == limitCount)
                {
                    tipGraph.visible = true;
                }
                cellNode.titleLabel1.text = $"({currentCount}/{limitCount})";
            }
            else if (uidata.gourmetConfig != null)
            {
                _iconNode.iconNode.iconNode.url = uidata.objectConfig.FullUrl;

                // Both show states lead to the looping standby, and PlayStandbyAni records
                // ShowInEnd.
                if (uidata.rightPlayedStatus ==
                         RightPlayedStatus.ShowInStart ||
                    uidata.rightPlayedStatus == RightPlayedStatus.ShowInEnd)
                {
                    PlayStandbyAni();
                }
                else if (uidata.rightPlayedStatus == RightPlayedStatus.LeaveStart)
                {
                    // The status moves to LeaveEnd before the transition plays, so a later reload
                    // skips straight to PlayleaveAni. The same method also runs as the completion
                    // callback here.
                    uidata.rightPlayedStatus = RightPlayedStatus.LeaveEnd;
                    leaveAni.Play(PlayleaveAni);
                }
                else if(uidata.rightPlayedStatus == RightPlayedStatus.LeaveEnd)
                {
                    PlayleaveAni();
                }
            }
        }

        private void PlayStandbyAni()
        {
            if (uidata.gourmetConfig == null)
            {
                return;
            }
            uidata.rightPlayedStatus = RightPlayedStatus.ShowInEnd;
            timeLabel.visible = true;
            aniStatus.selectedIndex = 0;
            // The very large repeat count keeps the standby transition looping.
            standbyAni.Play(9999999, 0f, null);
        }

        private void PlayleaveAni()
        {
            // Page 1 marks the button as leaving, which stops the countdown in OnUpdate.
            aniStatus.selectedIndex = 1;
            EducationNode.Instance.UpdateDisappearRightButtonUIData(uidata.id);
        }

        public static RightButton CreateInstance()
        {
            return (RightButton)UIPackage.CreateObject("EducationUI", "RightButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            aniStatus = GetControllerAt(0);
            cellNode = (RightCellNode)GetChildAt(0);
            timeLabel = (GTextField)GetChildAt(1);
            tipGraph = (GGraph)GetChildAt(2);
            showAni = GetTransitionAt(0);
            standbyAni = GetTransitionAt(1);
            leaveAni = GetTransitionAt(2);
        }
    }
}
