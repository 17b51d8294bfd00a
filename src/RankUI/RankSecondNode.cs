/*
 * Exposes one text field from RankSecondNode.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace RankUI
{
    public class RankSecondNode : GComponent
    {
        public GTextField titleLabel;
        public const string URL = "ui://96cfveyje86ab";

        public static RankSecondNode CreateInstance()
        {
            return (RankSecondNode)UIPackage.CreateObject("RankUI", "RankSecondNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call runs first so the children exist.
            base.ConstructFromXML(xml);

            // Child 0 is not bound; the label is the second child.
            titleLabel = (GTextField)GetChildAt(1);
        }
    }
}
