/*
 * Button subclass that binds only its child at index 0, as an image. Both that cast and the one in
 * CreateInstance fail unless the package layout and the ButtonUIBinder registration match this
 * class.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class SubscriptionButton : GButton
    {
        public const string URL = "ui://1urp4ybgnb9atadiwi";
        
        public GImage bg;
        
        public static SubscriptionButton CreateInstance()
        {
            return ((SubscriptionButton)(UIPackage.CreateObject("ButtonUI", "SubscriptionButton")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.bg = ((GImage)(this.GetChildAt(0)));
        }
    }
}
