/*
 * Registers the eight BoostUI component classes against their URL constants so UIPackage builds
 * them instead of plain base types. BoostMainNode's ConstructFromXML casts its children to several
 * of these, so BindAll has to run before the main panel is created.
 */
namespace BoostUI
{
    using FairyGUI;
    
    public class BoostUIBinder
    {
        public BoostUIBinder()
        {
        }
        
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(BoostMainNode.URL, typeof(BoostMainNode));
            UIObjectFactory.SetPackageItemExtension(BoostDescNode.URL, typeof(BoostDescNode));
            UIObjectFactory.SetPackageItemExtension(VIPChefNode.URL, typeof(VIPChefNode));
            UIObjectFactory.SetPackageItemExtension(BuyButton.URL, typeof(BuyButton));
            UIObjectFactory.SetPackageItemExtension(VIPOfflineNode.URL, typeof(VIPOfflineNode));
            UIObjectFactory.SetPackageItemExtension(VIPTimePropNode.URL, typeof(VIPTimePropNode));
            UIObjectFactory.SetPackageItemExtension(GemDescNode.URL, typeof(GemDescNode));
            UIObjectFactory.SetPackageItemExtension(TitleDescNode.URL, typeof(TitleDescNode));
        }
    }
}
