/*
 * Button subclass for the VipNode item that adds typed access to an image and a text child.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace OfflineRewardUI
{
    public class VipNode : GButton
    {
        public GImage bg2;
        public GTextField vipLabel;

        public const string URL = "ui://4ujne8btkp1z8";

        public static VipNode CreateInstance()
        {
            // The result is a VipNode only once OfflineRewardUIBinder.BindAll has run.
            return (VipNode)UIPackage.CreateObject("OfflineRewardUI", "VipNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg2 = (GImage)GetChildAt(0);
            // Index 1 is skipped, so the label is the third child.
            vipLabel = (GTextField)GetChildAt(2);
        }
    }
}
