/*
 * Maps the two loading package items to their wrapper classes; call it before creating either
 * item.
 */
using FairyGUI;

namespace LoadingCommonUI
{
    public class LoadingCommonUIBinder
    {
        public LoadingCommonUIBinder()
        {
        }

        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(LoadingCommonNode.URL, typeof(LoadingCommonNode));
            UIObjectFactory.SetPackageItemExtension(LoadingBgNode.URL, typeof(LoadingBgNode));
        }
    }
}
