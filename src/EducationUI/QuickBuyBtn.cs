/*
 * Counts idle time on a quick-buy button each frame and posts "Guide9CheckNotification" every 10
 * seconds while canBuyStatus is not on page 1. Page 1 zeroes the counter. A running guide only
 * pauses the counter, so it keeps its value.
 */
using FairyGUI;
using FairyGUI.Utils;
using GameLib.NotificationCenter;
using UnityEngine;

namespace EducationUI
{
    public class QuickBuyBtn : GButton
    {
        public Controller canBuyStatus;
        public GImage bg;
        public QuickBuyMaskIconNode iconNode;
        public GTextField countLabel;
        public const string URL = "ui://i5c3g3lsfsg3a67";

        /// <summary>
        /// Seconds accumulated since the last post or reset.
        /// </summary>
        private float _currentDelay = 0f;
        
        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (canBuyStatus.selectedIndex == 1)
            {
                _currentDelay = 0f;
            }
            else
            {
                if (DataHandler<GuideDataHandler>.Instance.IsGuiding)
                {
                    return;
                }

                _currentDelay += Time.deltaTime;

                // After posting, the counter starts again from zero, so the notification repeats
                // every 10 seconds instead of firing every frame.
                if (_currentDelay >= 10)
                {
                    _currentDelay = 0f;
                    NotificationCenter.Default.Post("Guide9CheckNotification");
                }
            }
        }

        public static QuickBuyBtn CreateInstance()
        {
            return (QuickBuyBtn)UIPackage.CreateObject("EducationUI", "QuickBuyBtn");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            canBuyStatus = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
            iconNode = (QuickBuyMaskIconNode)GetChildAt(1);
            countLabel = (GTextField)GetChildAt(2);
        }
    }
}
