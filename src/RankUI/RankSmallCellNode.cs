/*
 * Typed wrapper for a small rank cell. It binds one controller, an icon loader and a text field.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace RankUI
{
    public class RankSmallCellNode : GComponent
    {
        public Controller status;
        public GLoader iconNode;
        public GTextField titleLabel;
        public const string URL = "ui://96cfveyje86af";

        public static RankSmallCellNode CreateInstance()
        {
            // The cast holds once RankUIBinder registered this item.
            return (RankSmallCellNode)UIPackage.CreateObject("RankUI", "RankSmallCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The controller index is counted separately from the child indices.
            status = GetControllerAt(0);
            iconNode = (GLoader)GetChildAt(0);
            // The loader is child 0 and the text is child 1.
            titleLabel = (GTextField)GetChildAt(1);
        }
    }
}
