/*
 * Button subclass that binds two controllers and its first five children in order. Both
 * controllers are taken by position, so bgColorStatus and socialStatus depend on the controller
 * order in the package. Swapping them there would swap the fields without any error.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class GastronomeButton : GButton
    {
        public const string URL = "ui://1urp4ybgl6xw2";
        
        public Controller bgColorStatus;
        
        public Controller socialStatus;
        
        public GLoader bg1;
        
        public IconMaskNode iconNode;
        
        public GLoader bg;
        
        public GLoader socialIcon;
        
        public GTextField titleLabel;
        
        public static GastronomeButton CreateInstance()
        {
            return ((GastronomeButton)(UIPackage.CreateObject("ButtonUI", "GastronomeButton")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.bgColorStatus = this.GetControllerAt(0);
            this.socialStatus = this.GetControllerAt(1);
            this.bg1 = ((GLoader)(this.GetChildAt(0)));
            // IconMaskNode must be registered in ButtonUIBinder before this button is built, or
            // this cast throws.
            this.iconNode = ((IconMaskNode)(this.GetChildAt(1)));
            this.bg = ((GLoader)(this.GetChildAt(2)));
            this.socialIcon = ((GLoader)(this.GetChildAt(3)));
            this.titleLabel = ((GTextField)(this.GetChildAt(4)));
        }
    }
}
