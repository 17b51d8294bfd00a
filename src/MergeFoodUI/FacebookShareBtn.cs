/*
 * Button subclass that adds a controller, a loader, a gem image, a gem text field and a group, all
 * taken by fixed position after the button's own setup.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace MergeFoodUI
{
    public class FacebookShareBtn : GButton
    {
        public Controller socialStatus;
        public GLoader iconNode;
        public GImage gemIcon;
        public GTextField gemLabel;
        public GGroup rewardGroup;
        public const string URL = "ui://i3j9afomlg0v4";

        public FacebookShareBtn()
        {
        }

        public static FacebookShareBtn CreateInstance()
        {
            return (FacebookShareBtn)UIPackage.CreateObject("MergeFoodUI", "FacebookShareBtn");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            socialStatus = GetControllerAt(0);
            // Children 0, 1 and 3 are skipped; only positions 2, 4, 5 and 6 are bound.
            iconNode = (GLoader)GetChildAt(2);
            gemIcon = (GImage)GetChildAt(4);
            gemLabel = (GTextField)GetChildAt(5);
            rewardGroup = (GGroup)GetChildAt(6);
        }
    }
}
