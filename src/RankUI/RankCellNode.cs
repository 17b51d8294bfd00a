/*
 * Typed wrapper for a rank row. It binds two images, a nested RankSmallCellNode and two text
 * fields by position.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace RankUI
{
    public class RankCellNode : GComponent
    {
        public GImage bg;
        public GImage bg2;
        public RankSmallCellNode rankNode;
        public GTextField userName;
        public GTextField goldLabel;
        public const string URL = "ui://96cfveyje86ag";

        public static RankCellNode CreateInstance()
        {
            // The cast holds only after RankUIBinder.BindAll.
            return (RankCellNode)UIPackage.CreateObject("RankUI", "RankCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            bg2 = (GImage)GetChildAt(1);
            // This child must be built as RankSmallCellNode, which requires that class to be
            // registered first.
            rankNode = (RankSmallCellNode)GetChildAt(2);
            userName = (GTextField)GetChildAt(3);
            goldLabel = (GTextField)GetChildAt(4);
        }
    }
}
