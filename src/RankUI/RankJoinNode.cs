/*
 * Typed wrapper for the rank join panel. It binds eight children in order, index 0 to 7. The
 * first- and second-place children are custom classes, while thirdRankNode is a plain GComponent.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace RankUI
{
    public class RankJoinNode : GComponent
    {
        public GImage bg2;
        public GTextField titleLabel2;
        public GTextField tipsLabel;
        public GImage effectIcon;
        public RankFirstNode firstRankNode;
        public RankSecondNode secondRankNode;
        public GComponent thirdRankNode;
        public GButton joinBtn;
        public const string URL = "ui://96cfveyje86ae";

        public static RankJoinNode CreateInstance()
        {
            // The result is a RankJoinNode only when RankUIBinder registered this item first.
            return (RankJoinNode)UIPackage.CreateObject("RankUI", "RankJoinNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg2 = (GImage)GetChildAt(0);
            titleLabel2 = (GTextField)GetChildAt(1);
            tipsLabel = (GTextField)GetChildAt(2);
            effectIcon = (GImage)GetChildAt(3);
            // These two casts require RankFirstNode and RankSecondNode to be registered before
            // this component is built.
            firstRankNode = (RankFirstNode)GetChildAt(4);
            secondRankNode = (RankSecondNode)GetChildAt(5);
            // This child is read only as GComponent, so no custom class is needed for it.
            thirdRankNode = (GComponent)GetChildAt(6);
            joinBtn = (GButton)GetChildAt(7);
        }
    }
}
