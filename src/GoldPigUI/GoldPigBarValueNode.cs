/*
 * A progress bar subclass whose background and icon images are looked up by child index once the
 * base class has set up the bar.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace GoldPigUI
{
    public class GoldPigBarValueNode : GProgressBar
    {
        public GImage bg;
        public GImage iconNode;
        public const string URL = "ui://bwc3afj3gabq5";

        public GoldPigBarValueNode()
        {
        }

        public static GoldPigBarValueNode CreateInstance()
        {
            return (GoldPigBarValueNode)UIPackage.CreateObject("GoldPigUI", "GoldPigBarValueNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            // Index 1 is skipped; only positions 0 and 2 are bound.
            iconNode = (GImage)GetChildAt(2);
        }
    }
}
