/*
 * Thin wrapper that exposes a single graph child as bg once the component has been built from the
 * package.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace GuideUI
{
    public class GuideBlockMaskNode : GComponent
    {
        public GGraph bg;
        public const string URL = "ui://8zd6mgzzkp1zp";

        public GuideBlockMaskNode()
        {
        }

        public static GuideBlockMaskNode CreateInstance()
        {
            return (GuideBlockMaskNode)UIPackage.CreateObject("GuideUI", "GuideBlockMaskNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Throws if the first child is not a GGraph.
            bg = (GGraph)GetChildAt(0);
        }
    }
}
