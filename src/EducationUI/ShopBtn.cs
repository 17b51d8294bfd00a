/*
 * A shop button that shows or hides a Spine tip animation in tipGraph through ShowFree. The clip
 * is chosen once at creation by language: "ui3" for Chinese and "ui1" otherwise, and the tip
 * starts hidden. Children are bound by index, and indexes 0 to 2 are not kept in fields.
 */
using FairyGUI;
using FairyGUI.Utils;
using GameLib.NotificationCenter;
using Spine.Unity;
using UnityEngine;

namespace EducationUI
{
    public class ShopBtn : GButton
    {
        public Controller redDotStatus;
        public GGraph tipGraph;
        public GTextField speedLabel1;
        public GTextField speedLabel2;
        public const string URL = "ui://i5c3g3lsfsg3tadiv3";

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
            var tipSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_414", 2, tipGraph);
            if (Common.IsChineseLanguage())
            {
                tipSa.setAnimation("ui3");
            }
            else
            {
                tipSa.setAnimation("ui1");
            }
            // The tip stays hidden until ShowFree(true) is called.
            tipGraph.visible = false;
        }
        
        public void ShowFree(bool showFree)
        {
            tipGraph.visible = showFree;
        }

        private void onGObjectDestroy()
        {
        }

        public static ShopBtn CreateInstance()
        {
            return (ShopBtn)UIPackage.CreateObject("EducationUI", "ShopBtn");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            redDotStatus = GetControllerAt(0);
            // Indexes 0 to 2 are skipped, so these casts depend on the child order in the layout.
            tipGraph = (GGraph)GetChildAt(3);
            speedLabel1 = (GTextField)GetChildAt(4);
            speedLabel2 = (GTextField)GetChildAt(5);
        }
    }
}
