/*
 * Registers the component classes of the ButtonUI package with UIObjectFactory, one URL per class
 * across 24 calls. Items built from the package afterward come back as these subclasses and run
 * their ConstructFromXML overrides. BindAll has to run before any of these buttons is created,
 * whether directly or as a child of another component, because the CreateInstance methods and
 * parent components cast to these types.
 */
namespace ButtonUI
{
    using FairyGUI;
    
    public class ButtonUIBinder
    {
        public ButtonUIBinder()
        {
        }
        
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(FacebookLoginButton.URL, typeof(FacebookLoginButton));
            UIObjectFactory.SetPackageItemExtension(SelectButton.URL, typeof(SelectButton));
            UIObjectFactory.SetPackageItemExtension(CancelButton.URL, typeof(CancelButton));
            // IconMaskNode is registered alongside the buttons because GastronomeButton casts one
            // of its children to it. Without this entry that cast would throw.
            UIObjectFactory.SetPackageItemExtension(IconMaskNode.URL, typeof(IconMaskNode));
            UIObjectFactory.SetPackageItemExtension(LikeButton.URL, typeof(LikeButton));
            UIObjectFactory.SetPackageItemExtension(OrangeButton2.URL, typeof(OrangeButton2));
            UIObjectFactory.SetPackageItemExtension(GetButton.URL, typeof(GetButton));
            UIObjectFactory.SetPackageItemExtension(GemCostButton1.URL, typeof(GemCostButton1));
            UIObjectFactory.SetPackageItemExtension(LockButton.URL, typeof(LockButton));
            UIObjectFactory.SetPackageItemExtension(GastronomeButton.URL, typeof(GastronomeButton));
            UIObjectFactory.SetPackageItemExtension(OrangeButton1.URL, typeof(OrangeButton1));
            UIObjectFactory.SetPackageItemExtension(AdButton1.URL, typeof(AdButton1));
            UIObjectFactory.SetPackageItemExtension(CloseButton.URL, typeof(CloseButton));
            UIObjectFactory.SetPackageItemExtension(SubscriptionButton.URL, typeof(SubscriptionButton));
            // This entry and the TripleUPButton entry use URL literals instead of a URL constant.
            // Each literal must equal the item's URL in the package, or the item is built as its
            // default type.
            UIObjectFactory.SetPackageItemExtension("ui://1urp4ybgpvl9tadivg", typeof(TapButton));
            UIObjectFactory.SetPackageItemExtension(OrangeButton3.URL, typeof(OrangeButton3));
            UIObjectFactory.SetPackageItemExtension(HireButton.URL, typeof(HireButton));
            UIObjectFactory.SetPackageItemExtension(DoubleUpButton.URL, typeof(DoubleUpButton));
            UIObjectFactory.SetPackageItemExtension(AdButton2.URL, typeof(AdButton2));
            UIObjectFactory.SetPackageItemExtension(GemCostButton.URL, typeof(GemCostButton));
            UIObjectFactory.SetPackageItemExtension("ui://1urp4ybgrj3jtadivj", typeof(TripleUPButton));
            UIObjectFactory.SetPackageItemExtension(GastronomeHireButton.URL, typeof(GastronomeHireButton));
            UIObjectFactory.SetPackageItemExtension(GemCostButton2.URL, typeof(GemCostButton2));
            UIObjectFactory.SetPackageItemExtension(InvitingButton.URL, typeof(InvitingButton));
        }
    }
}
