/*
 * Maps eight NewspaperUI package items to their classes in the FairyGUI factory. Call BindAll
 * before creating any NewspaperUI component, because NewspaperNode and NewspaperMainNode cast
 * their children to these types during construction.
 */
using FairyGUI;

namespace NewspaperUI
{
    public class NewspaperUIBinder
    {
        public NewspaperUIBinder()
        {
        }

        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(NewspaperMainNode.URL, typeof(NewspaperMainNode));
            UIObjectFactory.SetPackageItemExtension(NewspaperBgNode.URL, typeof(NewspaperBgNode));
            UIObjectFactory.SetPackageItemExtension(NewspaperRewardNode.URL, typeof(NewspaperRewardNode));
            UIObjectFactory.SetPackageItemExtension(NextLevelNode.URL, typeof(NextLevelNode));
            // Only this registration uses a literal URL. The key must match the item's package URL
            // for the mapping to apply.
            UIObjectFactory.SetPackageItemExtension("ui://oealh1x2bfpqf", typeof(UserAvatarNode));
            UIObjectFactory.SetPackageItemExtension(NewspaperNode.URL, typeof(NewspaperNode));
            UIObjectFactory.SetPackageItemExtension(NewspaperGetButton.URL, typeof(NewspaperGetButton));
            UIObjectFactory.SetPackageItemExtension(NewspaperContentLabel.URL, typeof(NewspaperContentLabel));
        }
    }
}
