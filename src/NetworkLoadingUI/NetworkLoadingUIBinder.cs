/*
 * Maps the single NetworkLoadingUI item to NetworkLoadingNode; this must happen before that item
 * is created.
 */
using FairyGUI;

namespace NetworkLoadingUI
{
    public class NetworkLoadingUIBinder
    {
        public NetworkLoadingUIBinder()
        {
        }
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension("ui://q0j8thlf9s0s1", typeof(NetworkLoadingNode));
        }
    }
}
