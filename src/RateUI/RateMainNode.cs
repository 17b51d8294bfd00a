/*
 * Top-level rate component. It binds one controller, a full-screen close button and the nested
 * RateUINode.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace RateUI
{
    public class RateMainNode : GComponent
    {
        public Controller status;
        public GButton fullScreenCloseButton;
        public RateUINode mainNode;

        public const string URL = "ui://tohc33x4lk683";

        public static RateMainNode CreateInstance()
        {
            // The cast holds only after RateUIBinder.BindAll.
            return (RateMainNode)UIPackage.CreateObject("RateUI", "RateMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The controller index is independent of the child indices below.
            status = GetControllerAt(0);
            fullScreenCloseButton = (GButton)GetChildAt(0);
            // This cast requires RateUINode to be registered under a URL that matches this child.
            mainNode = (RateUINode)GetChildAt(1);
        }
    }
}
