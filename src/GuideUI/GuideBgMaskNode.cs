/*
 * Holds references to two graph children, bg and window, resolved by position after base
 * construction.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace GuideUI
{
    public class GuideBgMaskNode : GComponent
    {
        public GGraph bg;
        public GGraph window;
        public const string URL = "ui://8zd6mgzzkp1zq";

        public GuideBgMaskNode()
        {
        }

        public static GuideBgMaskNode CreateInstance()
        {
            return (GuideBgMaskNode)UIPackage.CreateObject("GuideUI", "GuideBgMaskNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GGraph)GetChildAt(0);
            // The background must be child 0 and the window child 1.
            window = (GGraph)GetChildAt(1);
        }
    }
}
