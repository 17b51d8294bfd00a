/*
 * Registers seven level-up package items with their wrapper types, so the library instantiates
 * those classes when it creates the items.
 */
using FairyGUI;

namespace LevelUpUI
{
    public class LevelUpUIBinder
    {
        public LevelUpUIBinder()
        {
        }

        /// <summary>
        /// Must run before LevelBarNode or LevelBarRewardNode are built, since their casts expect
        /// registered child types.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(LevelTitleNode.URL, typeof(LevelTitleNode));
            UIObjectFactory.SetPackageItemExtension(LevelUpRewardCellNode.URL, typeof(LevelUpRewardCellNode));
            // LevelUpMainNode is registered with an inline URL rather than a class constant.
            UIObjectFactory.SetPackageItemExtension("ui://i9ryl1xmpvl91", typeof(LevelUpMainNode));
            UIObjectFactory.SetPackageItemExtension(LevelUpRewardNode.URL, typeof(LevelUpRewardNode));
            UIObjectFactory.SetPackageItemExtension(LevelBarNode.URL, typeof(LevelBarNode));
            UIObjectFactory.SetPackageItemExtension(LevelBarRewardNode.URL, typeof(LevelBarRewardNode));
            UIObjectFactory.SetPackageItemExtension(LevelRewardCellNode.URL, typeof(LevelRewardCellNode));
        }
    }
}
