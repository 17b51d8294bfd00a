/*
 * Maps six OfflineRewardUI items to their classes in the FairyGUI factory. This must run before
 * creating OfflineRewardMainNode or OfflineRewardNode, because their construction casts nested
 * children to these types.
 */
using FairyGUI;

namespace OfflineRewardUI
{
    public class OfflineRewardUIBinder
    {
        public OfflineRewardUIBinder()
        {
        }
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(VipNode.URL, typeof(VipNode));
            UIObjectFactory.SetPackageItemExtension(OfflineChefAddNode.URL, typeof(OfflineChefAddNode));
            // Only this line uses a literal URL; it must equal the item's package URL.
            UIObjectFactory.SetPackageItemExtension("ui://4ujne8btq7caa", typeof(OfflineChefEffectNode));
            UIObjectFactory.SetPackageItemExtension(OfflineAniLabelNode.URL, typeof(OfflineAniLabelNode));
            UIObjectFactory.SetPackageItemExtension(OfflineRewardMainNode.URL, typeof(OfflineRewardMainNode));
            UIObjectFactory.SetPackageItemExtension(OfflineRewardNode.URL, typeof(OfflineRewardNode));
        }
    }
}
