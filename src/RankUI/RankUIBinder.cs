/*
 * Maps nine RankUI items to their classes in the FairyGUI factory. BindAll must precede creation
 * of any RankUI component, because RankMainNode, RankJoinNode, RankJoinedNode, RankCellNode and
 * RankMySelfNode cast nested children to these types while they are being built.
 */
using FairyGUI;

namespace RankUI
{
    public class RankUIBinder
    {
        public RankUIBinder()
        {
        }
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(RankMainNode.URL, typeof(RankMainNode));
            UIObjectFactory.SetPackageItemExtension(RankFirstNode.URL, typeof(RankFirstNode));
            UIObjectFactory.SetPackageItemExtension(RankSecondNode.URL, typeof(RankSecondNode));
            // Only this line uses a literal URL, which must equal RankNode's package item URL.
            UIObjectFactory.SetPackageItemExtension("ui://96cfveyje86ad", typeof(RankNode));
            UIObjectFactory.SetPackageItemExtension(RankJoinNode.URL, typeof(RankJoinNode));
            UIObjectFactory.SetPackageItemExtension(RankSmallCellNode.URL, typeof(RankSmallCellNode));
            UIObjectFactory.SetPackageItemExtension(RankCellNode.URL, typeof(RankCellNode));
            UIObjectFactory.SetPackageItemExtension(RankMySelfNode.URL, typeof(RankMySelfNode));
            UIObjectFactory.SetPackageItemExtension(RankJoinedNode.URL, typeof(RankJoinedNode));
        }
    }
}
