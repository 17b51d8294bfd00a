/*
 * Level bar combining a background image, a progress bar and four LevelBarRewardNode markers held
 * in separate fields. All six are fetched by fixed child position once the base constructor has
 * built the component.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace LevelUpUI
{
    public class LevelBarNode : GComponent
    {
        public GImage bg;
        public GProgressBar bgBar;
        public LevelBarRewardNode rewardNode1;
        public LevelBarRewardNode rewardNode2;
        public LevelBarRewardNode rewardNode3;
        public LevelBarRewardNode rewardNode4;
        public const string URL = "ui://i9ryl1xmpvl99";

        public LevelBarNode()
        {
        }

        public static LevelBarNode CreateInstance()
        {
            return (LevelBarNode)UIPackage.CreateObject("LevelUpUI", "LevelBarNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            bgBar = (GProgressBar)GetChildAt(1);
            // The reward markers occupy positions 2 through 5 in order, so rewardNode1 is child 2
            // and rewardNode4 is child 5.
            rewardNode1 = (LevelBarRewardNode)GetChildAt(2);
            rewardNode2 = (LevelBarRewardNode)GetChildAt(3);
            rewardNode3 = (LevelBarRewardNode)GetChildAt(4);
            rewardNode4 = (LevelBarRewardNode)GetChildAt(5);
        }
    }
}
