/*
 * Button subclass that keeps its child at index 0 as an image field. It is built as this class
 * only when its URL is registered in ButtonUIBinder.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class OrangeButton3 : GButton
    {
        public const string URL = "ui://1urp4ybgq7catadiwh";
        
        public GImage bg;
        
        public static OrangeButton3 CreateInstance()
        {
            return ((OrangeButton3)(UIPackage.CreateObject("ButtonUI", "OrangeButton3")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.bg = ((GImage)(this.GetChildAt(0)));
        }
    }
}
