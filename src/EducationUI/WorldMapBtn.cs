/*
 * A world map button showing the most recently unlocked event from mainData. ReloadView
 * unsubscribes from the previous EventData and fetches the latest one. When that is an event with
 * status 2, it turns on the tip and subscribes to the event's unlock update and unlock over
 * notifications. Updates refresh the remaining-time label, and the over notification hides the
 * timer and reloads. SetAlpha moves the tip far away while the button is fully transparent.
 * Dispose drops the subscriptions.
 */
using CommonUI;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI
{
    public class WorldMapBtn : GButton
    {
        public EventData eventData;
        public Controller activateStatus;
        public EduCommonBtn bg;
        public GLabel iconNode;
        public GGraph tipGraph;
        public GComponent timeNode;
        public const string URL = "ui://i5c3g3lsl6xwtadive";
        /// <summary>
        /// The tip's position in the layout, saved so SetAlpha can put it back.
        /// </summary>
        private Vector2 _tipGraphXY;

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
            // The position is saved before SetAlpha can move the tip.
            _tipGraphXY = tipGraph.xy;
            var tipSa = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_414", 2, tipGraph);
            tipSa.setAnimation("ui2");
            HadTips(false);
        }

        private void HadTips(bool hadTips)
        {
            tipGraph.visible = hadTips;
            activateStatus.selectedIndex = hadTips ? 1 : 0;
            // Handlers are only attached when the tip is shown. The update handler also runs once
            // here so the label is filled at once. Detaching is left to ReloadView and
            // onGObjectDestroy.
            if (hadTips)
            {
                eventData.onEventUnlockOverEvent += onEventUnlockOverEvent;
                eventData.onEventUnlockUpdateEvent += onEventUnlockUpdateEvent;
                onEventUnlockUpdateEvent();
            }
        }

        public void ReloadView()
        {
            if (eventData != null)
            {
                // The handlers are removed from the old data before replacing it, so they neither
                // pile up nor stay on stale data.
                eventData.onEventUnlockOverEvent -= onEventUnlockOverEvent;
                eventData.onEventUnlockUpdateEvent -= onEventUnlockUpdateEvent;
            }
            
            eventData = EducationNode.Instance.mainData.GetLastUnlockEventData();

            // For a non-event the tip is turned off and the icon and text keep their previous
            // values.
            if (!eventData.isEvent)
            {
                HadTips(false);
                return;
            }

            HadTips(eventData.status == 2);
            iconNode.icon = eventData.uiData.objectConfig.FullUrl;
            iconNode.text = eventData.uiData.name;
        }

        public void SetAlpha(float alpha)
        {
            this.alpha = alpha;
            if (this.alpha == 0)
            {
                // The tip is pushed far off by scaling its saved position by 10000 instead of
                // hiding it, which leaves its visible flag unchanged.
                tipGraph.xy = _tipGraphXY * 10000;
            }
            else
            {
                tipGraph.xy = _tipGraphXY;
            }
        }
        
        private void onGObjectDestroy()
        {
            if (eventData != null)
            {
                eventData.onEventUnlockOverEvent -= onEventUnlockOverEvent;
                eventData.onEventUnlockUpdateEvent -= onEventUnlockUpdateEvent;
            }
        }

        private void onEventUnlockUpdateEvent()
        {
            var timeNode2 = timeNode as EventTimeNode2;
            timeNode2.timeLabel.text = DateTimeFormatter.ClockHour.GetFormatString(eventData.limitRemainTime);
            // The timer only shows while the remaining time is below the configured limit. For
            // example, with LimitTime 3600 it is hidden at 3600 and shown at 3599.
            timeNode.visible = eventData.limitRemainTime < eventData.config.LimitTime;
        }

        private void onEventUnlockOverEvent()
        {
            timeNode.visible = false;
            // When the unlock ends, the button reloads to pick up the next last-unlocked event.
            ReloadView();
        }

        public static WorldMapBtn CreateInstance()
        {
            return (WorldMapBtn)UIPackage.CreateObject("EducationUI", "WorldMapBtn");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            activateStatus = GetControllerAt(0);
            bg = (EduCommonBtn)GetChildAt(0);
            iconNode = (GLabel)GetChildAt(1);
            tipGraph = (GGraph)GetChildAt(2);
            timeNode = (GComponent)GetChildAt(3);
        }
    }
}
