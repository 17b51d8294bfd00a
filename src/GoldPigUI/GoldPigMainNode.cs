/*
 * Top-level pig panel that binds its first controller, the inner GoldPigNode and a close button,
 * so callers reach them without searching by name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace GoldPigUI
{
    public class GoldPigMainNode : GComponent
    {
        public Controller status;
        public GoldPigNode mainNode;
        public GButton closeButton;
        public const string URL = "ui://bwc3afj3gabq2";

        public GoldPigMainNode()
        {
        }

        public static GoldPigMainNode CreateInstance()
        {
            return (GoldPigMainNode)UIPackage.CreateObject("GoldPigUI", "GoldPigMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Controllers and children are separate lists, so controller 0 and child 0 are
            // unrelated.
            status = GetControllerAt(0);
            mainNode = (GoldPigNode)GetChildAt(0);
            closeButton = (GButton)GetChildAt(1);
        }
    }
}
