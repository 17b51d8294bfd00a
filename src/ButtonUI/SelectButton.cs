/*
 * Button subclass that stores its first child as an image field once built. CreateInstance returns
 * it from the ButtonUI package, and the cast relies on ButtonUIBinder's registration.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class SelectButton : GButton
    {
        public const string URL = "ui://1urp4ybg9stftadiwa";
        
        public GImage bg;
        
        public static SelectButton CreateInstance()
        {
            return ((SelectButton)(UIPackage.CreateObject("ButtonUI", "SelectButton")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.bg = ((GImage)(this.GetChildAt(0)));
        }
    }
}
