/*
 * Cell that exposes its first controller and three children: a background image, a count text
 * field and a GLoader for the icon.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace LevelUpUI
{
    public class LevelRewardCellNode : GComponent
    {
        public Controller iconStatus;
        public GImage bg;
        public GTextField countLabel;
        public GLoader iconNode;
        public const string URL = "ui://i9ryl1xmtqbud";

        public LevelRewardCellNode()
        {
        }

        public static LevelRewardCellNode CreateInstance()
        {
            return (LevelRewardCellNode)UIPackage.CreateObject("LevelUpUI", "LevelRewardCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            iconStatus = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
            countLabel = (GTextField)GetChildAt(1);
            // Cast to GLoader, unlike the GImage background; a different class at index 2 makes
            // this throw.
            iconNode = (GLoader)GetChildAt(2);
        }
    }
}
