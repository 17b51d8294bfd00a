/*
 * Progress bar subclass that also exposes its first child, an image, as bg once the base class has
 * set up the bar.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace MergeFoodUI
{
    public class MergeFoodBarBgNode : GProgressBar
    {
        public GImage bg;
        public const string URL = "ui://i3j9afomlg0v3";

        public MergeFoodBarBgNode()
        {
        }

        public static MergeFoodBarBgNode CreateInstance()
        {
            return (MergeFoodBarBgNode)UIPackage.CreateObject("MergeFoodUI", "MergeFoodBarBgNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Throws if child 0 is not a GImage.
            bg = (GImage)GetChildAt(0);
        }
    }
}
