/*
 * Top-level CollectUI panel that binds a full-screen close button, the CollectNode content, a
 * graph and a close button from children 0 to 3.
 */
using FairyGUI;

namespace CollectUI
{
    public class CollectMainNode : GComponent
    {
        public GButton fullScreenCloseButton;
        public CollectNode mainNode;
        public GGraph goldPigBtn;
        public GButton closeButton;
        public const string URL = "ui://ahxreagfpvl91";

        public CollectMainNode()
        {
        }
        
        public static CollectMainNode CreateInstance()
        {
            return (CollectMainNode)UIPackage.CreateObject("CollectUI", "CollectMainNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            fullScreenCloseButton = (GButton)GetChildAt(0);
            // This cast needs CollectNode registered as the extension for that nested item before
            // this panel is created. Otherwise the child is a plain component and the cast throws.
            mainNode = (CollectNode)GetChildAt(1);
            goldPigBtn = (GGraph)GetChildAt(2);
            closeButton = (GButton)GetChildAt(3);
        }
    }
}
