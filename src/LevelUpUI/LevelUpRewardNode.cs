/*
 * Binds a controller, a background image, a progress bar and an icon image, in that child order,
 * after the base constructor runs.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace LevelUpUI
{
    public class LevelUpRewardNode : GComponent
    {
        public Controller getStatus;
        public GImage bg;
        public GProgressBar bar;
        public GImage iconNode;
        public const string URL = "ui://i9ryl1xmpvl97";

        public LevelUpRewardNode()
        {
        }

        public static LevelUpRewardNode CreateInstance()
        {
            return (LevelUpRewardNode)UIPackage.CreateObject("LevelUpUI", "LevelUpRewardNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            getStatus = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
            // Uses the plain GProgressBar class, so this child needs no registered extension.
            bar = (GProgressBar)GetChildAt(1);
            iconNode = (GImage)GetChildAt(2);
        }
    }
}
