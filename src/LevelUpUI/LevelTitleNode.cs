/*
 * Badge wrapper that binds a background image and the userLevelLabel text field as its first two
 * children.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace LevelUpUI
{
    public class LevelTitleNode : GComponent
    {
        public GImage levelBg;
        public GTextField userLevelLabel;
        public const string URL = "ui://i9ryl1xml87ee";

        public LevelTitleNode()
        {
        }

        public static LevelTitleNode CreateInstance()
        {
            return (LevelTitleNode)UIPackage.CreateObject("LevelUpUI", "LevelTitleNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The children exist only after this base call, so the lookups below must follow it.
            base.ConstructFromXML(xml);

            levelBg = (GImage)GetChildAt(0);
            userLevelLabel = (GTextField)GetChildAt(1);
        }
    }
}
