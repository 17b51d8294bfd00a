/*
 * Typed wrapper for the offline reward panel. ConstructFromXML binds two controllers, ten children
 * and one transition by position. The children include a VipNode, two GGraph placeholders and a
 * chefList GList. The VipNode cast requires OfflineRewardUIBinder to have registered VipNode
 * before this panel is created.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace OfflineRewardUI
{
    public class OfflineRewardNode : GComponent
    {
        public Controller hadVip;
        public Controller aniStatus;
        public GLabel titleNode;
        public GImage bg;
        public GTextField titleLabel;
        public GTextField countLabel;
        public GButton doubleBtn;
        public GButton tripleBtn;
        public VipNode vipNode;
        public GGraph tempLabelNode;
        public GGraph effectSaNode;
        public GList chefList;
        public Transition showAni;
        public const string URL = "ui://4ujne8btrj3j4";

        public static OfflineRewardNode CreateInstance()
        {
            // The cast holds only when this item's extension is registered.
            return (OfflineRewardNode)UIPackage.CreateObject("OfflineRewardUI", "OfflineRewardNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Controllers are read in definition order: hadVip is index 0 and aniStatus is index
            // 1.
            hadVip = GetControllerAt(0);
            aniStatus = GetControllerAt(1);
            // Children 0 to 9 are bound in order with no gaps, so any insertion shifts every field
            // after it.
            titleNode = (GLabel)GetChildAt(0);
            bg = (GImage)GetChildAt(1);
            titleLabel = (GTextField)GetChildAt(2);
            countLabel = (GTextField)GetChildAt(3);
            doubleBtn = (GButton)GetChildAt(4);
            tripleBtn = (GButton)GetChildAt(5);
            // VipNode derives from GButton, so this child must be built as VipNode and not as a
            // plain button.
            vipNode = (VipNode)GetChildAt(6);
            tempLabelNode = (GGraph)GetChildAt(7);
            effectSaNode = (GGraph)GetChildAt(8);
            chefList = (GList)GetChildAt(9);
            // The only transition bound here.
            showAni = GetTransitionAt(0);
        }
    }
}
