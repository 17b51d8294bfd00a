/*
 * Badge wrapper that binds a background image and a level text field as its first two children
 * after base construction.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace MergeFoodUI
{
    public class MergeFoodLevelNode : GComponent
    {
        public GImage levelBg;
        public GTextField levelLabel;
        public const string URL = "ui://i3j9afomk91g6";

        public MergeFoodLevelNode()
        {
        }

        public static MergeFoodLevelNode CreateInstance()
        {
            return (MergeFoodLevelNode)UIPackage.CreateObject("MergeFoodUI", "MergeFoodLevelNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call must come first; before it the component has no children to look up.
            base.ConstructFromXML(xml);

            levelBg = (GImage)GetChildAt(0);
            levelLabel = (GTextField)GetChildAt(1);
        }
    }
}
