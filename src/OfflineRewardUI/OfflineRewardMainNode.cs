/*
 * Top-level offline reward component. It binds the nested OfflineRewardNode and a close button by
 * child position.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace OfflineRewardUI
{
    public class OfflineRewardMainNode : GComponent
    {
        public OfflineRewardNode mainNode;
        public GButton closeButton;

        public const string URL = "ui://4ujne8btrj3j1";

        public static OfflineRewardMainNode CreateInstance()
        {
            return (OfflineRewardMainNode)UIPackage.CreateObject("OfflineRewardUI", "OfflineRewardMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The child is created as OfflineRewardNode only when that class's extension is
            // registered before this component is built; otherwise this cast throws.
            mainNode = (OfflineRewardNode)GetChildAt(0);
            // closeButton is the second child and is drawn above mainNode.
            closeButton = (GButton)GetChildAt(1);
        }
    }
}
