/*
 * Associates the five interstitial package items with their wrapper classes through the library's
 * object factory.
 */
using FairyGUI;

namespace InterstitialUI
{
    public class InterstitialUIBinder
    {
        public InterstitialUIBinder()
        {
        }

        /// <summary>
        /// The order of the calls has no effect; what matters is that this runs before any of these
        /// items is created.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(InterstitialNode.URL, typeof(InterstitialNode));
            UIObjectFactory.SetPackageItemExtension(GoldPlateNode.URL, typeof(GoldPlateNode));
            UIObjectFactory.SetPackageItemExtension(MoneyNode.URL, typeof(MoneyNode));
            UIObjectFactory.SetPackageItemExtension(SpeedUpNode.URL, typeof(SpeedUpNode));
            UIObjectFactory.SetPackageItemExtension(InterstitialMainNode.URL, typeof(InterstitialMainNode));
        }
    }
}
