/*
 * Button subclass that binds its first controller, the loader at child 0, the group at child 3 and
 * the text field at child 4, so children 1 and 2 get no field. AdButton2 repeats this layout under
 * another URL.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class AdButton1 : GButton
    {
        public const string URL = "ui://1urp4ybgl6xwtadiv9";
        
        public Controller status;
        
        public GLoader bg;
        
        public GGroup titleGroup;
        
        public GTextField tipsLabel;
        
        public static AdButton1 CreateInstance()
        {
            return ((AdButton1)(UIPackage.CreateObject("ButtonUI", "AdButton1")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.status = this.GetControllerAt(0);
            this.bg = ((GLoader)(this.GetChildAt(0)));
            this.titleGroup = ((GGroup)(this.GetChildAt(3)));
            this.tipsLabel = ((GTextField)(this.GetChildAt(4)));
        }
    }
}
