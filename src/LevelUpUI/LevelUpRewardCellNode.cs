/*
 * Cell with two controllers, a plain GComponent child, a nested LevelRewardCellNode and one
 * transition, all bound after base construction.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace LevelUpUI
{
    public class LevelUpRewardCellNode : GComponent
    {
        public Controller status;
        public Controller aniStatus;
        public GComponent normalNode;
        public LevelRewardCellNode resourceNode;
        public Transition ani;
        public const string URL = "ui://i9ryl1xml87ef";

        public LevelUpRewardCellNode()
        {
        }

        public static LevelUpRewardCellNode CreateInstance()
        {
            return (LevelUpRewardCellNode)UIPackage.CreateObject("LevelUpUI", "LevelUpRewardCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            // This is the second controller; controller indices run independently of child
            // indices.
            aniStatus = GetControllerAt(1);
            // Typed only as GComponent, so child 0 needs no registered extension class.
            normalNode = (GComponent)GetChildAt(0);
            resourceNode = (LevelRewardCellNode)GetChildAt(1);
            ani = GetTransitionAt(0);
        }
    }
}
