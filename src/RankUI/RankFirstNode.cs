/*
 * Exposes one text field from RankFirstNode.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace RankUI
{
    public class RankFirstNode : GComponent
    {
        public GTextField titleLabel;
        public const string URL = "ui://96cfveyje86aa";

        public static RankFirstNode CreateInstance()
        {
            return (RankFirstNode)UIPackage.CreateObject("RankUI", "RankFirstNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call builds the children first.
            base.ConstructFromXML(xml);

            // Children 0 and 1 are not bound; the label is the third child.
            titleLabel = (GTextField)GetChildAt(2);
        }
    }
}
