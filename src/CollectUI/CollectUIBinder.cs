/*
 * Maps each CollectUI item URL to its C# class through the FairyGUI object factory, so creating
 * these items from the package returns the typed classes.
 */
using FairyGUI;

namespace CollectUI
{
    public class CollectUIBinder
    {
        /// <summary>
        /// Call this before any of these items is created. The order of the calls does not matter,
        /// because the factory only consults the map at creation time.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(CollectAwardsCellNode.URL, typeof(CollectAwardsCellNode));
            UIObjectFactory.SetPackageItemExtension(CollectAwardsCellNode1.URL, typeof(CollectAwardsCellNode1));
            UIObjectFactory.SetPackageItemExtension(CollectAwardsCellNode2.URL, typeof(CollectAwardsCellNode2));
            UIObjectFactory.SetPackageItemExtension(CollectBarNode.URL, typeof(CollectBarNode));
            UIObjectFactory.SetPackageItemExtension(CollectMainNode.URL, typeof(CollectMainNode));
            UIObjectFactory.SetPackageItemExtension(CollectTitleNode.URL, typeof(CollectTitleNode));
            UIObjectFactory.SetPackageItemExtension(CollectIemNode.URL, typeof(CollectIemNode));
            UIObjectFactory.SetPackageItemExtension(CollectCommonNode.URL, typeof(CollectCommonNode));
            // CollectMainNode's cast of its child 1 relies on this entry.
            UIObjectFactory.SetPackageItemExtension(CollectNode.URL, typeof(CollectNode));
            UIObjectFactory.SetPackageItemExtension(CollectCommonListNode.URL, typeof(CollectCommonListNode));
        }
    }
}
