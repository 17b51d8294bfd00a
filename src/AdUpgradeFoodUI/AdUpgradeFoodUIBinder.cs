/*
 * Maps package item URLs to the component classes used in this package, so items created after
 * BindAll runs come back as those classes and run their ConstructFromXML overrides.
 */
namespace AdUpgradeFoodUI
{
    using FairyGUI;
    
    public class AdUpgradeFoodUIBinder
    {
        public AdUpgradeFoodUIBinder()
        {
        }
        
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(AttributeNode.URL, typeof(AttributeNode));
            UIObjectFactory.SetPackageItemExtension(AttributeBarBgNode.URL, typeof(AttributeBarBgNode));
            // Three entries use URL literals, which must match the package item exactly or the
            // item is built as its default type.
            UIObjectFactory.SetPackageItemExtension("ui://6ea54po9txbt2", typeof(AdUpgradeFoodMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://6ea54po9txbt3", typeof(AdUpgradeFoodLevelNode2));
            UIObjectFactory.SetPackageItemExtension("ui://6ea54po9txbt8", typeof(AdUpgradeFoodLevelNode));
        }
    }
}
