/*
 * Button subclass that binds its first controller, the image at child 0 and the text field at
 * child 3, leaving children 1 and 2 unbound. levelStatus is whichever controller the package
 * places first.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class LockButton : GButton
    {
        public const string URL = "ui://1urp4ybgkpoytadivy";
        
        public Controller levelStatus;
        
        public GImage bg;
        
        public GTextField levelLabel;
        
        public static LockButton CreateInstance()
        {
            return ((LockButton)(UIPackage.CreateObject("ButtonUI", "LockButton")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.levelStatus = this.GetControllerAt(0);
            this.bg = ((GImage)(this.GetChildAt(0)));
            this.levelLabel = ((GTextField)(this.GetChildAt(3)));
        }
    }
}
