/*
 * Maps GemEffectNode's item URL to its class, so creating that item from the package yields that
 * type.
 */
using FairyGUI;

namespace CollectEffectUI
{
    public class CollectEffectUIBinder
    {
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(GemEffectNode.URL, typeof(GemEffectNode));
        }
    }
}
