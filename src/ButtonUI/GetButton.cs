/*
 * Button subclass that keeps its first child, a loader rather than an image, in a field. A
 * different type at index 0 makes the cast throw when the button is built.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class GetButton : GButton
    {
        public const string URL = "ui://1urp4ybgitwmtadiw7";
        
        public GLoader bg;
        
        public static GetButton CreateInstance()
        {
            return ((GetButton)(UIPackage.CreateObject("ButtonUI", "GetButton")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.bg = ((GLoader)(this.GetChildAt(0)));
        }
    }
}
