/*
 * A button subclass that also exposes its fifth child, a graph, as window after the button's own
 * setup in the base class.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace GuideUI
{
    public class GuideTouchNode : GButton
    {
        public GGraph window;
        public const string URL = "ui://8zd6mgzzqu4x6";

        public GuideTouchNode()
        {
        }

        public static GuideTouchNode CreateInstance()
        {
            return (GuideTouchNode)UIPackage.CreateObject("GuideUI", "GuideTouchNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Requires a GGraph at zero-based index 4.
            window = (GGraph)GetChildAt(4);
        }
    }
}
