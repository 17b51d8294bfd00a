/*
 * Wraps a bar component. Two background images and a nested value bar are bound by child position
 * after the base constructor has built the display list.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace GoldPigUI
{
    public class GoldPigBarNode : GComponent
    {
        public GImage bg;
        public GImage iconBg;
        public GoldPigBarValueNode barNode;
        public const string URL = "ui://bwc3afj3gabq4";

        public GoldPigBarNode()
        {
        }

        public static GoldPigBarNode CreateInstance()
        {
            return (GoldPigBarNode)UIPackage.CreateObject("GoldPigUI", "GoldPigBarNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            iconBg = (GImage)GetChildAt(1);
            // Index 2 must be an instance of the GoldPigBarValueNode item, which GoldPigUIBinder
            // maps to that class.
            barNode = (GoldPigBarValueNode)GetChildAt(2);
        }
    }
}
