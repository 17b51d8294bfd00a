/*
 * Maps two RateUI items to their classes; BindAll must run before either item is created.
 */
using FairyGUI;

namespace RateUI
{
    public class RateUIBinder
    {
        public RateUIBinder()
        {
        }
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(RateMainNode.URL, typeof(RateMainNode));
            // This key is a literal URL that must match RateUINode's item.
            UIObjectFactory.SetPackageItemExtension("ui://tohc33x4lk685", typeof(RateUINode));
        }
    }
}
