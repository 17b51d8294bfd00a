/*
 * Shares AdButton1's bindings: the first controller and the loader, group and text field at
 * children 0, 3 and 4. The two are registered separately in ButtonUIBinder.BindAll, so each URL
 * builds its own class.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class AdButton2 : GButton
    {
        public const string URL = "ui://1urp4ybgrj3j3";
        
        public Controller status;
        
        public GLoader bg;
        
        public GGroup titleGroup;
        
        public GTextField tipsLabel;
        
        public static AdButton2 CreateInstance()
        {
            return ((AdButton2)(UIPackage.CreateObject("ButtonUI", "AdButton2")));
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
