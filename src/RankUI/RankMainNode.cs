/*
 * Top-level rank component. It binds two buttons and the nested RankNode by child position.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace RankUI
{
    public class RankMainNode : GComponent
    {
        public GButton fullScreenCloseButton;
        public RankNode mainNode;
        public GButton closeButton;
        public const string URL = "ui://96cfveyje86a2";

        public static RankMainNode CreateInstance()
        {
            // The cast holds only once this item is registered.
            return (RankMainNode)UIPackage.CreateObject("RankUI", "RankMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The first child is drawn beneath mainNode and closeButton.
            fullScreenCloseButton = (GButton)GetChildAt(0);
            // RankNode is registered in RankUIBinder under a literal URL, which must match this
            // child for the cast to succeed.
            mainNode = (RankNode)GetChildAt(1);
            closeButton = (GButton)GetChildAt(2);
        }
    }
}
