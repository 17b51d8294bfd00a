/*
 * Registers custom classes with the FairyGUI object factory for six MergeFoodUI package items, so
 * that each item is built as its class. BindAll must run before any of these items is created. If
 * it does not, the casts in their CreateInstance methods and in parent ConstructFromXML methods
 * fail.
 */
using FairyGUI;

namespace MergeFoodUI
{
    public class MergeFoodUIBinder
    {
        public MergeFoodUIBinder()
        {
        }
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension("ui://i3j9afomk91g5", typeof(FoodAttributeNode));
            UIObjectFactory.SetPackageItemExtension("ui://i3j9afomk91g6", typeof(MergeFoodLevelNode));
            // The mapping takes effect only if the key equals the item's package URL, whether it
            // is the class constant or a literal.
            UIObjectFactory.SetPackageItemExtension(NextFoodNode.URL, typeof(NextFoodNode));
            UIObjectFactory.SetPackageItemExtension("ui://i3j9afomlg0v3", typeof(MergeFoodBarBgNode));
            UIObjectFactory.SetPackageItemExtension("ui://i3j9afomlg0v4", typeof(FacebookShareBtn));
            UIObjectFactory.SetPackageItemExtension("ui://i3j9afomowqk1", typeof(MergeFoodMainNode));
        }
    }
}
