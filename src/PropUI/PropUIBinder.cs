/*
 * Maps three PropUI items to their classes. BindAll must run before any PropUI component is
 * created.
 */
using FairyGUI;

namespace PropUI
{
    public class PropUIBinder
    {
        public PropUIBinder()
        {
        }

        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(PropMainNode.URL, typeof(PropMainNode));
            UIObjectFactory.SetPackageItemExtension(ActionBarNode.URL, typeof(ActionBarNode));
            UIObjectFactory.SetPackageItemExtension(PropNode.URL, typeof(PropNode));
        }
    }
}
