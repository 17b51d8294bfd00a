/*
 * A bg graph and a window graph, looked up as the first two children after the base constructor
 * runs.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace GuideUI
{
    public class GuideCircleMaskNode : GComponent
    {
        public GGraph bg;
        public GGraph window;
        public const string URL = "ui://8zd6mgzze8olo";

        public GuideCircleMaskNode()
        {
        }

        public static GuideCircleMaskNode CreateInstance()
        {
            return (GuideCircleMaskNode)UIPackage.CreateObject("GuideUI", "GuideCircleMaskNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GGraph)GetChildAt(0);
            // The window must be child 1 for this cast to hold.
            window = (GGraph)GetChildAt(1);
        }
    }
}
