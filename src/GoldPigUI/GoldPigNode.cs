/*
 * Binds one controller and nine children of the pig panel body: three backgrounds, four text
 * fields, a GoldPigBarNode and a buy button. Every field stays null until ConstructFromXML runs,
 * which the library calls while creating the object.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace GoldPigUI
{
    public class GoldPigNode : GComponent
    {
        public Controller status;
        public GImage bg;
        public GImage bg1;
        public GImage bg2;
        public GTextField titleLabel1;
        public GoldPigBarNode pigNode;
        public GTextField titleLabel;
        public GTextField tipsLabel1;
        public GTextField tipsLabel2;
        public GButton buyBtn;
        public const string URL = "ui://bwc3afj3gabq6";

        public GoldPigNode()
        {
        }

        public static GoldPigNode CreateInstance()
        {
            return (GoldPigNode)UIPackage.CreateObject("GoldPigUI", "GoldPigNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call creates the children and controllers; the lookups below would fail if
            // they ran before it.
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
            bg1 = (GImage)GetChildAt(1);
            bg2 = (GImage)GetChildAt(2);
            titleLabel1 = (GTextField)GetChildAt(3);
            // Position 4 is expected to be a GoldPigBarNode instance.
            pigNode = (GoldPigBarNode)GetChildAt(4);
            titleLabel = (GTextField)GetChildAt(5);
            tipsLabel1 = (GTextField)GetChildAt(6);
            tipsLabel2 = (GTextField)GetChildAt(7);
            buyBtn = (GButton)GetChildAt(8);
        }
    }
}
