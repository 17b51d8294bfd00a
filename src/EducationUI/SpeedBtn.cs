/*
 * Shows the state of the speed-up multiplier data. A TimerManager callback registered at creation
 * writes the remaining time into timeLabel while the data has not expired. UpdateData switches the
 * controller to page 0 when the data has expired and to page 1 otherwise. The data reference is
 * fetched lazily by UpdateData, so the timer callback does nothing until UpdateData has run once
 * with data available. Dispose removes the callback.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI
{
    public class SpeedBtn : GButton
    {
        public Controller activateStatus;
        public GImage bg;
        public GGraph tipGraph;
        public GTextField timeLabel;
        public GTextField tipsLabel;
        public const string URL = "ui://i5c3g3lsfsg3tadiv0";

        /// <summary>
        /// Cached after the first non-null fetch and not fetched again after that.
        /// </summary>
        private ResourceMultipleData _multipleData;
        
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
            SingletonData<TimerManager>.Instance.Add(1f, -1, timeReloadView);
        }

        public void UpdateData()
        {
            if (_multipleData == null)
            {
                _multipleData = EducationNode.Instance.mainData.speedupMultipleData;
            }

            // mainData may not have the data yet; the next UpdateData call tries again.
            if (_multipleData == null)
            {
                return;
            }
            if (_multipleData.isExpired)
            {
                activateStatus.selectedIndex = 0;
            }
            else
            {
                activateStatus.selectedIndex = 1;
            }
        }
        
        private void onGObjectDestroy()
        {
            SingletonData<TimerManager>.Instance.Remove(timeReloadView);
        }

        private void timeReloadView(object param = null)
        {
            if (_multipleData == null)
            {
                return;
            }

            if (_multipleData.isExpired)
            {
                // Once the data has expired the label keeps its last text; the page change is left
                // to UpdateData.
                return;
            }
            
            // The cast to int drops the fractional part of the remaining time before formatting.
            timeLabel.text = DateTimeFormatter.ClockMinute.GetFormatString((int)_multipleData.remainTime);
        }

        public static SpeedBtn CreateInstance()
        {
            return (SpeedBtn)UIPackage.CreateObject("EducationUI", "SpeedBtn");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            activateStatus = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
            tipGraph = (GGraph)GetChildAt(2);
            timeLabel = (GTextField)GetChildAt(3);
            tipsLabel = (GTextField)GetChildAt(4);
        }
    }
}
