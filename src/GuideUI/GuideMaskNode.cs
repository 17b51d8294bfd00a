/*
 * Binds only the fifth child, a graph named window; the first four children are never referenced
 * here.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace GuideUI
{
    public class GuideMaskNode : GComponent
    {
        public GGraph window;
        public const string URL = "ui://8zd6mgzzqu4x1";

        public GuideMaskNode()
        {
        }

        public static GuideMaskNode CreateInstance()
        {
            return (GuideMaskNode)UIPackage.CreateObject("GuideUI", "GuideMaskNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Index 4 is zero-based, so the layout needs at least five children.
            window = (GGraph)GetChildAt(4);
        }
    }
}
