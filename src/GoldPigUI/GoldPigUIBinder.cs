/*
 * Maps four package item URLs to their wrapper classes, so objects the library creates from those
 * items are instances of the matching types.
 */
using FairyGUI;

namespace GoldPigUI
{
    public class GoldPigUIBinder
    {
        public GoldPigUIBinder()
        {
        }

        /// <summary>
        /// Must run before any of these items are instantiated.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(GoldPigMainNode.URL, typeof(GoldPigMainNode));
            UIObjectFactory.SetPackageItemExtension(GoldPigBarNode.URL, typeof(GoldPigBarNode));
            UIObjectFactory.SetPackageItemExtension(GoldPigBarValueNode.URL, typeof(GoldPigBarValueNode));
            UIObjectFactory.SetPackageItemExtension(GoldPigNode.URL, typeof(GoldPigNode));
        }
    }
}
