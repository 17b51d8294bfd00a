/*
 * Registers two loading package items: LoadingNode by inline URL and LoadingStartNode through its
 * constant.
 */
using FairyGUI;

namespace LoadingUI
{
    public class LoadingUIBinder
    {
        public LoadingUIBinder()
        {
        }

        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension("ui://qzw832sig7oo0", typeof(LoadingNode));
            UIObjectFactory.SetPackageItemExtension(LoadingStartNode.URL, typeof(LoadingStartNode));
        }
    }
}
