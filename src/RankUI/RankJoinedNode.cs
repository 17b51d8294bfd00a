/*
 * Typed wrapper for the joined rank view. It binds two text fields, a GList and a nested
 * RankMySelfNode by position.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace RankUI
{
    public class RankJoinedNode : GComponent
    {
        public GTextField timeLabel;
        public GTextField tipsLabel;
        public GList rankList;
        public RankMySelfNode mySelfRankNode;
        public const string URL = "ui://96cfveyje86ai";

        public static RankJoinedNode CreateInstance()
        {
            // The cast depends on RankUIBinder.BindAll having run.
            return (RankJoinedNode)UIPackage.CreateObject("RankUI", "RankJoinedNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            timeLabel = (GTextField)GetChildAt(0);
            tipsLabel = (GTextField)GetChildAt(1);
            // rankList is the third child, and its item contents are not set here.
            rankList = (GList)GetChildAt(2);
            // This child must be built as RankMySelfNode, which needs that class registered first.
            mySelfRankNode = (RankMySelfNode)GetChildAt(3);
        }
    }
}
