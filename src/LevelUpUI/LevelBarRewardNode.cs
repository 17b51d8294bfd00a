/*
 * Pairs a nested LevelUpRewardNode with a text label, binding both by position after the component
 * is constructed.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace LevelUpUI
{
    public class LevelBarRewardNode : GComponent
    {
        public LevelUpRewardNode rewardNode;
        public GTextField rewardLabel;
        public const string URL = "ui://i9ryl1xmrhqpb";

        public LevelBarRewardNode()
        {
        }

        public static LevelBarRewardNode CreateInstance()
        {
            return (LevelBarRewardNode)UIPackage.CreateObject("LevelUpUI", "LevelBarRewardNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // This cast needs LevelUpUIBinder to have mapped the LevelUpRewardNode item before
            // this component is built.
            rewardNode = (LevelUpRewardNode)GetChildAt(0);
            rewardLabel = (GTextField)GetChildAt(1);
        }
    }
}
