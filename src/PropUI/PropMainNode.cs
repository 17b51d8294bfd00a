/*
 * Top-level prop component. It binds two close buttons, the nested PropNode and two GGraph guide
 * nodes by child position.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace PropUI
{
    public class PropMainNode : GComponent
    {
        public GButton fullScreenCloseButton;
        public PropNode mainNode;
        public GButton closeButton;
        public GGraph buyGuideNode;
        public GGraph closeGuideNode;

        public const string URL = "ui://4f2p2pe0rj3j0";

        public static PropMainNode CreateInstance()
        {
            return (PropMainNode)UIPackage.CreateObject("PropUI", "PropMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Index 0 is the first child and is drawn beneath the others.
            fullScreenCloseButton = (GButton)GetChildAt(0);
            // The cast succeeds only if PropUIBinder registered PropNode before this component was
            // built.
            mainNode = (PropNode)GetChildAt(1);
            closeButton = (GButton)GetChildAt(2);
            // The two guide placeholders are the last children, indices 3 and 4.
            buyGuideNode = (GGraph)GetChildAt(3);
            closeGuideNode = (GGraph)GetChildAt(4);
        }
    }
}
