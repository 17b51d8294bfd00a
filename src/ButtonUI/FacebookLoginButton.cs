/*
 * Button subclass that binds a controller and three children: an image at 0, a loader at 1 and a
 * group at 3, with child 2 left unbound. The controller is read by position, so it must stay first
 * in the package for socialStatus to refer to it.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class FacebookLoginButton : GButton
    {
        public const string URL = "ui://1urp4ybg9d3ftadivo";
        
        public Controller socialStatus;
        
        public GImage bg;
        
        public GLoader iconNode;
        
        public GGroup titleGroup;
        
        public static FacebookLoginButton CreateInstance()
        {
            return ((FacebookLoginButton)(UIPackage.CreateObject("ButtonUI", "FacebookLoginButton")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.socialStatus = this.GetControllerAt(0);
            this.bg = ((GImage)(this.GetChildAt(0)));
            this.iconNode = ((GLoader)(this.GetChildAt(1)));
            this.titleGroup = ((GGroup)(this.GetChildAt(3)));
        }
    }
}
