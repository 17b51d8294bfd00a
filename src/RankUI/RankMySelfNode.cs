/*
 * Typed wrapper for the player's own rank row, with the same child layout as RankCellNode: two
 * images, a RankSmallCellNode and two text fields.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace RankUI
{
    public class RankMySelfNode : GComponent
    {
        public GImage bg1;
        public GImage bg2;
        public RankSmallCellNode rankNode;
        public GTextField userName;
        public GTextField goldLabel;
        public const string URL = "ui://96cfveyje86ah";

        public static RankMySelfNode CreateInstance()
        {
            // The cast succeeds only after RankUIBinder.BindAll.
            return (RankMySelfNode)UIPackage.CreateObject("RankUI", "RankMySelfNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call builds the children that the lookups read by position.
            base.ConstructFromXML(xml);

            bg1 = (GImage)GetChildAt(0);
            bg2 = (GImage)GetChildAt(1);
            // Requires RankSmallCellNode to be registered before this component is created.
            rankNode = (RankSmallCellNode)GetChildAt(2);
            userName = (GTextField)GetChildAt(3);
            goldLabel = (GTextField)GetChildAt(4);
        }
    }
}
