/*
 * Button subclass that keeps its first child, an image, in a field once built. CreateInstance
 * returns it from the ButtonUI package, and the cast succeeds only after ButtonUIBinder has
 * registered the URL.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class CancelButton : GButton
    {
        public const string URL = "ui://1urp4ybg9stftadiwb";
        
        public GImage bg;
        
        public static CancelButton CreateInstance()
        {
            return ((CancelButton)(UIPackage.CreateObject("ButtonUI", "CancelButton")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.bg = ((GImage)(this.GetChildAt(0)));
        }
    }
}
